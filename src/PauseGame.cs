/*
 * The Cancel button toggles a pause panel: it swaps the audio mixer snapshot, shows the panel and
 * selects its first button. After the camera zoom has ended, it also freezes otto and stops
 * buttonPress reading input. Update keeps a UI object selected by restoring the last selection
 * whenever the EventSystem's selection becomes null.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class PauseGame : MonoBehaviour 
{
	bool isFirstTime = true;
	[SerializeField] private GameObject pausePanel;
	[HideInInspector] public bool gamePaused;
	[SerializeField] private AudioMixerSnapshot paused;
	[SerializeField] private AudioMixerSnapshot unpaused;
	[SerializeField] private Otto otto;
	[SerializeField] private ButtonPress buttonPress;
	[SerializeField] private EventSystem eventSystem;
	bool zoomEnded;
	[Header("número a sumar al tamaño original del texto"), SerializeField]
	private int constSelectedTextSize;
	private AudioSource audioSource;
	[SerializeField]private AudioClip[] audioClip;	
	[SerializeField]private GameObject firstButton;
	private GameObject lastselect;
	 
	private void Start () 
	{
		pausePanel.SetActive(false);
		audioSource = GetComponent<AudioSource>();
		// An empty object, so Update has something to restore before anything has been selected.
		lastselect = new GameObject();
	}
	
	private void Update () 
	{
		if(Input.GetButtonDown("Cancel"))
		{
			TogglePause();
		}

		if(EventSystem.current.currentSelectedGameObject == null)
		{ 
			EventSystem.current.SetSelectedGameObject(lastselect);
		
		}else
		{
			lastselect = EventSystem.current.currentSelectedGameObject;
		}
	}

	void Lowpass()
	{
		if (gamePaused)
		{ 
			paused.TransitionTo(0.01f);
		}
		else 
		{
			unpaused.TransitionTo(0.01f);
		}
	}

	public void TogglePause()
	{ 
		gamePaused = !gamePaused;
		Lowpass();

		// Until onZoomEnded has fired, pausing leaves otto and buttonPress unchanged.
		if (zoomEnded)
		{
			otto.isOttoFreeze = gamePaused; 
			buttonPress.isReadingInput = !gamePaused; 
		}
		pausePanel.SetActive(gamePaused);
		
		if(gamePaused == true)
		{
			eventSystem.SetSelectedGameObject(firstButton);
		}
		else
		{
			// Re-arms isFirstTime, so the first OnSelectedOption call after the next pause stops
			// its sound at once.
			isFirstTime = true;
			eventSystem.SetSelectedGameObject(null);
		}	
	}

	public void RestartLevel()
	{ 
		gamePaused = false;
		Lowpass();
		// Clears the pause state and snapshot before loading build index 1; ExitToMainMenu does
		// the same for index 0.
		SceneManager.LoadScene(1);
	}

	public void ExitToMainMenu()
	{
		gamePaused = false;
		Lowpass();
		SceneManager.LoadScene(0);
	}

	public void QuitGame()
	{
		Application.Quit();
	}

	void ZoomEnded()
	{
		// Unsubscribes at once, so only the first zoom end counts.
		ZoomAndMoveCamera.onZoomEnded -= ZoomEnded;
		zoomEnded = true;
	}

	public void OnSelectedOption(int clip)
	{
		audioSource .clip = audioClip[clip];
		audioSource.Play();

		if(isFirstTime)
		{
			audioSource.Stop();
			isFirstTime = false;
		}
	}

	private void OnEnable()
	{ 
		ZoomAndMoveCamera.onZoomEnded += ZoomEnded;
	}

	private void OnDisable()
	{ 
		ZoomAndMoveCamera.onZoomEnded -= ZoomEnded;
	}
}
