/*
 * Opens and closes a door by toggling isOpen, which drives the Animator's isOpen flag, the sound
 * and the collider. Start matches the sprite and collider to the serialized state.
 * Event_OpenToggle flips the state and, on its first call only, passes it to the first child's
 * Door animator. It plays the matching clip when an AudioSource exists. Closing blocks passage at
 * once, while opening frees it after delayToOpen seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Door : MonoBehaviour {
    Collider2D col;
    AudioSource audioSource;
    Animator anim;
    SpriteRenderer sr;
    [SerializeField] public bool isOpen;
    [SerializeField] AudioClip openingSound;
    [SerializeField] AudioClip closingSound;
    [SerializeField] private float delayToOpen = 2.02f;
    [SerializeField] Sprite openedSprite;
    [SerializeField] Sprite closedSprite;
    bool enterInChild;

    void Start() {
        sr = GetComponent<SpriteRenderer>();
        if (isOpen) {
            sr.sprite = openedSprite;
        }
        else {
            sr.sprite = closedSprite;
        }

        if (GetComponent<AudioSource>() != null) {
            audioSource = GetComponent<AudioSource>();
            audioSource.Stop();
        }
        anim = GetComponent<Animator>();
        col = GetComponent<Collider2D>();
        anim.SetBool("isOpen", isOpen);
        if (isOpen) {
            col.enabled = false;
        }
    }

    public void Event_OpenToggle() {
        // The animator may start disabled; the first toggle switches it on.
        if (!anim.enabled) {
            anim.enabled = true;
        }
        isOpen = !isOpen;
        anim.SetBool("isOpen", isOpen);
        if (transform.childCount > 0) {
            // The child is updated only on the first toggle, so later toggles leave it in that
            // first state.
            if (!enterInChild) {
                enterInChild = true;
                // The child's animator is fetched and enabled here rather than left to the child's
                // own Start.
                transform.GetChild(0).GetComponent<Door>().anim = transform.GetChild(0).GetComponent<Door>().GetComponent<Animator>(); 
                transform.GetChild(0).GetComponent<Door>().anim.enabled = true;
                transform.GetChild(0).GetComponent<Door>().anim.SetBool("isOpen", isOpen);
            }
        }

        if (audioSource) {
            PlaySound();
        }
        if (isOpen) {
            StartCoroutine("WaitAndDisableCollider");
        }
        else {
            // Closing makes the collider solid at once.
            col.enabled = true;
        }
    }

    IEnumerator WaitAndDisableCollider() {
        yield return new WaitForSeconds(delayToOpen);
        // A door closed meanwhile stays solid.
        if (isOpen) {
            col.enabled = false;
        }
    }

    void PlaySound() {
        if (isOpen) {
            audioSource.clip = openingSound;
        }
        else {
            audioSource.clip = closingSound;
        }
        // The clip is chosen first, but Play is skipped while a sound is still playing.
        if (!audioSource.isPlaying && audioSource.enabled) {
            audioSource.Play();
        }
    }
}
