/*
 * Plays layered, sectioned music from the AudioclipsMatrix on this object through two slots, so
 * one part's ending can overlap the next part's intro. Layer i of slot s plays on source i*2+s.
 * Each part has an intro (section 0), a loop (section 1) and an ending (section 2). Update watches
 * layer 0 of each slot and calls ChangeSection when it stops, which moves that slot to its next
 * section. A request for another part is queued and starts on the other slot when the current loop
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class Music : MonoBehaviour 
{
	#region Variables
	AudioSource[]			audioSource;
	[Tooltip("Por este mixer group van a salir todas las pistas.")]
	[SerializeField] AudioMixerGroup mixerGroup;
	AudioclipsMatrix 		audioClipsMatrix;

	/// <summary>
	/// Per slot: the loaded section (0 intro, 1 loop, 2 ending) and the loaded part index.
	/// </summary>
	int[] 		sectionLoaded = new int[2];
	int[] 		partLoaded = new int[2];
	int 		maxLayers;
	/// <summary>
	/// -1 when no slot holds clips, otherwise the slot whose layers are faded and whose loop is
	/// timed.
	/// </summary>
	int			activeSlot = -1;
	int 		partInQueue = -1;
	List<int> 	layersInQueue;
	int 		lastPartPlayed = -1;
	/// <summary>
	/// Per-slot end request, kept until that slot's loop is loaded, so an end asked for during the
	/// intro still stops the loop.
	/// </summary>
	bool[] 		shouldEnd = new bool[2];
	bool[]		canFadeIn;
	bool[]		canFadeOut;

	[Tooltip("Tiempo máximo en el que una parte puede quedar loopeada. Si supera este tiempo, la música se detiene. En caso de ser 0, la música no se detiene por sí sola."), SerializeField]
	float 		maxTimeLooping = 34.44f;
	float 		timePlayingTheSameLoop;
	[Tooltip("Velocidad a la que se realiza el fade in y el fade out."), SerializeField]
	float 		fadeSpeed = .5f;

	[Tooltip("Especificar la parte con la que tiene que empezar si es que la música suena desde el inicio"), SerializeField]
	int partOnStart;
	[Tooltip("Especificar los layers con los que tiene que empezar si es que la música suena desde el inicio. Poner números separados por comas, ejemplo: 0,1,2,3"), SerializeField]
	List<int> layersOnStart;
	[Tooltip("Si es true la música va a iniciar cuando comience el juego. Si es false, va a iniciar con algún evento determinado."), SerializeField]
	bool playOnStart = true;
	#endregion

	#region Unity Methods
	private void Awake () 
	{
		audioClipsMatrix = GetComponent<AudioclipsMatrix>();

		// maxLayers is the largest intro layer count over all parts, and every section of every
		// part is indexed up to it.
		for (int i = 0; i < audioClipsMatrix.part.Length; i++)
		{
			if (maxLayers < audioClipsMatrix.part[i].sections[0].layers.Length)
				maxLayers = audioClipsMatrix.part[i].sections[0].layers.Length;
		}

		// Two sources per layer, one per slot; e.g. 3 layers give slot 0 sources 0, 2, 4 and slot
		// 1 sources 1, 3, 5.
		for (int i = 0; i < maxLayers; i++)
		{
			gameObject.AddComponent(typeof(AudioSource));
			gameObject.AddComponent(typeof(AudioSource));
		}

		audioSource = GetComponents<AudioSource>();
		foreach (var item in audioSource)
		{
			item.outputAudioMixerGroup = mixerGroup;
		}

		canFadeIn = new bool[audioSource.Length];
		canFadeOut = new bool[audioSource.Length];

		if (playOnStart)
		{
			StartPart(partOnStart, layersOnStart);
		}
	}
	
	private void Start () 
	{
	}
	
	private void Update () 
	{
		// The timer runs only while the active slot is in its loop, and never when maxTimeLooping
		// is 0.
		if (maxTimeLooping != 0)
		{
			if (activeSlot != -1)
			{
				if(sectionLoaded[activeSlot] == 1)
					Timer();
			}
		}

		// ChangeSection's case 2 clears the clips, so a finished ending does not trigger it again.
		if (!audioSource[0].isPlaying && audioSource[0].clip != null)
			StartCoroutine(ChangeSection(0));
		
		if (!audioSource[1].isPlaying && audioSource[1].clip != null)
			StartCoroutine(ChangeSection(1));

		// Unlooping layer 0 is enough, since its end triggers ChangeSection, which replaces every
		// layer's clip.
		if (partInQueue != -1 && activeSlot != -1)
		{
			if (audioSource[activeSlot].loop == true)
				audioSource[activeSlot].loop = false;
		}

		if (partInQueue != -1 && activeSlot == -1)
		{
			StartPart(partInQueue, layersInQueue);
			partInQueue = -1;
			layersInQueue.Clear();
		}

		// ChangeSection's case 0 turns looping on when the intro ends; this clears it again on
		// every layer of a slot asked to end.
		if (shouldEnd[0] && audioSource[0].loop == true)
		{
			for (int i = 0; i < maxLayers; i++)
			{
				audioSource[i * 2].loop = false;
			}
			shouldEnd[0] = false;
		}
		if (shouldEnd[1] && audioSource[1].loop == true)
		{
			for (int i = 0; i < maxLayers; i++)
			{
				audioSource[i * 2 + 1].loop = false;
			}
			shouldEnd[1] = false;
		}

		// Both slots are empty after their endings, so the next StartPart plays at once.
		if (audioSource[0].clip == null && audioSource[1].clip == null)
		{
			activeSlot = -1;
		}
	}
	#endregion

	#region Own Methods
	void StartPart(int part, List<int> layers)
	{
		// While music plays, a part that is neither loaded nor queued is queued and the current
		// loop finishes; other requests are ignored.
		if (activeSlot != -1)
		{
			if (partLoaded[activeSlot] != part && partInQueue != part)
			{
				audioSource[activeSlot].loop = false;
				partInQueue = part;
				layersInQueue = layers;
			}
		}
		else
		{
			// An idle start always uses slot 0; unlisted layers play at volume 0 so they stay in
			// sync for later fades.
			for (int i = 0; i < maxLayers; i++)
			{
				audioSource[i * 2].clip = audioClipsMatrix.part[part].sections[0].layers[i];
				audioSource[i * 2].loop = false;

				if (layers.Contains(i))
					audioSource[i * 2].volume = 1; //Unmute
				else
					audioSource[i * 2].volume = 0; //Mute

				audioSource[i * 2].Play();

				activeSlot = 0;
			}
			sectionLoaded[0] = 0;
			partLoaded[0] = part;
		}
	}

	/// <summary>
	/// Drops any queued part and lets the active slot run out its current section and then its
	/// ending.
	/// </summary>
	[ContextMenu("End Part")]
	public void Event_EndPart()
	{
		partInQueue = -1;
		if (layersInQueue != null)
			layersInQueue.Clear();

		if (activeSlot != -1)
		{
			for (int i = 0; i < maxLayers; i++)
			{
				audioSource[i * 2 + activeSlot].loop = false;
				shouldEnd[activeSlot] = true;
			}
			shouldEnd[activeSlot] = true;
		}
	}

	/// <summary>
	/// Fades in each listed layer on the active slot, or starts the part if none is active;
	/// resetting the timer restarts the loop countdown.
	/// </summary>
	void UnmuteLayer(int part, List<int> layers)
	{
		for (int i = 0; i < layers.Count; i++)
		{
			int myLayer = layers[i];

			if (activeSlot == 0)
			{
				StartCoroutine(FadeIn((myLayer * 2)));
			}
			else if (activeSlot == 1)
			{
				StartCoroutine(FadeIn((myLayer * 2) + 1));
			}
			else
			{
				StartPart(part, layers);
			}
		}
		timePlayingTheSameLoop = 0;
	}

	void MuteLayer(int part, List<int> layers)
	{
		for (int i = 0; i < layers.Count; i++)
		{
			int myLayer = layers[i];
			if (activeSlot == 0)
			{
				StartCoroutine(FadeOut(myLayer * 2));
			}
			else if (activeSlot == 1)
			{
				StartCoroutine(FadeOut((myLayer * 2) + 1));
			}
			else
			{
				StartPart(part, layers);
			}
		}
		timePlayingTheSameLoop = 0;
	}

	/// <summary>
	/// E.g. with maxTimeLooping 34.44, a loop running 34.44 seconds with no section or layer change
	/// ends the part.
	/// </summary>
	void Timer()
	{
		timePlayingTheSameLoop += Time.deltaTime;
		if (timePlayingTheSameLoop >= maxTimeLooping)
		{
			timePlayingTheSameLoop = 0;
			lastPartPlayed = partLoaded[activeSlot];
			Event_EndPart();
		}
	}

	/// <summary>
	/// Starting a fade clears the opposite flag, so the last fade requested on a source wins; at
	/// fadeSpeed 0.5, 0 to 1 takes about 2 seconds.
	/// </summary>
	IEnumerator FadeIn(int asIndex)
	{
		canFadeIn[asIndex] = true;
		canFadeOut[asIndex] = false;
		if (asIndex < audioSource.Length)
		{
			while (audioSource[asIndex].volume < 1 && canFadeIn[asIndex])
			{
				audioSource[asIndex].volume += fadeSpeed * Time.deltaTime;
				yield return null;
			}
		}
	}
	IEnumerator FadeOut(int asIndex)
	{
		canFadeOut[asIndex] = true;
		canFadeIn[asIndex] = false;
		if (asIndex < audioSource.Length)
		{
			while (audioSource[asIndex].volume > 0 && canFadeOut[asIndex])
			{
				audioSource[asIndex].volume -= fadeSpeed * Time.deltaTime;
				yield return null;
			}
		}
	}

	/// <summary>
	/// All the work runs before the single yield, so the change happens in the frame Update notices
	/// the stop.
	/// </summary>
	IEnumerator ChangeSection(int asIndex)
	{
		switch (sectionLoaded[asIndex])
		{
			// Intro finished: every layer loops section 1 and keeps its volume.
			case 0:
				for (int i = 0; i < maxLayers; i++)
				{
					audioSource[i * 2 + asIndex].clip = audioClipsMatrix.part[partLoaded[asIndex]].sections[1].layers[i];
					audioSource[i * 2 + asIndex].loop = true;
					audioSource[i * 2 + asIndex].Play();
				}

				sectionLoaded[asIndex] = 1;
				timePlayingTheSameLoop = 0;
			break;

			// Loop finished: the ending plays once, and a queued part's intro starts on the other
			// slot alongside it.
			case 1:
				for (int i = 0; i < maxLayers; i++)
				{
					audioSource[i * 2 + asIndex].clip = audioClipsMatrix.part[partLoaded[asIndex]].sections[2].layers[i];
					audioSource[i * 2 + asIndex].loop = false;
					audioSource[i * 2 + asIndex].Play();
				}

				if (partInQueue != -1)
				{
					if (activeSlot == 0)
					{
						for (int i = 0; i < maxLayers; i++)
						{
							audioSource[i * 2 + 1].clip = audioClipsMatrix.part[partInQueue].sections[0].layers[i];
							audioSource[i * 2 + 1].loop = false;

							if (layersInQueue.Contains(i))
								audioSource[i * 2 + 1].volume = 1; //Unmute
							else
								audioSource[i * 2 + 1].volume = 0; //Mute

							audioSource[i * 2 + 1].Play();
						}

						activeSlot = 1;
						sectionLoaded[1] = 0;
						partLoaded[1] = partInQueue;
					}
					else
					{
						for (int i = 0; i < maxLayers; i++)
						{
							audioSource[i * 2].clip = audioClipsMatrix.part[partInQueue].sections[0].layers[i];
							audioSource[i * 2].loop = false;
							
							if (layersInQueue.Contains(i))
								audioSource[i * 2].volume = 1; //Unmute
							else
								audioSource[i * 2].volume = 0; //Mute

							audioSource[i * 2].Play();
						}

						activeSlot = 0;
						sectionLoaded[0] = 0;
						partLoaded[0] = partInQueue;
					}
					partInQueue = -1;
					layersInQueue.Clear();
				}
				sectionLoaded[asIndex] = 2;
			break;

			// Ending finished: clearing the clips stops Update from calling here again and frees
			// the slot.
			case 2:
				for (int i = 0; i < maxLayers; i++)
				{
					audioSource[i * 2 + asIndex].clip = null;
					audioSource[i * 2 + asIndex].loop = false;
					audioSource[i * 2 + asIndex].Play();
				}

				sectionLoaded[asIndex] = 0;
				shouldEnd[asIndex] = false;
			break;
		}
		yield return null;
	}

	public void Event_StartPart(ParametersForReactiveMusic values)
	{
		// The copy keeps the component's list intact when layersInQueue is cleared later.
		List<int> layers = new List<int>(values.layers);
		StartPart(values.part, layers);
	}

	public void Event_UnmuteLayer(ParametersForReactiveMusic values)
	{
		List<int> layers = new List<int>(values.layers);
		UnmuteLayer(values.part, layers);
	}

	public void Event_MuteLayer(ParametersForReactiveMusic values)
	{
		List<int> layers = new List<int>(values.layers);
		MuteLayer(values.part, layers);
	}
	#endregion
}
