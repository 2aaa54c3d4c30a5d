/*
 * Drives a built level through scripted input and frame runs to check character moves, box
 * grabbing and dropping, pressure buttons, cable lights, doors and rising bridges. Each test lays
 * out ground and pieces with the helpers below and calls EndIntro where the character must take
 * input. It then alternates setting axes with Level.Run or Settle and asserts on positions,
 * statuses, animator values and audio. The fired counter is shared by whatever callbacks a test
 * hooks up. The parts list collects renderers and colliders in creation order, so Lit can report
 * them as a string of ones and zeros.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class MechanicsTests : SceneTest
{
    /// <summary>
    /// Assigned in the constructor body, which runs after SceneTest has reset the scene, so each
    /// test gets its own layout on an empty scene.
    /// </summary>
    readonly Level level;
    /// <summary>
    /// Filled by Bridge in x order; Section(i) reads positions back by that index.
    /// </summary>
    readonly List<GameObject> sections = new List<GameObject>();
    /// <summary>
    /// Holds renderers and colliders in the order Cable or Bridge adds them. Lit depends on that
    /// order, and Bridge's parts[2 * i] indexing assumes nothing else was added first in the same
    /// test.
    /// </summary>
    readonly List<Behaviour> parts = new List<Behaviour>();
    /// <summary>
    /// Raised by the grab event, button and joint callbacks a test registers; starts at zero on
    /// each test instance.
    /// </summary>
    int fired;

    public MechanicsTests() { level = new Level(); }

    Vector3 At { get { return level.otto.transform.position; } }
    Vector3 Section(int i) { return sections[i].transform.position; }
    static Animator Anim(Component c) { return c.GetComponent<Animator>(); }
    /// <summary>
    /// Reads the first child's SpriteRenderer; the glow tests treat its enabled flag as the box's
    /// outline.
    /// </summary>
    static bool Outlined(Box box) { return box.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled; }

    /// <summary>
    /// Inclusive bound, so Row(3) lays four ground tiles, x = 0 to 3 on row 0.
    /// </summary>
    void Row(int to)
    {
        for (int x = 0; x <= to; x++) level.Ground(x, 0);
    }

    /// <summary>
    /// Holds the axis at push for one run, then drops it to 0.09 rather than zero before settling.
    /// Each later call therefore starts from a small non-zero resting value.
    /// </summary>
    void Stick(float push)
    {
        Input.SetAxis("Horizontal_mov", push);
        Level.Run(1);
        Input.SetAxis("Horizontal_mov", 0.09f);
        level.Settle();
    }

    [Fact]
    public void TheLastPressedAxisWins()
    {
        Row(1);
        level.Ground(1, 1);
        level.EndIntro();
        Input.SetAxis("Vertical", 1);
        Level.Run(2);
        // Vertical is already held when Horizontal is pressed, and the asserted end tile (1, 1)
        // shows which of the two took effect.
        Level.Press("Horizontal");
        level.Settle();
        Assert.Equal(new Vector3(1, 1, -1), At);
    }

    [Fact]
    public void TheStickFiresAt062AndResetsInside01()
    {
        Row(3);
        level.EndIntro();
        // The test expects x = 2 after one push at 0.6 and two at 0.62. Only the 0.62 pushes fire,
        // and the 0.09 rest in Stick lets the second one fire again.
        Stick(0.6f);
        Stick(0.62f);
        Stick(0.62f);
        Assert.Equal((new Vector3(2, 0, -1), true), (At, MenuController.buttonPressed));
        // Zeroing the stick and pressing Horizontal must clear the static buttonPressed flag left
        // set by the last push.
        Input.SetAxis("Horizontal_mov", 0);
        Level.Press("Horizontal");
        Assert.False(MenuController.buttonPressed);
    }

    [Fact]
    public void OttoGrabsDragsAndDropsABox()
    {
        Row(3);
        Box box = level.Box(1, 0);
        AudioSource audio = box.GetComponent<AudioSource>();
        // Subscribed before EndIntro so that the grab below counts exactly once in fired.
        Otto.onBoxGrabbed += () => fired++;
        level.EndIntro();
        // The box sits next to the character on the row, so its outline shows as soon as the intro
        // ends, before any grab.
        Assert.True(Outlined(box));
        Input.SetAxis("Grab", 1);
        Level.Run(2);
        // Kept so the final assertion can show that the drop plays a different clip.
        AudioClip grabbed = audio.clip;
        // Two runs after Grab is held, the box is parented to the character, on layer 8, at status
        // 2, and the grab event has fired once.
        Assert.Equal((level.otto.transform, 8, 2, 1), (box.transform.parent, box.gameObject.layer, box.status, fired));
        Level.Press("Horizontal");
        Level.Run(1);
        // One run into the drag, the character is at status 4 and the box at status 3; Settle then
        // finishes the move.
        Assert.Equal((4, 3), (level.otto.status, box.status));
        level.Settle();
        Input.SetAxis("Grab", 0);
        Level.Run(2);
        // Releasing Grab leaves the box where the drag took it, (2, 0), unparented on layer 9,
        // with animator status 5 on the character and a new clip playing.
        Assert.Equal((new Vector3(2, 0), null, 9, 5, true), (box.transform.position, box.transform.parent, box.gameObject.layer,
            Anim(level.otto).GetInteger("status"), audio.isPlaying && audio.clip != grabbed));
    }

    [Fact]
    public void InLineBoxesGlowAndDragsNeedGround()
    {
        Row(2);
        // A collider one tile below the row at x = 1.
        Level.Make("Wall", 1, -1).AddComponent<BoxCollider2D>();
        Box box = level.Box(1, 1);
        level.EndIntro();
        // The box at (1, 1) is not outlined at the start; after one Horizontal step it is.
        Assert.False(Outlined(box));
        Level.Press("Horizontal");
        level.Settle();
        Assert.True(Outlined(box));
        Input.SetAxis("Grab", 1);
        Level.Run(2);
        Level.Press("Horizontal");
        level.Settle();
        Level.Press("Vertical", -1);
        level.Settle();
        // No ground is laid at y = 1. With Grab held, neither the Horizontal press nor the
        // downward Vertical press moves the box off (1, 1), and the character ends on (1, 0).
        Assert.Equal((new Vector3(1, 0, -1), new Vector3(1, 1)), (At, box.transform.position));
    }

    [Fact]
    public void ADraggedBoxActivatesTheButtonOnce()
    {
        Row(3);
        Box box = level.Box(1, 0);
        Button button = level.PressureButton(2, 0, () => fired++);
        level.EndIntro();
        Input.SetAxis("Grab", 1);
        Level.Run(2);
        Level.Press("Horizontal");
        level.Settle();
        // The drag onto the button at (2, 0) frees the box from the character: no parent, tag
        // Untagged, status 6 in the field and the animator, and the grab flag cleared. The button
        // sound plays, but the callback has not run yet.
        Assert.Equal((null, "Untagged", 6, 6, false, true, 0), (box.transform.parent, box.tag, box.status, Anim(box).GetInteger("status"),
            level.otto.isGrabButtonPressed, button.GetComponent<AudioSource>().isPlaying, fired));
        // KillMePleaseBox is sent twice, and the callback must count only once across both.
        for (int i = 0; i < 2; i++) {
            box.gameObject.SendMessage("KillMePleaseBox");
            Level.Run(2);
        }
        Assert.Equal(1, fired);
    }

    [Fact]
    public void ABoxDroppedOffCentreInTheButtonSnapsOntoIt()
    {
        Row(2);
        Box box = level.Box(1, 0);
        // Taller than its tile, so a box on the tile below touches it.
        level.PressureButton(2, 1, () => fired++).GetComponent<BoxCollider2D>().size = new Vector2(1, 1.2f);
        level.EndIntro();
        Input.SetAxis("Grab", 1);
        Level.Run(2);
        Level.Press("Horizontal");
        // Grab is released before Settle, so the box is dropped mid-move; the button at (2, 1)
        // pulls it onto its own position.
        Input.SetAxis("Grab", 0);
        level.Settle();
        Assert.Equal((new Vector3(2, 1), 6), (box.transform.position, box.status));
    }

    [Fact]
    public void ABoxOnTheButtonAtStartActivatesItSilently()
    {
        Button button = level.PressureButton(5, 5, () => fired++);
        Box box = level.Box(5.2f, 5.1f);
        Level.Run(2);
        // The box, off by (0.2, 0.1), snaps to the button's (5, 5) and reaches status 6 without
        // the button's sound playing.
        Assert.Equal((new Vector3(5, 5), "Untagged", 6, false), (box.transform.position, box.tag, box.status, button.GetComponent<AudioSource>().isPlaying));
        // Only when the box is removed does the button's callback run, once.
        box.gameObject.SendMessage("KillMePleaseBox");
        Level.Run(1);
        Assert.Equal(1, fired);
    }

    /// <summary>
    /// Two sections, each with a child light whose SpriteRenderer is appended to parts, so two
    /// cables give four entries. quick is passed to iDontWannaWait.
    /// </summary>
    ConnectorsController Cable(CableJoint joint, bool quick)
    {
        GameObject cable = Level.Make("Cable", 0, 5);
        for (int i = 0; i < 2; i++) {
            GameObject section = Level.Make("Section", 0, 5), light = Level.Make("Light", 0, 5);
            section.transform.parent = cable.transform;
            light.transform.parent = section.transform;
            parts.Add(light.AddComponent<SpriteRenderer>());
        }
        return Level.Add<ConnectorsController>(cable, "cableJoint", joint, "iDontWannaWait", quick);
    }

    /// <summary>
    /// One digit per entry in parts, 1 when enabled; four renderers with the second one off read
    /// "1011".
    /// </summary>
    string Lit() { return string.Concat(parts.Select(p => p.enabled ? 1 : 0)); }

    [Fact]
    public void CablesLightInTurnAndFireTheirJoint()
    {
        GameObject go = Level.Make("Joint", 9, 9);
        Level.Add<BoxCollider2D>(go, "isTrigger", true);
        UnityEvent output = new UnityEvent();
        output.AddListener(() => fired++);
        CableJoint joint = Level.Add<CableJoint>(go, "input", new bool[2], "output", new[] { output });
        ConnectorsController cable = Cable(joint, false), quick = Cable(joint, true);
        Level.Run(1);
        cable.ActivateCableEmissions();
        quick.ActivateCableEmissions();
        // Right after activation the slow cable has lit its first light and the quick one both,
        // giving "1011". The joint's first input is set and the second is not yet.
        Assert.Equal(("1011", true, false), (Lit(), joint.input[0], joint.input[1]));
        Level.Run(1);
        // One run later the slow cable's second light is on too, yet the output has not fired.
        Assert.Equal(("1111", 0), (Lit(), fired));
        Level.Run(1);
        Assert.Equal(1, fired);
        // Colliders tagged Ground, MainCamera and Untagged enter the joint's trigger one per run.
        // Together they raise fired by exactly one, so only some of these tags fire the output.
        foreach (string tag in new[] { "Ground", "MainCamera", "Untagged" }) {
            Level.Make(tag, 9, 9).AddComponent<BoxCollider2D>().tag = tag;
            Level.Run(1);
        }
        Assert.Equal(2, fired);
    }

    static bool IsOpen(Door door) { return Anim(door).GetBool("isOpen"); }

    [Fact]
    public void TheDoorOpensLateClosesAtOnceAndTakesItsChild()
    {
        Door door = level.Door(5, 5), child = level.Door(5, 6);
        child.transform.parent = door.transform;
        Collider2D wall = door.GetComponent<Collider2D>();
        AudioSource audio = door.GetComponent<AudioSource>();
        Level.Run(1);
        // Opening sets isOpen and the animator bool on the door and its child at once and starts a
        // sound.
        door.Event_OpenToggle();
        AudioClip opening = audio.clip;
        Assert.Equal((true, true, true, true), (door.isOpen, IsOpen(door), IsOpen(child), audio.isPlaying));
        // The collider is still on after 90 runs and off by 110, so opening disables it only after
        // a delay between those counts.
        Level.Run(90);
        Assert.True(wall.enabled);
        Level.Run(20);
        Assert.False(wall.enabled);
        // Closing turns the collider back on immediately and plays another clip, while the child's
        // animator keeps its open bool.
        door.Event_OpenToggle();
        Assert.Equal((false, false, true, true, true, true), (door.isOpen, IsOpen(door), IsOpen(child), wall.enabled, audio.isPlaying, audio.clip != opening));
        // An open followed at once by a close must leave the collider on, even past the 110 runs
        // the delayed disable took above.
        door.Event_OpenToggle();
        door.Event_OpenToggle();
        Assert.True(wall.enabled);
        Level.Run(110);
        Assert.True(wall.enabled);
    }

    [Fact]
    public void TheDoorsEventTargetsWork()
    {
        GameObject go = Level.Make("Targets", 5, 5);
        Collider2D wall = go.AddComponent<BoxCollider2D>();
        ColliderEnabler enabler = go.AddComponent<ColliderEnabler>();
        PlaySecondaryAnimation secondary = go.AddComponent<PlaySecondaryAnimation>();
        secondary.groundDoor = go.AddComponent<Animator>();
        AudioSource audio = Level.Add<AudioSource>(go, "clip", Level.Silence());
        FeedbackVictory victory = go.AddComponent<FeedbackVictory>();
        Level.Run(1);
        enabler.DisableCollider();
        Assert.False(wall.enabled);
        enabler.EnableCollider();
        secondary.playAnimation();
        // The Animator assigned to groundDoor reports DoorGround as played, and the victory sound
        // starts.
        victory.Event_PlaySound();
        Assert.Equal((true, "DoorGround", true), (wall.enabled, Anim(go.transform).playedState, audio.isPlaying));
        Level.Run(20);
        // A second Event_PlaySound, 20 runs later, leaves the source not playing.
        victory.Event_PlaySound();
        Assert.False(audio.isPlaying);
    }

    /// <summary>
    /// Creates count sections at x = 5, 6, ... on row 0 and a bridge with three target positions.
    /// With little, each section gets a SpriteRenderer and a BoxCollider2D at parts[2 * i] and
    /// parts[2 * i + 1]. The full-bridge sound is only given when little is false.
    /// </summary>
    DoTweenBridge Bridge(bool little, float between, float duration, int count = 2)
    {
        for (int i = 0; i < count; i++) {
            sections.Add(Level.Make("Section", 5 + i, 0));
            if (little) {
                parts.Add(sections[i].AddComponent<SpriteRenderer>());
                parts.Add(sections[i].AddComponent<BoxCollider2D>());
                // Both start disabled, so Lit begins as all zeros.
                parts[2 * i].enabled = parts[2 * i + 1].enabled = false;
            }
        }
        GameObject go = Level.Make("Bridge", 5, 0);
        Level.Add<AudioSource>(go, "clip", Level.Silence());
        DoTweenBridge bridge = Level.Add<DoTweenBridge>(go, "sections", sections, "finalPosition", new List<Vector3> { new Vector3(5, 2), new Vector3(6, 3), new Vector3(7, 4) },
            "littleBridges", little, "timeBetweenBridges", between, "duration", duration, "ease", Ease.Linear, "fullBridgeSound", little ? null : Level.Silence());
        Level.Run(1);
        return bridge;
    }

    [Fact]
    public void TheBridgeRisesInTurnAndResets()
    {
        DoTweenBridge bridge = Bridge(false, 0.4f, 0.2f);
        AudioSource audio = bridge.GetComponent<AudioSource>();
        bridge.StartBridgeCreation();
        Level.Run(5);
        // Five runs in, the first section is halfway along its linear rise from y = 0 to y = 2,
        // and the sound plays at volume 0.3.
        Assert.Equal(1, Section(0).y, 3);
        Assert.Equal((true, 0.3f), (audio.isPlaying, audio.volume));
        Level.Run(10);
        // The first section has reached its target while the second has not started, since its
        // start waits timeBetweenBridges of 0.4.
        Assert.Equal((new Vector3(5, 2), new Vector3(6, 0)), (Section(0), Section(1)));
        Level.Run(20);
        Assert.Equal(new Vector3(6, 3), Section(1));
        // Asked again with every section raised, it has nothing left to raise.
        System.IO.TextWriter console = System.Console.Out, log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        bridge.StartBridgeCreation();
        Level.Run(1);
        System.Console.SetOut(console);
        Assert.Equal("", log.ToString());
        // Setting reset returns both sections to their start and the volume to 1 after one run.
        Level.Set(bridge, "reset", true);
        Level.Run(1);
        Assert.Equal((new Vector3(5, 0), new Vector3(6, 0), 1f), (Section(0), Section(1), audio.volume));
    }

    [Fact]
    public void LittleBridgesShowAndBindSections()
    {
        DoTweenBridge bridge = Bridge(true, 0.1f, 0.3f, 3);
        bridge.StartLittleBridgeCreation();
        Level.Run(2);
        // Two runs in, only the first section's renderer is on; its collider and the later
        // sections follow within 30 more runs.
        Assert.Equal(("100000", true), (Lit(), bridge.GetComponent<AudioSource>().isPlaying));
        Level.Run(30);
        Assert.Equal("111111", Lit());
    }
}
