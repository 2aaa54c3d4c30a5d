/*
 * Builds the main menu, the ending fade and the credits roll from bare game objects and checks
 * their effects on static state, the cursor, PlayerPrefs, audio and the active scene's build
 * index. Menu and Ending keep what they create in fields so the tests can inspect it afterwards.
 * Roll loads scene 2 before adding the credits component. Scene loads from StartGame and Credits
 * are checked one run after the call.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    EventSystem es;
    GameObject play, credits, exit;
    AudioSource source, music;
    SpriteRenderer sheet, title;
    /// <summary>
    /// ac[0] is expected after OnChangedOption, and ac[1] after a hover or OnSelectedOption(1).
    /// </summary>
    AudioClip[] ac = Level.Silences(2);

    // Scene 0: three options, the menu's sound, the music.
    MenuController Menu()
    {
        es = Level.Add<EventSystem>(Level.Make("EventSystem", 0, 0));
        play = Option();
        credits = Option();
        exit = Option();
        source = Level.Make("Menu", 0, 0).AddComponent<AudioSource>();
        music = Level.Add<AudioSource>(Level.Make("Music", 0, 0), "clip", Level.Silence(), "loop", true);
        music.Play();
        // constSelectedTextSize 4 lifts a selected option's 14-point text to 18.
        MenuController menu = Level.Add<MenuController>(source.gameObject, "es", es, "playButton", play, "creditsButton", credits,
            "exitButton", exit, "ac", ac, "audioSource", source, "constSelectedTextSize", 4);
        Level.Run(1);
        return menu;
    }

    static GameObject Option()
    {
        // Each option is a UI Button with a 14-point Text child, the size that deselection returns
        // to.
        GameObject b = new GameObject("Option", typeof(RectTransform), typeof(UnityEngine.UI.Button));
        Level.Add<Text>(Level.Make("Text", 0, 0), "fontSize", 14).transform.parent = b.transform;
        return b;
    }

    static int Font(GameObject option) { return option.GetComponentInChildren<Text>().fontSize; }
    static int Scene() { return SceneManager.GetActiveScene().buildIndex; }

    [Fact]
    public void MenuStartsFreshAndStartGameStopsMusicAndLoads1()
    {
        // Stale values are set first, so the assertions show that the menu clears them on start.
        MenuController.checkpoint = 3;
        MenuController.buttonPressed = true;
        MenuController menu = Menu();
        Assert.Equal(0, MenuController.checkpoint);
        Assert.False(MenuController.buttonPressed);
        Assert.False(Cursor.visible);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // StartGame stops the given music and loads build index 1 by the next run.
        menu.StartGame(music);
        Level.Run(1);
        Assert.False(music.isPlaying);
        Assert.Equal(1, Scene());
    }

    [Fact]
    public void CreditsLoads2ExitQuitsResetClearsPrefs()
    {
        MenuController menu = Menu();
        menu.ExitGame();
        Assert.True(Application.quitRequested);
        // The key is set just before the call so its removal shows ResetGameSettings clearing it.
        PlayerPrefs.SetInt("Checkpoint", 2);
        MenuController.ResetGameSettings();
        Assert.False(PlayerPrefs.HasKey("Checkpoint"));

        menu.Credits(music);
        Level.Run(1);
        Assert.False(music.isPlaying);
        Assert.Equal(2, Scene());
    }

    [Fact]
    public void SelectionComesBackAndHoveredChoiceGrows()
    {
        MenuController menu = Menu();
        es.SetSelectedGameObject(play);
        menu.OnChangedOption();
        Assert.Same(ac[0], source.clip);
        // Selecting play and reporting the change plays ac[0] and scales play to 1.05.
        Assert.True(source.isPlaying);
        Assert.Equal(new Vector3(1.05f, 1.05f, 1.05f), play.transform.localScale);
        Level.Run(1);
        // After a run with nothing selected, the selection comes back to play.
        es.SetSelectedGameObject(null);
        Level.Run(1);
        Assert.Same(play, es.currentSelectedGameObject);

        PointerEventData hover = new PointerEventData(es);
        hover.hovered.Add(Level.Make("Canvas", 0, 0));
        hover.hovered.Add(credits);
        // hovered lists a Canvas object before credits, and credits is the one selected. Play
        // shrinks back to 1 and credits grows to 1.05.
        menu.OnPointerEnter(hover);
        Assert.Same(credits, es.currentSelectedGameObject);
        Assert.Same(ac[1], source.clip);
        Assert.Equal(new Vector3(1, 1, 1), play.transform.localScale);
        Assert.Equal(new Vector3(1.05f, 1.05f, 1.05f), credits.transform.localScale);
        // Leaving restores vertical navigation on the option, and entering again sets it to None.
        menu.OnPointerExit(hover);
        Selectable option = credits.GetComponent<Selectable>();
        Assert.Equal(Navigation.Mode.Vertical, option.navigation.mode);
        menu.OnPointerEnter(hover);
        Assert.Equal(Navigation.Mode.None, option.navigation.mode);
    }

    [Fact]
    public void SelectedTextGrowsAndShrinksFirstSilently()
    {
        MenuController menu = Menu();
        es.SetSelectedGameObject(play);
        // With 0 the text grows to 14 + 4 = 18 without sound. With 1, on exit, the same growth
        // also plays ac[1].
        menu.OnSelectedOption(0);
        Assert.Equal(18, Font(play));
        Assert.False(source.isPlaying);
        menu.OnDeselectedOption();
        Assert.Equal(14, Font(play));

        es.SetSelectedGameObject(exit);
        menu.OnSelectedOption(1);
        Assert.Equal(18, Font(exit));
        Assert.Same(ac[1], source.clip);
        Assert.True(source.isPlaying);
    }

    FadeOut Ending()
    {
        // A new Level supplies its character's AudioSource, which FadeOut gets as ottoSounds and
        // the tests read as music. The sheet and its sound share one object, and the title starts
        // hidden.
        music = new Level().otto.GetComponent<AudioSource>();
        title = Level.Make("Title", 0, 0).AddComponent<SpriteRenderer>();
        title.enabled = false;
        GameObject go = Level.Make("Fade", 0, 0);
        sheet = go.AddComponent<SpriteRenderer>();
        source = Level.Add<AudioSource>(go, "clip", Level.Silence());
        FadeOut fade = Level.Add<FadeOut>(go, "X", 0.1f, "color", new Color(0, 0, 0), "gameNameSprite", title, "ottoSounds", music);
        Level.Run(1);
        return fade;
    }

    [Fact]
    public void EndingFadesInThenOutShowsTitleResetsPrefsLoads2()
    {
        MenuController.checkpoint = 2;
        PlayerPrefs.SetInt("Checkpoint", 2);
        FadeOut fade = Ending();
        // The colour given has alpha 1, and one run later it is 0.9, one X step lower; fifteen
        // more runs take it below 0.
        Assert.Equal(0.9f, sheet.color.a, 3);
        Level.Run(15);
        Assert.True(sheet.color.a < 0);

        // Fade starts the sheet's sound and raises alpha past 1 while lowering the character's
        // volume.
        fade.Fade();
        Assert.True(source.isPlaying);
        Level.RunUntil(() => sheet.color.a > 1);
        Assert.True(music.volume < 1);
        // The title appears on the 101st run after that point, with the Checkpoint key already
        // removed; scene 2 loads 300 runs after the title.
        Level.Run(100);
        Assert.False(title.enabled);
        Level.Run(1);
        Assert.True(title.enabled);
        Assert.False(PlayerPrefs.HasKey("Checkpoint"));
        Level.Run(299);
        Assert.Equal(0, Scene());
        Level.Run(1);
        Assert.Equal(2, Scene());
    }

    [Fact]
    public void FadeDuringFadeInEndsAndKeepsPrefsWithoutCheckpoint()
    {
        PlayerPrefs.SetInt("Checkpoint", 0);
        // Fade is called while the sheet is still fading in, yet it still ends above alpha 1 and
        // shows the title.
        Ending().Fade();
        Level.RunUntil(() => title.enabled);
        Assert.True(sheet.color.a > 1);
        // The static checkpoint is left at 0 by SceneTest, and with it the Checkpoint key is kept.
        Assert.True(PlayerPrefs.HasKey("Checkpoint"));
    }

    // Scene 2: the roll at speed 2.
    static Animator Roll()
    {
        SceneManager.LoadScene(2);
        Level.Run(1);
        GameObject go = Level.Make("Credits", 0, 0);
        Animator roll = go.AddComponent<Animator>();
        Level.Add<Credits>(go, "rollSpeed", 2f);
        Level.Run(1);
        return roll;
    }

    [Fact]
    public void CreditsRollFasterWhileDownAndCancelLoads0()
    {
        Animator roll = Roll();
        Assert.Equal(2f, roll.speed);
        // Holding Vertical down adds 1 to the rollSpeed of 2.
        Input.SetAxis("Vertical", -1);
        Level.Run(1);
        Assert.Equal(3f, roll.speed);
        Level.Press("Cancel");
        Assert.Equal(0, Scene());
    }

    [Fact]
    public void PadDownCountsAfterKeysRollEndLoads0()
    {
        Animator roll = Roll();
        Input.SetAxis("Vertical_mov", -0.5f);
        Level.Run(1);
        // The pad axis adds its own magnitude: 2 + 0.5 = 2.5.
        Assert.Equal(2.5f, roll.speed);
        Input.SetAxis("Vertical", -1);
        Level.Run(1);
        // With the key axis also down the speed is 3, not 3.5, so the key's +1 replaces the pad's
        // amount instead of adding to it.
        Assert.Equal(3f, roll.speed);
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Vertical_mov", 0);
        Level.Run(1);
        // Vertical up does not slow the roll below rollSpeed.
        Assert.Equal(2f, roll.speed);
        roll.gameObject.SendMessage("OnCreditsEnd");
        Level.Run(1);
        Assert.Equal(0, Scene());
    }
}
