/*
 * Exercises the layered music player, the checkpoint music switch and the sound choices of the
 * character and the box. MakeMusic builds an inactive object whose AudioclipsMatrix holds two
 * parts of three sections, each with two layers, and then activates the Music component. By the
 * asserted volumes, a[0] and a[1] are the two slots' layer 0 and a[2] and a[3] their layer 1.
 * RunTo advances until a source's clip has a given name and fails if it never does.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SoundTests : SceneTest
{
    // A music object with two parts of three sections ("ps" clips of 0.5 s) and two layers each.
    static Music MakeMusic(float maxTimeLooping, out AudioSource[] a)
    {
        GameObject go = Level.Make("Music", 0, 0, false);
        AudioclipsMatrix.partes[] parts = new AudioclipsMatrix.partes[2];
        for (int p = 0; p < 2; p++) {
            parts[p].sections = new AudioclipsMatrix.section[3];
            for (int s = 0; s < 3; s++) {
                // 22050 samples at 44100 Hz last 0.5 s. Names join the part digit and the section
                // digit, so part 1, section 2 is "12".
                AudioClip clip = AudioClip.Create("" + p + s, 22050, 1, 44100, false);
                parts[p].sections[s].layers = new[] { clip, clip };
            }
        }
        Level.Add<AudioclipsMatrix>(go, "part", parts);
        // Only layer 0 is on at start.
        Music music = Level.Add<Music>(go, "maxTimeLooping", maxTimeLooping, "layersOnStart", new List<int> { 0 });
        go.SetActive(true);
        a = music.GetComponents<AudioSource>();
        return music;
    }

    /// <summary>
    /// Builds the argument the Music events take: a part index and the layers to act on.
    /// </summary>
    static ParametersForReactiveMusic Values(int part, params int[] layers)
    {
        ParametersForReactiveMusic values = new GameObject().AddComponent<ParametersForReactiveMusic>();
        values.part = part;
        values.layers = new List<int>(layers);
        return values;
    }

    static void RunTo(AudioSource a, string clip, int max = 1000)
    {
        Level.RunUntil(() => a.clip?.name == clip, max);
        // RunUntil may stop at max without a match, so this assertion is what fails the test; a
        // null name stands for an empty slot.
        Assert.Equal(clip, a.clip?.name);
    }

    [Fact]
    public void MusicLoopsQueuesAPartUnderTheEndingFadesLayersAndEnds()
    {
        Music music = MakeMusic(0, out AudioSource[] a);
        Assert.Equal(4, a.Length);
        Assert.Equal("00", a[0].clip.name);
        Assert.True(a[0].isPlaying && a[2].isPlaying && !a[1].isPlaying);
        // Part 0 starts on the first slot, with layer 0 at full volume and layer 1 at 0.
        Assert.Equal(new[] { 1f, 0f }, new[] { a[0].volume, a[2].volume });

        RunTo(a[0], "01");
        Level.Run(100);
        Assert.True(a[0].isPlaying && a[0].loop);
        Assert.Equal("01", a[0].clip.name);
        // The part already playing is not queued again.
        music.Event_StartPart(Values(0, 0));
        Level.Run(1);
        Assert.True(a[0].loop);

        // Queuing part 1 lets 01 run into 02 while section 10 starts on the second slot with only
        // layer 1 up.
        music.Event_StartPart(Values(1, 1));
        RunTo(a[0], "02", 30);
        Assert.Equal("10", a[1].clip.name);
        Assert.True(a[0].isPlaying && a[1].isPlaying);
        Assert.Equal(new[] { 0f, 1f }, new[] { a[1].volume, a[3].volume });

        music.Event_UnmuteLayer(Values(1, 0));
        // After 24 runs of unmuting, layer 0 of the second slot is at 0.25.
        Level.Run(24);
        Assert.Equal(0.25, a[1].volume, 3);
        // Muting stops the fade in.
        music.Event_MuteLayer(Values(1, 0, 1));
        Level.Run(9);
        Assert.Equal(0.15, a[1].volume, 3);
        // Nine runs after the mute, the unmuted layer has dropped to 0.15 and layer 1 has gone
        // from 1 to 0.9.
        Assert.Equal(0.9, a[3].volume, 3);

        RunTo(a[1], "11");
        // EndPart lets 11 run into 12 and then leaves the slot with no clip; 30 runs later all
        // four sources are stopped.
        music.Event_EndPart();
        RunTo(a[1], "12", 30);
        RunTo(a[1], null, 30);
        Level.Run(30);
        Assert.All(a, s => Assert.False(s.isPlaying));
    }

    [Fact]
    public void MusicEndsByItselfOrFromItsIntroAndStartsPartsWhenIdle()
    {
        Music music = MakeMusic(1, out AudioSource[] a);
        // Ended during the intro, the loop plays once.
        music.Event_EndPart();
        RunTo(a[0], "02", 55);
        // Queued under the ending, a part starts once it is over, on the even slot.
        music.Event_StartPart(Values(1, 0));
        RunTo(a[0], "10", 30);

        // A fade restarts the looping time.
        RunTo(a[0], "11");
        Level.Run(40);
        music.Event_MuteLayer(Values(1, 1));
        Level.Run(40);
        // Forty runs after the mute, 11 is still looping although maxTimeLooping is 1; within
        // forty more it moves on to 12.
        Assert.Equal("11", a[0].clip.name);
        RunTo(a[0], "12", 40);
        RunTo(a[0], null, 30);

        // With nothing playing, unmuting starts the part.
        Level.Run(1);
        // Unmuting layer 1 of part 0 while nothing plays starts 00 at once on the first slot with
        // only layer 1 up.
        music.Event_UnmuteLayer(Values(0, 1));
        Assert.Equal("00", a[0].clip.name);
        Assert.Equal(new[] { 0f, 1f }, new[] { a[0].volume, a[2].volume });

        // A part queued while the odd slot plays starts on the even one.
        music.Event_StartPart(Values(1, 0));
        RunTo(a[1], "10", 60);
        music.Event_StartPart(Values(0, 0));
        // Part 0, queued while part 1 plays on the second slot, waits for 12 there and then takes
        // the first slot.
        RunTo(a[1], "12");
        Assert.Equal("00", a[0].clip.name);
    }

    [Fact]
    public void SavedMusicSwitchesOnTheCheckpointsMusic()
    {
        // Indexed by checkpoint, each entry names the music object expected active, or -1 for
        // none; checkpoint 7 keeps only music[3].
        int[] on = { -1, 0, 1, 2, -1, -1, -1, 3, 4, -1, -1, 5 };
        foreach (int checkpoint in new[] { 0, 1, 2, 3, 5, 7, 8, 11 }) {
            PlayerLoop.Reset();
            MenuController.checkpoint = checkpoint;
            GameObject[] music = new GameObject[6];
            // At checkpoint 0 all six start active and all must end inactive, as on[0] is -1. At
            // the other checkpoints all start inactive.
            for (int i = 0; i < 6; i++) music[i] = Level.Make("Music", 0, 0, checkpoint == 0);
            Level.Add<SavedMusicManager>(Level.Make("SavedMusicManager", 0, 0), "musicPartsAndLayers", music);
            Level.Run(1);
            for (int i = 0; i < 6; i++) Assert.Equal(i == on[checkpoint], music[i].activeSelf);
        }
    }

    [Fact]
    public void OttoPlaysAWalkingClipOncePerStepAndDriftsAtStatusTwo()
    {
        Level level = new Level();
        level.Ground(0, 0);
        level.Ground(1, 0);
        AudioClip[] walking = Level.Silences(5);
        AudioClip drifting = Level.Silence();
        Level.Set(level.otto.GetComponent<OttoSound>(), "walking", walking, "drifting", drifting);
        AudioSource a = level.otto.GetComponent<AudioSource>();
        level.EndIntro();

        // Status 4 plays one of the five walking clips. Once it ends, status 1 without movement
        // plays nothing.
        level.otto.status = 4;
        Level.Run(1);
        Assert.True(a.isPlaying);
        Assert.Contains(a.clip, walking);
        Level.RunUntil(() => !a.isPlaying);
        level.otto.status = 1;
        Level.Run(1);
        Assert.False(a.isPlaying);

        // A real horizontal step plays a walking clip again.
        Level.Press("Horizontal");
        Level.Run(1);
        Assert.True(a.isPlaying);
        Assert.Contains(a.clip, walking);
        Level.RunUntil(() => !a.isPlaying);

        // Status 2 plays the drifting clip once; the run after it ends leaves the source stopped
        // with no clip.
        level.otto.status = 2;
        Level.Run(1);
        Assert.True(a.isPlaying);
        Assert.Same(drifting, a.clip);
        Level.RunUntil(() => !a.isPlaying);
        Level.Run(1);
        Assert.False(a.isPlaying);
        Assert.Null(a.clip);
    }

    [Fact]
    public void BoxPlaysTheSoundOfItsStatusWhenNoneIsPlaying()
    {
        Box box = new Level().Box(0, 0);
        AudioClip grabbed = Level.Silence(), dropped = Level.Silence();
        AudioClip[] moving = Level.Silences(2), shaking = Level.Silences(2);
        Level.Set(box, "grabbedSound", grabbed, "dropedSound", dropped, "movingSound", moving, "shakingSound", shaking);
        AudioSource a = box.GetComponent<AudioSource>();
        Level.Run(1);
        // Waits for the current clip to end before changing status, since the calls at 894–896
        // show PlaySound leaving a playing clip in place.
        void Play(int status)
        {
            Level.RunUntil(() => !a.isPlaying);
            box.status = status;
            box.PlaySound();
        }

        Play(2);
        // Called while the grab sound still plays, status 4 leaves grabbed as the clip.
        box.status = 4;
        box.PlaySound();
        Assert.Same(grabbed, a.clip);
        Play(4);
        Assert.Same(dropped, a.clip);
        Play(3);
        Assert.Contains(a.clip, moving);
        Play(5);
        Assert.Contains(a.clip, shaking);
        Assert.True(a.isPlaying);
        // Status 0 clears the clip and leaves the source stopped.
        Play(0);
        Assert.Null(a.clip);
        Assert.False(a.isPlaying);
    }
}
