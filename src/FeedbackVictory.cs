/*
 * Plays this object's AudioSource the first time Event_PlaySound is called; hasPlayed is never
 * reset, so later calls do nothing.
 */
using UnityEngine;

public class FeedbackVictory : MonoBehaviour 
{
	AudioSource audioSource;
	bool hasPlayed = false;
	[SerializeField] private AudioClip[] feedbackClip;
	
	private void Start () 
	{
		audioSource = GetComponent<AudioSource>();
	}

	public void Event_PlaySound()
	{
		if (!hasPlayed)
		{
			hasPlayed = true;
			audioSource.Play();
		}
	}
}
