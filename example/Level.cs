using System;
using System.IO;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Experimental.Input;

/// <summary>
/// Does the engine's part for the level (scene 1): lays it out in code with the game's own classes,
/// their serialized fields set as the scene sets them, blank sprites for the art and silent clips for
/// the sounds. The tests lay out their scenes with it too.
/// </summary>
public class Level
{
    public const float Frame = 0.02f;
    public GameObject cam;
    public Otto otto;
    public PauseGame pause;
    public ButtonPress buttonPress;
    public GameObject pausePanel, firstButton;
    public AudioMixerSnapshot paused = new AudioMixerSnapshot(), unpaused = new AudioMixerSnapshot();

    // Otto at (x, y) with his camera intro, mirror twin, pause panel, event system and tutorial keys.
    public Level(float x = 0, float y = 0)
    {
        Add<EventSystem>(Make("EventSystem", 0, 0));
        Add<Animator>(Make("MirrorOtto", -x, -y)).gameObject.AddComponent<MirrorOtto>();
        buttonPress = Add<ButtonPress>(Make("ButtonPress", 0, 0));
        GameObject o = Make("Otto", x, y, false);
        o.layer = 2;
        // At z -1, as in Otto's initialPosition, no step ends on Vector3.zero, which means "no step".
        o.transform.position = new Vector3(x, y, -1);
        o.AddComponent<Animator>();
        o.AddComponent<AudioSource>();
        Add<OttoSound>(o, "walking", Silences(5), "drifting", Silence());
        Add<BoxCollider2D>(o, "isTrigger", true, "size", new Vector2(1.5f, 1.5f));
        pausePanel = Make("PausePanel", 0, 0);
        firstButton = Make("Resume", 0, 0);
        GameObject p = Make("Pause", 0, 0);
        p.AddComponent<AudioSource>();
        pause = Add<PauseGame>(p, "pausePanel", pausePanel, "paused", paused, "unpaused", unpaused, "buttonPress", buttonPress,
            "eventSystem", EventSystem.current, "audioClip", Silences(2), "firstButton", firstButton);
        GameObject smoke = Make("Smoke", x, y);
        smoke.AddComponent<SpriteRenderer>();
        Gamepad gamepad = new Gamepad(InputActionAsset.FromJson(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Gamepad.inputactions"))));
        otto = Add<Otto>(o, "speed", 4f, "inputSystem", gamepad, "smoke", smoke, "pauseGame", pause);
        Set(pause, "otto", otto);
        cam = Make("VirtualCamera", x, y + 3);
        cam.transform.position = new Vector3(x, y + 3, -10);
        CinemachineVirtualCamera vcam = cam.AddComponent<CinemachineVirtualCamera>();
        vcam.m_Lens.OrthographicSize = 8;
        vcam.AddCinemachineComponent<CinemachineFramingTransposer>();
        cam.AddComponent<CinemachineConfiner>();
        Add<ZoomAndMoveCamera>(cam, "cam", cam, "otto", o, "orthographicSize", 5f);
        Add<OttoZoneTriggerer>(o, "cam", cam);
        o.SetActive(true);
    }

    public GameObject Ground(float x, float y)
    {
        GameObject g = Make("Ground", x, y);
        g.tag = "Ground";
        g.AddComponent<BoxCollider2D>();
        return g;
    }

    public Box Box(float x, float y)
    {
        GameObject b = Make("Box", x, y);
        b.tag = "Box";
        b.layer = 9;
        b.AddComponent<Animator>();
        b.AddComponent<AudioSource>();
        b.AddComponent<SpriteRenderer>();
        b.AddComponent<BoxCollider2D>();
        SpriteRenderer outline = Make("Outline", x, y).AddComponent<SpriteRenderer>();
        outline.enabled = false;
        outline.transform.parent = b.transform;
        return Add<Box>(b, "grabbedSound", Silence(), "dropedSound", Silence(), "movingSound", Silences(2),
            "shakingSound", Silences(2), "outline", outline);
    }

    // A pressure button on layer 2, so Otto's rays see the ground under it.
    public Button PressureButton(float x, float y, UnityAction onActivate)
    {
        GameObject b = Make("PressureButton", x, y);
        b.layer = 2;
        Add<AudioSource>(b, "clip", Silence());
        Add<BoxCollider2D>(b, "isTrigger", true);
        UnityEvent activate = new UnityEvent();
        activate.AddListener(onActivate);
        return Add<Button>(b, "onActivate", activate);
    }

    public Door Door(float x, float y)
    {
        GameObject d = Make("Door", x, y);
        d.AddComponent<SpriteRenderer>();
        d.AddComponent<AudioSource>();
        d.AddComponent<Animator>();
        d.AddComponent<BoxCollider2D>();
        return Add<Door>(d, "openingSound", Silence(), "closingSound", Silence(), "openedSprite", new Sprite(), "closedSprite", new Sprite());
    }

    public static GameObject Make(string name, float x, float y, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    // Adds a component with its serialized fields set, given as name, value pairs.
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    public static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2) {
            FieldInfo field = null;
            for (Type t = target.GetType(); field == null; t = t.BaseType) {
                field = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            field.SetValue(target, fields[i + 1]);
        }
    }

    public static AudioClip Silence(float seconds = 0.3f)
    {
        return AudioClip.Create("silence", (int)(seconds * 44100), 1, 44100, false);
    }

    public static AudioClip[] Silences(int count)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = Silence();
        return clips;
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) PlayerLoop.Step(Frame);
    }

    // Runs frames until done, at most max of them.
    public static void RunUntil(Func<bool> done, int max = 1000)
    {
        for (int i = 0; i < max && !done(); i++) PlayerLoop.Step(Frame);
    }

    public void EndIntro()
    {
        RunUntil(() => !otto.isOttoFreeze);
    }

    // One press of a button or axis: held for one frame, then let go.
    public static void Press(string button, float value = 1)
    {
        Input.SetAxis(button, value);
        PlayerLoop.Step(Frame);
        Input.SetAxis(button, 0);
    }

    // Runs frames until Otto stands still again: four frames without a move.
    public void Settle()
    {
        Vector3 last = otto.transform.position;
        for (int still = 0, i = 0; still < 4 && i < 1000; i++) {
            PlayerLoop.Step(Frame);
            still = otto.transform.position == last ? still + 1 : 0;
            last = otto.transform.position;
        }
    }
}
