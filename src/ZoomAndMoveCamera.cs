using System.Collections;
using UnityEngine;
using Cinemachine;

/// <summary>
/// Level intro: moves and zooms the virtual camera onto Otto, then has it follow him and raises
/// onZoomEnded once.
/// </summary>
public class ZoomAndMoveCamera : MonoBehaviour {
    [SerializeField] GameObject cam;
    [SerializeField] GameObject otto;
    [SerializeField] float orthographicSize = 5;
    [SerializeField] float moveSpeed = 0.1f;
    [SerializeField] float zoomSpeed = 0.05f;
    CinemachineVirtualCamera cinemachine;

    public delegate void ZoomEvent();
    public static event ZoomEvent onZoomEnded;

    void Start() {
        cinemachine = cam.GetComponent<CinemachineVirtualCamera>();
        StartCoroutine(ZoomAndMove());
    }

    IEnumerator ZoomAndMove() {
        Vector3 target = new Vector3(otto.transform.position.x, otto.transform.position.y, cinemachine.transform.position.z);
        // As in OttoZoneTriggerer, both speeds are distances per frame. Each step waits a frame
        // first, so every Start (OttoZoneTriggerer's keeps the lens size) sees the scene's lens.
        while (cinemachine.transform.position != target || cinemachine.m_Lens.OrthographicSize != orthographicSize) {
            yield return null;
            cinemachine.transform.position = Vector3.MoveTowards(cinemachine.transform.position, target, moveSpeed);
            cinemachine.m_Lens.OrthographicSize = Mathf.MoveTowards(cinemachine.m_Lens.OrthographicSize, orthographicSize, zoomSpeed);
        }
        cinemachine.m_Follow = otto.transform;
        if (onZoomEnded != null) {
            onZoomEnded();
        }
    }
}
