/*
 * The tests build a level through the Level helper, drive it with pressed input and run frames,
 * then assert on the virtual camera's position, follow target, lens size and framing, on the
 * canvas hints' alpha, on mirror switching and on the pause panel. Helpers place the parts each
 * test needs: a canvas with four hint groups, trigger zones with given fields, mirrors, and a
 * lookout with a trigger collider. Camera positions can be checked directly because the stubbed
 * player loop puts a virtual camera on its follow target's x and y each frame.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class CameraPauseTests : SceneTest
{
    Level level;
    CinemachineVirtualCamera vcam;
    GameObject canvas;
    /// <summary>
    /// The intro fades in and movement keys fade out indices 2 and 3, while Event_ShowGrabButton
    /// brings up all four; index 0 stays at 0 until then.
    /// </summary>
    CanvasGroup[] hints = new CanvasGroup[4];

    /// <summary>
    /// Each test gets a fresh Level with ground at (0, 0) and (1, 0), so Otto has one tile to step
    /// right onto; vcam is the virtual camera on level.cam.
    /// </summary>
    public CameraPauseTests()
    {
        level = new Level();
        level.Ground(0, 0);
        level.Ground(1, 0);
        vcam = level.cam.GetComponent<CinemachineVirtualCamera>();
    }

    void Canvas()
    {
        canvas = Level.Make("Canvas", 0, 0);
        canvas.AddComponent<CanvasGroup>();
        for (int i = 0; i < 4; i++) hints[i] = Level.Make("Hint", 0, 0).AddComponent<CanvasGroup>();
        // The four hint groups are handed over under the field name grabBoxButtons, in the same
        // name-value form used for Zone's fields.
        Level.Add<CanvasManager>(canvas, "grabBoxButtons", hints);
    }

    // Runs the fades to their end, then checks the alpha of the hints given.
    void Hints(float alpha, params int[] which)
    {
        Level.Run(110);
        // The 0.02 tolerance allows for a fade that stops just short of its end value.
        foreach (int i in which) Assert.Equal(alpha, hints[i].alpha, 0.02f);
    }

    TriggerZone Zone(params object[] fields)
    {
        GameObject z = Level.Make("Zone", 2, 0);
        z.tag = "TriggerZone";
        // Layer 2 keeps the zone out of any raycast whose mask has bit 2 (value 4) clear, since
        // Physics2D.Raycast skips colliders whose layer bit is not in the mask.
        z.layer = 2;
        TriggerZone zone = Level.Add<TriggerZone>(z, fields);
        // A trigger collider makes Physics2D.Simulate send enter, stay and exit messages to the
        // zone; keeping it in zone.collider lets tests compare it with the confiner's bounding
        // shape.
        zone.collider = Level.Add<BoxCollider2D>(z, "isTrigger", true);
        return zone;
    }

    // Otto steps into the zone and straight back out, then the transitions have six seconds.
    void InAndOut()
    {
        Level.Press("Horizontal");
        level.Settle();
        Level.Press("Horizontal", -1);
        Level.Run(300);
    }

    // One press of Cancel, let go for a frame so that the next press is a new one.
    static void Cancel()
    {
        Level.Press("Cancel");
        Level.Run(1);
    }

    static Raycast Mirror(string tag)
    {
        // Mirrors and the lookout are all made at (20, 20), so the lookout's view overlaps every
        // mirror until it is moved to (50, 50).
        GameObject m = Level.Make(tag, 20, 20);
        m.tag = tag;
        m.AddComponent<BoxCollider2D>();
        // MirrorReflection starts disabled, so a later enabled value can only come from the
        // lookout switching it on.
        m.AddComponent<MirrorReflection>().enabled = false;
        return m.AddComponent<Raycast>();
    }

    static T Lookout<T>() where T : Component
    {
        GameObject c = Level.Make("Lookout", 20, 20);
        Level.Add<BoxCollider2D>(c, "isTrigger", true);
        return c.AddComponent<T>();
    }

    [Fact]
    public void IntroZoomsOntoOttoThenFreesHimAndFadesInTheMoveHints()
    {
        int ended = 0;
        // onZoomEnded is reached through the type, so it is static and outlives this test; the
        // handler is removed before any assert, so a failing assert cannot leave it subscribed.
        ZoomAndMoveCamera.ZoomEvent count = () => ended++;
        ZoomAndMoveCamera.onZoomEnded += count;
        Canvas();
        Level.Run(30);
        // Before EndIntro, thirty frames still leave Otto frozen.
        Assert.True(level.otto.isOttoFreeze);
        level.EndIntro();
        Hints(1, 2, 3);
        ZoomAndMoveCamera.onZoomEnded -= count;
        Assert.Equal(1, ended);
        // The camera sits on Otto's start at (0, 0) and keeps its z of -10; after one step right
        // it is at x 1.
        Assert.Equal(new Vector3(0, 0, -10), level.cam.transform.position);
        Assert.Equal(5, vcam.m_Lens.OrthographicSize);
        Assert.Equal(0, hints[0].alpha);
        Assert.True(level.buttonPress.isReadingInput);
        Level.Press("Horizontal");
        level.Settle();
        Assert.Equal(new Vector3(1, 0, -10), level.cam.transform.position);
    }

    [Fact]
    public void PausedBeforeTheZoomEndsOttoStaysFrozenUntilUnpaused()
    {
        // Pausing before the intro ends must not let the zoom's end free Otto; only the second
        // Cancel does.
        Cancel();
        level.EndIntro();
        Assert.NotNull(vcam.m_Follow);
        Assert.True(level.otto.isOttoFreeze);
        Cancel();
        Assert.False(level.otto.isOttoFreeze);
    }

    [Fact]
    public void AStaticZoneParksZoomsAndConfinesTheCameraUntilOttoLeaves()
    {
        TriggerZone zone = Zone("staticPosition", true, "position", Level.Make("Spot", 5, 5).transform, "transitionSpeed", 1f,
            "changeZoom", true, "orthographicSize", 3f, "zoomSpeed", 0.5f, "hasConfiner", true);
        CinemachineConfiner confiner = level.cam.GetComponent<CinemachineConfiner>();
        level.EndIntro();
        Level.Press("Horizontal");
        Level.Run(30);
        // Inside a static zone the camera parks on the Spot at (5, 5), stops following, takes lens
        // 3 and is confined to the zone's own collider.
        Assert.Equal(new Vector3(5, 5, -10), level.cam.transform.position);
        Assert.Null(vcam.m_Follow);
        Assert.Equal(3, vcam.m_Lens.OrthographicSize);
        Assert.Same(zone.collider, confiner.m_BoundingShape2D);
        Level.Press("Horizontal", -1);
        Level.Run(30);
        Assert.Equal(new Vector3(0, 0, -10), level.cam.transform.position);
        Assert.Same(level.otto.transform, vcam.m_Follow);
        // After leaving, the lens is 8, not the 5 the intro left, and the confiner has no shape.
        Assert.Equal(8, vcam.m_Lens.OrthographicSize);
        Assert.Null(confiner.m_BoundingShape2D);
        // With a slow transition, stepping in and straight out must still end with the camera back
        // on Otto.
        zone.transitionSpeed = 0.05f;
        InAndOut();
        Assert.Equal((new Vector3(0, 0, -10), level.otto.transform), (level.cam.transform.position, vcam.m_Follow));
    }

    [Fact]
    public void AZoneWithAnOffsetEasesItInAndBackWhileFollowingOtto()
    {
        TriggerZone zone = Zone("offsetX", 0.7f, "offsetSpeed", 8.5f);
        CinemachineFramingTransposer framing = vcam.GetCinemachineComponent<CinemachineFramingTransposer>();
        level.EndIntro();
        Level.Press("Horizontal");
        Level.Run(20);
        // After twenty frames the offset is only part way from 0.5 toward 0.7; twenty more bring
        // it to 0.7.
        Assert.InRange(framing.m_ScreenX, 0.55f, 0.65f);
        Level.Run(20);
        Assert.Equal(0.7f, framing.m_ScreenX);
        Assert.Equal(0.5f, framing.m_ScreenY);
        Assert.Same(level.otto.transform, vcam.m_Follow);
        Assert.Equal(5, vcam.m_Lens.OrthographicSize);
        Assert.Null(level.cam.GetComponent<CinemachineConfiner>().m_BoundingShape2D);
        Level.Press("Horizontal", -1);
        Level.Run(30);
        Assert.Equal(0.5f, framing.m_ScreenX);
        // The second pass adds a y offset and a slow zoom, which the in-and-out must leave undone:
        // both offsets back to 0.5 and the lens at 8.
        Level.Set(zone, "offsetX", 0.35f, "offsetY", 0.62f, "offsetSpeed", 1f, "changeZoom", true, "orthographicSize", 6f, "zoomSpeed", 0.01f);
        InAndOut();
        Assert.Equal((0.5f, 0.5f, 8f), (framing.m_ScreenX, framing.m_ScreenY, vcam.m_Lens.OrthographicSize));
    }

    [Fact]
    public void AZoneEnteredWhileTheCameraGoesBackToOttoLeavesTheReturnAndTheZoomBackRunning()
    {
        // Ground runs to x 8, and the second zone is moved to x 5, so four steps take Otto from
        // the static zone into the offset zone while the camera is still on its way back.
        for (int x = 2; x <= 8; x++) level.Ground(x, 0);
        Zone("staticPosition", true, "position", Level.Make("Spot", 2, 6).transform, "transitionSpeed", 0.05f,
            "changeZoom", true, "orthographicSize", 4f, "zoomSpeed", 0.02f);
        Zone("offsetX", 0.7f, "offsetSpeed", 1f, "transitionSpeed", 0.05f, "zoomSpeed", 0.02f).transform.position = new Vector3(5, 0);
        level.EndIntro();
        for (int i = 0; i < 4; i++) {
            Level.Press("Horizontal");
            level.Settle();
        }
        Level.Run(600);
        // After 600 frames the camera follows Otto at x 4 with the second zone's offset of 0.7 and
        // the lens back at 8.
        Assert.Equal((new Vector3(4, 0, -10), level.otto.transform), (level.cam.transform.position, vcam.m_Follow));
        Assert.Equal((0.7f, 8f), (vcam.GetCinemachineComponent<CinemachineFramingTransposer>().m_ScreenX, vcam.m_Lens.OrthographicSize));
    }

    [Fact]
    public void CameraTestSwitchesMirrorsInViewOfItsLens()
    {
        level.EndIntro();
        CameraTest lookout = Lookout<CameraTest>();
        Level.Set(lookout, "cam", vcam);
        Raycast[] mirrors = { Mirror("TopBottom"), Mirror("Left"), Mirror("Right"), Mirror("Box") };
        Level.Run(2);
        BoxCollider2D view = lookout.GetComponent<BoxCollider2D>();
        // Two frames are enough for the lookout to resize its view collider to 18.5 by 11.
        Assert.Equal(18.5f, view.size.x, 0.001f);
        Assert.Equal(11f, view.size.y, 0.001f);
        // Every mirror but the one tagged Box is switched on, with its reflection enabled.
        foreach (Raycast m in mirrors) Assert.Equal(m.tag != "Box", m.isActive && m.GetComponent<MirrorReflection>().enabled);
        lookout.transform.position = new Vector3(50, 50);
        Level.Run(1);
        // Moving the lookout away from (20, 20) switches every mirror off again.
        foreach (Raycast m in mirrors) Assert.False(m.isActive || m.GetComponent<MirrorReflection>().enabled);
    }

    [Fact]
    public void CameraControllerSwitchesMirrorsAndShowsTheSmoothedFrameTime()
    {
        CameraController lookout = Lookout<CameraController>();
        Raycast mirror = Mirror("Right"), box = Mirror("Box");
        // A single direct Step clears GUI.labels before OnGUI, so the list holds only this frame's
        // label.
        PlayerLoop.Step(0.02f);
        Assert.Equal(new[] { "2.0 ms (500 fps)" }, GUI.labels);
        Assert.True(mirror.isActive);
        Assert.False(box.isActive);
        lookout.transform.position = new Vector3(50, 50);
        Level.Run(1);
        Assert.False(mirror.isActive);
    }

    [Fact]
    public void KeysFadeTheMoveHintsOutOnceAndAGrabFadesTheGrabHints()
    {
        Canvas();
        level.Box(1, 0);
        level.EndIntro();
        Hints(1, 2, 3);
        // W, A, S and D held together fade the move hints out.
        foreach (KeyCode k in new[] { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D }) Input.SetKey(k, true);
        Hints(0, 2, 3);
        canvas.GetComponent<CanvasManager>().Event_ShowGrabButton();
        Hints(1, 0, 1, 2, 3);
        // Arrow keys after the grab hints appear leave all four visible, so the keys fade the move
        // hints only once.
        foreach (KeyCode k in new[] { KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.RightArrow }) Input.SetKey(k, true);
        Hints(1, 0, 1, 2, 3);
        // A Grab input fades all four hints.
        Input.SetAxis("Grab", 1);
        Hints(0, 0, 1, 2, 3);
    }

    [Fact]
    public void ARestartBeforeTheHintsFadeLeavesTheNewLevelsIntroAndHintsWorking()
    {
        Canvas();
        level.pause.RestartLevel();
        // One frame lets the pending destroy and the restart take effect before a new Level is
        // built on the emptied scene.
        Level.Run(1);
        level = new Level();
        Canvas();
        level.EndIntro();
        Hints(1, 2, 3);
        foreach (KeyCode k in new[] { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D }) Input.SetKey(k, true);
        Hints(0, 2, 3);
    }

    [Fact]
    public void FromACheckpointTheCanvasSwitchesItselfOff()
    {
        // The checkpoint is set before the canvas is made, and the canvas is already inactive once
        // Canvas returns.
        MenuController.checkpoint = 1;
        Canvas();
        Assert.False(canvas.activeSelf);
    }

    [Fact]
    public void CancelPausesAndCancelAgainResumes()
    {
        level.EndIntro();
        Cancel();
        Assert.Same(level.paused, AudioMixerSnapshot.inForce);
        Assert.True(level.pausePanel.activeSelf);
        Assert.Same(level.firstButton, EventSystem.current.currentSelectedGameObject);
        Assert.True(level.otto.isOttoFreeze);
        Assert.False(level.buttonPress.isReadingInput);
        Cancel();
        Assert.Same(level.unpaused, AudioMixerSnapshot.inForce);
        Assert.False(level.pausePanel.activeSelf);
        Assert.False(level.otto.isOttoFreeze);
        Assert.True(level.buttonPress.isReadingInput);
    }

    [Fact]
    public void PanelOptionsClickAfterTheFirstAndRestartExitOrQuit()
    {
        AudioSource audio = level.pause.GetComponent<AudioSource>();
        // Two openings of the panel show that on each one option 0 plays no sound and option 1
        // does.
        for (int open = 0; open < 2; open++) {
            Cancel();
            level.pause.OnSelectedOption(0);
            Assert.False(audio.isPlaying);
            level.pause.OnSelectedOption(1);
            Assert.True(audio.isPlaying);
            Cancel();
        }
        level.pause.QuitGame();
        Assert.True(Application.quitRequested);
        Cancel();
        level.pause.RestartLevel();
        // Restarting switches back to the unpaused snapshot at once; the scene index changes only
        // after a frame, when the pending scene is applied.
        Assert.Same(level.unpaused, AudioMixerSnapshot.inForce);
        Level.Run(1);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        level = new Level();
        Cancel();
        level.pause.ExitToMainMenu();
        Assert.Same(level.unpaused, AudioMixerSnapshot.inForce);
        Level.Run(1);
        // Exiting to the main menu gives build index 0 after one frame.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }
}
