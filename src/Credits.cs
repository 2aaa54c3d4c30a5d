/*
 * Plays the credits roll through the Animator and returns to scene 0 on Cancel or when
 * OnCreditsEnd is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Credits : MonoBehaviour {
    [SerializeField] private float rollSpeed = 1;
    private Animator animator;
    private float verticalAxis;
    private float verticalAxisGamepad;

    void Start() {
        animator = GetComponent<Animator>();
        animator.speed = rollSpeed;
    }

    void Update() {
        if (Input.GetButtonDown("Cancel")) {
            SceneManager.LoadScene(0);
        }
        verticalAxis = Input.GetAxis ("Vertical");
        verticalAxisGamepad = Input.GetAxis ("Vertical_mov");
        // Pushing down on either axis speeds the roll, and the keyboard axis wins: an axis of -1
        // with rollSpeed 1 gives speed 2.
        if (verticalAxis < 0) {
            animator.speed = rollSpeed - verticalAxis;
        }
        else if (verticalAxisGamepad < 0) {
            animator.speed = rollSpeed - verticalAxisGamepad;
        }
        else {
            animator.speed = rollSpeed;
        }
    }

    public void OnCreditsEnd() {
        SceneManager.LoadScene(0);
    }
}
