/*
 * Chooses Otto's footstep or drift sound from its status whenever the AudioSource is idle.
 * Footstep statuses 1 and 4 play only while canStepSound is set. Any sound that plays clears that
 * flag, so each further step needs the flag set again.
 */
using UnityEngine;

public class OttoSound: MonoBehaviour {
    AudioSource audioSource;
    [SerializeField] AudioClip[] walking;
    [SerializeField] AudioClip drifting;
    [HideInInspector] public bool canStepSound;
    Otto otto;

    void Start() {
        audioSource = GetComponent<AudioSource>();
        audioSource.Stop();
        otto = GetComponent<Otto>();
        canStepSound = true;
    }

    void Update() {
        if (!audioSource.isPlaying && audioSource.enabled) {
            switch (otto.status) {
                case 1:
                    // Integer Random.Range excludes 5, so indices 0 to 4 are used and walking
                    // needs at least five clips.
                    audioSource.clip = walking[Random.Range(0, 5)];
                    break;
                case 2:
                    audioSource.clip = drifting;
                    break;
                case 4:
                    audioSource.clip = walking[Random.Range(0, 5)];
                    break;
                default:
                    audioSource.clip = null;
                    break;
            }
            if (audioSource.clip != null) {
                // Drift (status 2) ignores the flag but still clears it when it plays.
                if (((otto.status == 1) || (otto.status == 4)) && (!canStepSound)) {
                    return;
                }
                audioSource.Play();
                canStepSound = false;
                if (otto.status == 3) {
                    otto.status = 4;
                    return;
                }
                if (otto.status == 5) {
                    otto.status = 0;
                    return;
                }
            }
        }
    }
}
