/*
 * Plays the "DoorGround" state on the assigned groundDoor Animator when called.
 */
using UnityEngine;

public class PlaySecondaryAnimation : MonoBehaviour {
    public Animator groundDoor;
    public void playAnimation(){
        groundDoor.Play("DoorGround");
    }
}
