/*
 * Checks smaller components one at a time: the mirrored character's animator, depth sorting,
 * perspective fixing, visibility, the light sequencer, path following, sprite flipping, the input
 * wrappers, the audio stream and the rule tiles. With builds each piece inactive, adds a
 * SpriteRenderer and the component with its fields set, and only then activates it. The
 * component's first callbacks therefore already see its fields.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Experimental.Input;
using Xunit;

public class PiecesTests : SceneTest
{
    static T With<T>(string name, float x, float y, params object[] fields) where T : Component
    {
        GameObject go = Level.Make(name, x, y, false);
        go.AddComponent<SpriteRenderer>();
        T component = Level.Add<T>(go, fields);
        go.SetActive(true);
        return component;
    }

    [Fact]
    public void MirrorOttoGetsOttosAnimationWithYNegated()
    {
        Level level = new Level();
        level.Ground(0, 0);
        level.Ground(1, 0);
        level.Ground(1, 1);
        level.Box(2, 1);
        level.EndIntro();
        // MirrorOtto.anim is static and read once, after the intro.
        Animator mirror = MirrorOtto.anim;

        Level.Press("Horizontal");
        Level.Run(1);
        Assert.Equal(1, mirror.GetFloat("dirX"));
        Assert.Equal(1, mirror.GetInteger("status"));
        level.Settle();
        Level.Press("Vertical");
        Level.Run(1);
        // The Vertical press shows in the mirror with dirY and lastDirY of -1 and both X values at
        // 0.
        Assert.Equal(new float[] { 0, -1, 0, -1 }, new[] { "dirX", "dirY", "lastDirX", "lastDirY" }.Select(mirror.GetFloat));
        level.Settle();
        Assert.Equal(0, mirror.GetInteger("status"));

        Input.SetAxis("Grab", 1);
        Level.Run(2);
        // Grabbing is copied as status 4 with animator speed 0, and lastDirX turns to 1 though the
        // last move was vertical.
        Assert.Equal(4, mirror.GetInteger("status"));
        Assert.Equal(0, mirror.speed);
        Assert.Equal(1, mirror.GetFloat("lastDirX"));
    }

    [Fact]
    public void DepthSortPerspectiveAndVisibility()
    {
        Renderer front = With<DepthSortByY>("Sorted", 0, 1.239f, "offset", 20).GetComponent<Renderer>();
        Renderer mirror = With<DepthSortByYMirror>("Mirrored", 0, -0.5f, "offset", 10).GetComponent<Renderer>();
        GameObject cam = Level.Make("Camera", 7, 3), target = Level.Make("Target", 0, 0);
        With<FixPerspective>("Perspective", 0, 0, "vertices", new[] { Level.Make("Vertex", 10, 0).transform },
            "cam", cam.transform, "fixTarget", target.transform);
        Level.Run(1);
        // The inputs are y = 1.239 with offset 20 and y = -0.5 with offset 10; the expected orders
        // are -148 and -55.
        Assert.Equal(-148, front.sortingOrder);
        Assert.Equal(-55, mirror.sortingOrder);
        // From a camera at (7, 3) and a vertex at (10, 0), the first run puts the target at (13,
        // 3). After the camera moves, the target lands exactly on the camera.
        Assert.Equal(new Vector3(13, 3), target.transform.position);
        cam.transform.position = new Vector3(12, 4, -10);
        Level.Run(1);
        Assert.Equal(new Vector3(12, 4, -10), target.transform.position);

        HideWhenAway hide = With<HideWhenAway>("Far", 0, 0);
        // Becoming invisible disables the component, and becoming visible enables it again.
        hide.gameObject.SendMessage("OnBecameInvisible");
        Assert.False(hide.enabled);
        hide.gameObject.SendMessage("OnBecameVisible");
        Assert.True(hide.enabled);
    }

    [Fact]
    public void SecuencerLightsGroupOneThenGroupTwoInPairsThenGoes()
    {
        GameObject[] one = { Level.Make("L", 0, 0, false), Level.Make("L", 0, 0, false), Level.Make("L", 0, 0, false) };
        GameObject[] two = { Level.Make("L", 0, 0, false), Level.Make("L", 0, 0, false) };
        Secuencer secuencer = With<Secuencer>("Secuencer", 0, 0, "frecuency", 0.2f, "lucecitasGroupOne", one, "lucecitasGroupTwo", two);
        string seen = "";
        for (int i = 0; i < 9; i++) {
            PlayerLoop.Step(0.15f);
            // Each 0.15 step records group one then group two as digits. Group one's three lights
            // come on one at a time, and group two's two come on together.
            seen += string.Concat(one.Concat(two).Select(l => l.activeSelf ? 1 : 0)) + " ";
        }
        Assert.Equal("10000 10000 11000 11000 11100 11100 11111 11111 11111 ", seen);
        // Unity's overloaded equality makes a destroyed component compare equal to null.
        Assert.True(secuencer == null);
    }

    [Fact]
    public void PathFollowerVisitsNodesInOrderAndStopsOnTheLast()
    {
        GameObject thing = Level.Make("Thing", 0, 0);
        thing.transform.position = new Vector3(0, 0, 5);
        PathFollower path = With<PathFollower>("Path", 0, 0, "objectToMove", thing, "moveSpeed", 10f);
        Level.Make("Node", 1, 0).transform.parent = path.transform;
        Level.Make("Node", 1, 2).transform.parent = path.transform;
        GameObject other = Level.Make("Other", 0, 0);
        Level.Make("Node", -3, 0).transform.parent = With<PathFollower>("Path", 0, 0, "objectToMove", other, "moveSpeed", 10f).transform;
        Level.Run(1);
        // After one run the thing has moved 0.2 toward the first node at (1, 0) and kept its own z
        // of 5.
        Assert.Equal(new Vector3(0.2f, 0, 5), thing.transform.position);
        Level.RunUntil(() => thing.transform.position.x >= 1);
        // y is still 0 when x reaches 1, so the first node is reached before the path heads for
        // (1, 2).
        Assert.Equal(0, thing.transform.position.y);
        Level.Run(50);
        Assert.Equal(new Vector3(1, 2, 5), thing.transform.position);
        // currentNode stays on the last index instead of moving past it.
        Assert.Equal(1, path.currentNode);
        // A second follower, with a single node at (-3, 0), moves its own object there without
        // affecting the first.
        Assert.Equal(new Vector3(-3, 0), other.transform.position);
    }

    [Fact]
    public void FlipFlopFacesLeftOnReleasingAAndRightOnAnyOtherKey()
    {
        SpriteRenderer sprite = With<FlipFlop>("Sprite", 0, 0).GetComponent<SpriteRenderer>();
        sprite.flipX = true;
        Input.SetKey(KeyCode.A, true);
        Input.SetKey(KeyCode.D, true);
        // With A and D both down, the sprite faces right.
        Level.Run(1);
        Assert.False(sprite.flipX);
        // The run in which A is released flips it left; on the next run, with D still down, it
        // faces right again.
        Input.SetKey(KeyCode.A, false);
        Level.Run(1);
        Assert.True(sprite.flipX);
        Level.Run(1);
        Assert.False(sprite.flipX);
    }

    [Fact]
    public void OttosGamepadResolvesItsFourMapsAndFollowsOtto()
    {
        Level level = new Level();
        // Reads the character's own Gamepad instance from its private inputSystem field by
        // reflection.
        Gamepad pad = (Gamepad)typeof(Otto).GetField("inputSystem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(level.otto);
        Gamepad.GamepadActionMapsActions g = pad.GamepadActionMaps;
        Gamepad.KeyboardActionMapsActions k = pad.KeyboardActionMaps;
        Assert.Equal("ActionGrab ActionDrop ActionExit ActionGamePadButtonsPressed ActionGrab ActionDrop ActionKeyboardKeyPressed ActionSelect ActionSelect",
            string.Join(" ", new[] { g.ActionGrab, g.ActionDrop, g.ActionExit, g.ActionGamePadButtonsPressed, k.ActionGrab, k.ActionDrop,
                k.ActionKeyboardKeyPressed, pad.MainMenuActionMaps.ActionSelect, pad.CreditsActionMaps.ActionSelect }.Select(a => a.name)));
        Assert.Same(pad.asset.GetActionMap("CreditsActionMaps").GetAction("ActionSelect"), pad.CreditsActionMaps.ActionSelect);
        // Only the gamepad and keyboard maps are on with the character, and its enabled flag
        // switches both off and on.
        Assert.True(g.enabled && k.enabled && !pad.MainMenuActionMaps.enabled);
        level.otto.enabled = false;
        Assert.False(g.enabled || k.enabled);
        level.otto.enabled = true;
        Assert.True(g.enabled && k.enabled);

        InputAction shared = g.ActionGrab;
        // MakePrivateCopyOfActions gives the wrapper new action objects that keep their names.
        pad.MakePrivateCopyOfActions();
        Assert.NotSame(shared, pad.GamepadActionMaps.ActionGrab);
        Assert.Equal("ActionGrab", pad.GamepadActionMaps.ActionGrab.name);
    }

    [Fact]
    public void ControlsResolveMainAgainAfterSetAssetAndOnAPrivateCopy()
    {
        string json = "{\"maps\":[{\"name\":\"Main\",\"actions\":[{\"name\":\"Move\"},{\"name\":\"Interact\"},{\"name\":\"Menu\"}]}]}";
        // Both assets come from the same JSON but hold separate action objects, so the Same checks
        // tell which asset the wrapper points at.
        InputActionAsset shared = InputActionAsset.FromJson(json), other = InputActionAsset.FromJson(json);
        Controls controls = new Controls(shared);
        InputActionMap main = shared.GetActionMap("Main");
        Assert.Equal(new[] { main.GetAction("Move"), main.GetAction("Interact"), main.GetAction("Menu") },
            new[] { controls.Main.Move, controls.Main.Interact, controls.Main.Menu });
        controls.SetAsset(other);
        Assert.Same(other.GetActionMap("Main").GetAction("Menu"), controls.Main.Menu);

        // Back on the shared asset, the private copy's Move is a different object, and enabling
        // its Main map leaves the shared map disabled.
        controls.SetAsset(shared);
        controls.MakePrivateCopyOfActions();
        Assert.NotSame(main.GetAction("Move"), controls.Main.Move);
        Assert.Equal("Move", controls.Main.Move.name);
        controls.Main.Enable();
        Assert.False(main.enabled);
    }

    [Fact]
    public void LeanAudioStreamReadsFromPositionAndMoves()
    {
        LeanAudioStream stream = new LeanAudioStream(new float[] { 1, 2, 3, 4, 5 });
        float[] data = new float[2];
        // Each read fills the two-sample buffer from position and advances it by two: [1, 2], then
        // [3, 4].
        stream.OnAudioRead(data);
        stream.OnAudioRead(data);
        Assert.Equal(new float[] { 3, 4 }, data);
        // Setting position 1 makes the next read [2, 3] and leaves position at 3.
        stream.OnAudioSetPosition(1);
        stream.OnAudioRead(data);
        Assert.Equal(new float[] { 2, 3 }, data);
        Assert.Equal(3, stream.position);
    }

    [Fact]
    public void RuleTilesReportTheirTypeArgumentAsNeighbour()
    {
        RuleTile[] tiles = { new RuleTile<Box>(), new IsometricRuleTile<Door>(), new HexagonalRuleTile<Otto>() };
        Assert.Equal(new[] { typeof(Box), typeof(Door), typeof(Otto) }, tiles.Select(t => t.m_NeighborType));
    }
}
