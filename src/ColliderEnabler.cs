/*
 * Exposes methods that switch the object's 2D collider on or off once Start has cached it.
 */
using UnityEngine;

public class ColliderEnabler : MonoBehaviour {
    Collider2D col;

    void Start() {
        col = GetComponent<Collider2D>();
    }

    public void EnableCollider() {
        col.enabled = true;
    }

    public void DisableCollider() {
        col.enabled = false;
    }
}
