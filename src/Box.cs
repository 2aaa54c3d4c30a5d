/*
 * Tracks a box's state as an integer that drives its Animator and picks the sound it plays. Update
 * resets the state to 0 whenever the box has no parent and still carries the "Box" tag; Button
 * clears that tag once it claims a box. Animate pushes the state to the Animator. On its first
 * call only, it also sets the mirror box to state 6 and animates it, so the change passes along a
 * chain of mirror boxes.
 */
using UnityEngine;

public class Box : MonoBehaviour {
    public int status;
    Animator anim;
    AudioSource audioSource;
    [SerializeField] AudioClip grabbedSound;
    [SerializeField] AudioClip dropedSound;
    [SerializeField] AudioClip[] movingSound;
    [SerializeField] AudioClip[] shakingSound;
    bool enterInChild;
    [SerializeField] Box mirrorBox;
    SpriteRenderer spriteRenderer;
    [SerializeField] SpriteRenderer outline;
    [SerializeField] SpriteRenderer mirrorOutline;

    void Start() {
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (mirrorOutline != null) {
            mirrorOutline.gameObject.layer = mirrorBox.gameObject.layer;
        }
    }

    void Update() {
        if (transform.parent == null && tag == "Box") {
            status = 0;
        }
    }

    public void Animate() {
        anim.SetInteger("status", status);
        if (mirrorBox != null) {
            // enterInChild is never cleared, so the mirror is driven once and later calls update
            // only this box.
            if (enterInChild == false) {
                enterInChild = true;
                mirrorBox.status = 6;
                mirrorBox.Animate();
            }
        }
    }

    public void PlaySound() {
        if (!audioSource.isPlaying && audioSource.enabled) {
            switch (status) {
                case 2:
                    audioSource.clip = grabbedSound;
                    break;
                case 3:
                    // Integer Random.Range excludes its upper bound, so only indices 0 and 1 of
                    // movingSound are used; the same holds for shakingSound.
                    audioSource.clip = movingSound[Random.Range(0, 2)];
                    break;
                case 4:
                    audioSource.clip = dropedSound;
                    break;
                case 5:
                    audioSource.clip = shakingSound[Random.Range(0, 2)];
                    break;
                default:
                    audioSource.clip = null;
                    break;
            }
            // The default case clears the clip before Play, so states without a sound play
            // nothing.
            audioSource.Play();
        }
    }
    /// <summary>
    /// Sets state 1, the state Button checks for before it invokes its onActivate event.
    /// </summary>
    void KillMePleaseBox() {
        status = 1;
    }

    public void TurnOnOffOutline(bool turnItOn) {
        // The box's own outline changes only while its sprite is shown; the mirror outline changes
        // either way.
        if (spriteRenderer.enabled) {
            outline.enabled = turnItOn;
        }
        if (mirrorOutline) {
            mirrorOutline.enabled = turnItOn;
        }
    }
}
