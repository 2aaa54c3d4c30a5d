/*
 * Runs the main menu, driven mainly by keyboard or gamepad with the cursor hidden and locked.
 * Start resets the saved checkpoint and caches the three buttons, and Update keeps the EventSystem
 * from ever being left without a selection. UI event callbacks scale the chosen button, resize its
 * label and play a cue clip. Pointer hover selects the hovered option and switches off its
 * arrow-key navigation until the pointer leaves. StartGame and Credits stop a given audio source
 * and load scene 1 or 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    /// <summary>
    /// Read when the next scene starts (SavedMusicManager uses it to pick music), and reset to 0
    /// here on every menu Start.
    /// </summary>
    public static int checkpoint;
    [SerializeField] private EventSystem es = default;
    [SerializeField] private GameObject playButton, creditsButton, exitButton;
    [SerializeField] private AudioClip[] ac;
    [SerializeField] private AudioSource audioSource;
    private UnityEngine.UI.Button startGameButton, creditsGameButton, exitGameButton;
    private ColorBlock cb;
    private GameObject defaultButton;
    public static bool buttonPressed;
    [Header("número a sumar al tamaño original del texto")]
    [SerializeField] private int constSelectedTextSize;
    private GameObject lastselect;

    private bool isFirstTime = true;

    private void Start()
    {
        // Writes 0 and then reads it back, so a new game from the menu always begins at checkpoint
        // 0.
        PlayerPrefs.SetInt("Checkpoint", 0);
        checkpoint = PlayerPrefs.GetInt("Checkpoint");
        buttonPressed = false;

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        defaultButton = playButton;
        startGameButton = playButton.GetComponent<UnityEngine.UI.Button>();
        creditsGameButton = creditsButton.GetComponent<UnityEngine.UI.Button>();
        exitGameButton = exitButton.GetComponent<UnityEngine.UI.Button>();

        // ColorBlock is a struct, so this is a copy of the play button's colours that
        // SelectWithInputSystem edits and assigns back.
        cb = startGameButton.colors;

        // An empty GameObject, so Update has a non-null fallback to reselect before the player has
        // picked anything.
        lastselect = new GameObject();
    }

    private void Update()
    {
        // Clicking empty space clears the selection; restoring the last selected object keeps
        // keyboard and gamepad navigation working.
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            EventSystem.current.SetSelectedGameObject(lastselect);
        }
        else
        {
            lastselect = EventSystem.current.currentSelectedGameObject;
        }
    }

    public void StartGame(AudioSource aus)
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            buttonPressed = false;
        }
        aus.Stop();
        SceneManager.LoadScene(1);
    }

    public void Credits(AudioSource aus)
    {
        aus.Stop();
        SceneManager.LoadScene(2);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void OnChangedOption()
    {
        Debug.Log(es.currentSelectedGameObject);

        // The first change has nothing enlarged yet, so shrinking starts from the second call:
        // 1.05 on entry and /1.05 on leaving returns a button to scale 1.
        if (!isFirstTime)
        {
            var dB = defaultButton.GetComponent<RectTransform>();
            dB.localScale /= 1.05f;
        }
        // Shared with OnSelectedOption, and whichever of the two runs first clears it.
        isFirstTime = false;


        if (es.currentSelectedGameObject == playButton)
        {
            audioSource.clip = ac[0];
        }
        else
        {
            audioSource.clip = ac[1];
        }

        audioSource.Play();

        defaultButton = es.currentSelectedGameObject;

        RectTransform rt = es.currentSelectedGameObject.GetComponent<RectTransform>();
        rt.localScale *= 1.05f;
    }

    public void OnSelectedOption(int clip)
    {
        // OnDeselectedOption subtracts the same amount, so select and deselect calls must come in
        // pairs or the label size drifts.
        es.currentSelectedGameObject.GetComponentInChildren<Text>().fontSize += constSelectedTextSize;
        audioSource.clip = ac[clip];
        audioSource.Play();
        // The first selection happens on its own when the menu opens, so its clip is stopped at
        // once and only later choices make a sound.
        if (isFirstTime)
        {
            audioSource.Stop();
            isFirstTime = false;
        }
    }

    public void OnDeselectedOption()
    {
        es.currentSelectedGameObject.GetComponentInChildren<Text>().fontSize -= constSelectedTextSize;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Navigation ignore = new Navigation();
        ignore.mode = Navigation.Mode.None;


        // The first hovered option, so a hovered canvas or text label is passed over.
        GameObject option = eventData.hovered.Find(hovered => hovered.GetComponent<Selectable>() != null);
        if (option == null)
        {
            return;
        }

        es.SetSelectedGameObject(option);
        // With navigation set to None, arrow keys cannot move the selection off the hovered
        // option; OnPointerExit switches it back to Vertical.
        es.currentSelectedGameObject.GetComponent<Selectable>().navigation = ignore;

        OnChangedOption();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Navigation restore = new Navigation();
        restore.mode = Navigation.Mode.Vertical;

        es.currentSelectedGameObject.GetComponent<Selectable>().navigation = restore;
    }

    private void SelectWithInputSystem()
    {
        Debug.Log("SWIS");
        buttonPressed = true;
        if (es.currentSelectedGameObject == playButton){
            buttonPressed = true;
            // Copying the pressed colour into the highlighted colour makes the selected button
            // look pressed before its onClick runs.
            cb.highlightedColor = cb.pressedColor;
            startGameButton.colors = cb;
            startGameButton.onClick.Invoke();
        }
        else if (es.currentSelectedGameObject == exitButton)
        {
            cb.highlightedColor = startGameButton.colors.pressedColor;
            exitGameButton.colors = cb;
            exitGameButton.onClick.Invoke();
        }
        else
        {
            cb.highlightedColor = creditsGameButton.colors.pressedColor;
                creditsGameButton.colors = cb;
                creditsGameButton.onClick.Invoke();
        }
    }

    public static void ResetGameSettings()
    {
        // Removes every PlayerPrefs key, not only the checkpoint.
        PlayerPrefs.DeleteAll();
    }
}
