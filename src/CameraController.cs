/*
 * Keeps a smoothed frame time and draws it in the top-left corner as milliseconds and frames per
 * second. Its trigger also sets the Raycast isActive flag on colliders tagged TopBottom, Left or
 * Right when they enter and clears it when they leave.
 */
using UnityEngine;


public class CameraController : MonoBehaviour {
    BoxCollider2D colSize;
    float deltaTime = 0.0f;

    void Start() {
        colSize = GetComponent<BoxCollider2D>();
    }

    void Update() {
        // Moving average: each frame moves the estimate 10% toward the latest unscaled frame time,
        // e.g. from 0.02 with a 0.01 frame it becomes 0.019.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.tag == "TopBottom" || col.tag == "Left" || col.tag == "Right") {
            //ActivateMirror
            if (!col.transform.GetComponent<Raycast>().isActive) {
                col.transform.GetComponent<Raycast>().isActive = true;
            }
        }
    }

    void OnTriggerExit2D(Collider2D col) {
        if (col.tag == "TopBottom" || col.tag == "Left" || col.tag == "Right") {
            //Desactiva el espejo
            if (col.transform.GetComponent<Raycast>().isActive) {
                col.transform.GetComponent<Raycast>().isActive = false;
            }
        }
    }

    void OnGUI() {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();
        // Label height and font size are 2% of the screen height by integer division: at 1080
        // pixels, 1080*2/100 = 21.
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
