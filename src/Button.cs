/*
 * Makes a button act as a socket for one box. A box found at start, or one entering the trigger,
 * is claimed by clearing its "Box" tag, and the box's parent is remembered as its carrier. Each
 * frame, once nothing carries it, the claimed box is snapped onto the button's x and y. When the
 * box sits exactly there, a box in state 1 fires onActivate; any other box is set to state 6,
 * loses its outline and animates, and a remaining carrier is made to drop it. After activation
 * Update does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class Button : MonoBehaviour {
    bool isActive;
    AudioSource audioSource;
    [SerializeField] UnityEvent onActivate;
    GameObject otto;
    Box box;
    bool startActivated;

    void Start() {
        if (onActivate == null) {
            onActivate = new UnityEvent();
        }
        audioSource = GetComponent<AudioSource>();
        audioSource.Stop();
        // A box already within 0.25 units at start counts as placed from the beginning, so its
        // placement plays no sound.
        Collider2D[] cols = Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 0.25f);
        for (int i = 0; i < cols.Length; i++) {
            if (cols[i].gameObject.tag == "Box") {
                // Only the first box found is claimed; any others keep their tag.
                if ((isActive == false) && (box == null)) {
                    startActivated = true;
                    box = cols[i].gameObject.GetComponent<Box>();
                    cols[i].gameObject.tag = "Untagged";
                }
            }
        }
    }

    void Update() {
        if ((box != null) && (isActive == false)) {
            // A carrier that has let go of the box holds it no longer.
            if ((otto != null) && (box.transform.parent != otto.transform)) {
                otto = null;
            }
            if (otto == null) {
                // The comparison is exact, so any offset, however small, snaps the box back while
                // keeping its own z.
                if ((box.transform.position.x != transform.position.x) || (box.transform.position.y != transform.position.y)) {
                    box.transform.position = new Vector3(transform.position.x, transform.position.y, box.transform.position.z);
                    Debug.Log("todo mal");
                }
            }
            if ((box.transform.position.x == transform.position.x) && (box.transform.position.y == transform.position.y)) {
                // Until activation the placed-box branch repeats every frame, re-applying state 6
                // and the hidden outline; PlaySound's isPlaying guard keeps the sound from
                // restarting.
                if (box.status == 1) {
                    Activate();
                }
                if (box.status != 1) {
                    box.status = 6;
                    box.TurnOnOffOutline(false);
                    box.Animate();
                    // startActivated keeps a box present from the start silent; only Activate
                    // clears it.
                    if (!startActivated) {
                        PlaySound();
                    }
                }
                if (otto != null) {
                    otto.GetComponent<Otto>().Drop();
                    otto.GetComponent<Otto>().isGrabButtonPressed = false;
                    otto = null;
                }
            }
        }
    }

    /// <summary>
    /// Also callable from the Inspector context menu. Setting isActive stops Update from handling
    /// the box.
    /// </summary>
    [ContextMenu("Activar botón (para testear)")]
    void Activate() {
        onActivate.Invoke();
        isActive = true;
        startActivated = false;
    }

    void PlaySound() {
        if (!audioSource.isPlaying && audioSource.enabled) {
            audioSource.Play();
        }
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.gameObject.tag == "Box") {
            if ((isActive == false) && (box == null)) {
                box = col.gameObject.GetComponent<Box>();
                col.gameObject.tag = "Untagged";
                // The entering box's parent is taken as its carrier, so the box is expected to be
                // parented when it enters.
                otto = col.gameObject.transform.parent.gameObject;
            }
        }
    }
}
