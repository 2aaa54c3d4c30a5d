using UnityEngine;

/// <summary>
/// Reads the tutorial keys once the intro zoom has ended and reports when all of W, A, S, D, or
/// all four arrows, have been pressed.
/// </summary>
public class ButtonPress : MonoBehaviour {
    public delegate void ButtonPressEvent();
    public static event ButtonPressEvent onAllWASDPressed;
    public static event ButtonPressEvent onAllArrowsPressed;
    [HideInInspector] public bool isReadingInput;
    KeyCode[] wasd = { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D };
    KeyCode[] arrows = { KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.RightArrow };
    bool[] wasdPressed = new bool[4];
    bool[] arrowsPressed = new bool[4];

    void Update() {
        if (isReadingInput) {
            if (NotePressed(wasd, wasdPressed) && onAllWASDPressed != null) {
                onAllWASDPressed();
            }
            if (NotePressed(arrows, arrowsPressed) && onAllArrowsPressed != null) {
                onAllArrowsPressed();
            }
        }
    }

    // True only on the frame that the last key of the group is first pressed.
    bool NotePressed(KeyCode[] keys, bool[] pressed) {
        bool wasComplete = System.Array.TrueForAll(pressed, p => p);
        for (int i = 0; i < keys.Length; i++) {
            if (Input.GetKeyDown(keys[i])) {
                pressed[i] = true;
            }
        }
        return !wasComplete && System.Array.TrueForAll(pressed, p => p);
    }

    void ZoomEnded() {
        ZoomAndMoveCamera.onZoomEnded -= ZoomEnded;
        isReadingInput = true;
    }

    void OnEnable() {
        ZoomAndMoveCamera.onZoomEnded += ZoomEnded;
    }

    void OnDisable() {
        ZoomAndMoveCamera.onZoomEnded -= ZoomEnded;
    }
}
