/*
 * Resizes its box trigger each frame to match the virtual camera's orthographic size. For
 * colliders tagged TopBottom, Left or Right, it switches both the MirrorReflection component and
 * the Raycast isActive flag on as they enter and off as they leave.
 */
using UnityEngine;
using Cinemachine;

public class CameraTest : MonoBehaviour {

    [SerializeField] CinemachineVirtualCamera cam;
    BoxCollider2D colSize;

    void Start() {
        colSize = GetComponent<BoxCollider2D>();
    }

    void Update() {
        // Width is 3.7 and height 2.2 times the orthographic size; a size of 5 gives an 18.5 by 11
        // box.
        colSize.size = new Vector2(cam.m_Lens.OrthographicSize * 3.7f, cam.m_Lens.OrthographicSize * 2.2f);
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.tag == "TopBottom" || col.tag == "Left" || col.tag == "Right") {
            //ActivateMirror
            if (!col.transform.GetComponent<Raycast>().isActive) {
                col.GetComponent<MirrorReflection>().enabled = true;
                col.transform.GetComponent<Raycast>().isActive = true;
            }
        }
    }

    void OnTriggerExit2D(Collider2D col) {
        if (col.tag == "TopBottom" || col.tag == "Left" || col.tag == "Right") {
            //Desactiva el espejo
            if (col.transform.GetComponent<Raycast>().isActive) {
                col.GetComponent<MirrorReflection>().enabled = false;
                col.transform.GetComponent<Raycast>().isActive = false;
            }
        }
    }
}
