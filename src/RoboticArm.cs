/*
 * Holds a serialized PathFollower reference and caches the Animator found on the same object when
 * Start runs.
 */
using UnityEngine;

public class RoboticArm : MonoBehaviour {
    [SerializeField] PathFollower pathF;
    int status;
    Animator anim;

    void Start() {
        anim = GetComponent<Animator>();
    }

    void Update() {
    }
    
    public void Event_StartMoving() {
    }

    void GrabBox() {
    }

    void Move() {
    }

    void Stop() {
    }

    void ReactivateTheBox() {
    }

    void DropBox() {
    }

    void Destroy() {
    }
}
