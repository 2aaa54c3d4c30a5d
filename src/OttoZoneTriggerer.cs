/*
 * Moves and zooms a Cinemachine virtual camera as this object enters and leaves trigger zones. On
 * entering a zone tagged TriggerZone, the zone's TriggerZone settings either pin the camera to a
 * fixed position or shift the screen framing; they can also change the zoom and swap the confiner
 * shape. On leaving, the camera glides back and follows this object again, the zoom returns to the
 * size read at Start, the framing returns to the centre (0.5, 0.5) and any confiner is removed.
 * Each kind of change runs as its own coroutine and is restarted through Restart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

public class OttoZoneTriggerer : MonoBehaviour {
    [SerializeField] GameObject cam;
    CinemachineVirtualCamera cinemachine;
    CinemachineConfiner cinemachineConfiner;
    Vector3 vectorZero = Vector3.zero;
    float defaultOrthoSize;
    Coroutine targetTransition, zoomTransition, offsetTransition;

    void Start() {
        cinemachine = cam.GetComponent<CinemachineVirtualCamera>();
        cinemachineConfiner = cam.GetComponent<CinemachineConfiner>();
        defaultOrthoSize = cinemachine.m_Lens.OrthographicSize;
    }

    void Update() {
    }

    void OnTriggerEnter2D(Collider2D col) {
        if (col.tag == "TriggerZone") {
            if (col.GetComponent<TriggerZone>().staticPosition == true) {
                Restart(ref targetTransition, ChangeTarget(null, col.GetComponent<TriggerZone>().position, col.GetComponent<TriggerZone>().transitionSpeed));
            }
            else {
                // Framing is animated only when the zone's offset differs from the centre on
                // either axis.
                if ((col.GetComponent<TriggerZone>().offsetX != 0.5f) || (col.GetComponent<TriggerZone>().offsetY != 0.5f)) {
                    Restart(ref offsetTransition, ChangeOffSet(col.GetComponent<TriggerZone>().offsetX, col.GetComponent<TriggerZone>().offsetY, col.GetComponent<TriggerZone>().offsetSpeed));
                }
            }
            if (col.GetComponent<TriggerZone>().changeZoom) {
                Restart(ref zoomTransition, ChangeZoom(col.GetComponent<TriggerZone>().orthographicSize, col.GetComponent<TriggerZone>().zoomSpeed));
            }
            if (col.GetComponent<TriggerZone>().hasConfiner) {
                cinemachineConfiner.m_BoundingShape2D = col.GetComponent<TriggerZone>().collider;
            }
        }
    }

    void OnTriggerExit2D(Collider2D col) {
        if(col.tag == "TriggerZone") {
            // The speeds are read from the zone being left, so that zone's own transition speeds
            // apply on the way back.
            Restart(ref targetTransition, ChangeTarget(gameObject, this.transform, col.GetComponent<TriggerZone>().transitionSpeed));
            Restart(ref zoomTransition, ChangeZoom(defaultOrthoSize, col.GetComponent<TriggerZone>().zoomSpeed));
            Restart(ref offsetTransition, ChangeOffSet(0.5f, 0.5f, col.GetComponent<TriggerZone>().offsetSpeed));
            if (cinemachineConfiner.m_BoundingShape2D != null) {
                cinemachineConfiner.m_BoundingShape2D = null;
            }
        }
    }

    // A new transition stops only the one of its own kind still running, so an enter and an exit
    // close together don't fight over the same value.
    void Restart(ref Coroutine running, IEnumerator transition) {
        if (running != null) {
            StopCoroutine(running);
        }
        running = StartCoroutine(transition);
    }

    IEnumerator ChangeTarget(GameObject target, Transform pos, float speedTransition) {
        // A null target frees the camera from following before it moves, so it stays at pos; a
        // target is followed again only once the camera reaches pos.
        if (target == null) {
            cinemachine.m_Follow = null;
        }
        while (cinemachine.gameObject.transform.position != new Vector3(pos.position.x, pos.position.y, cinemachine.gameObject.transform.position.z)) {
            // speedTransition is a distance per frame, not per second, so 10 units at 0.5 take 20
            // frames whatever the frame rate.
            cinemachine.gameObject.transform.position = Vector3.MoveTowards(cinemachine.gameObject.transform.position, new Vector3(pos.position.x, pos.position.y, cinemachine.gameObject.transform.position.z), speedTransition);
            yield return null;
        }
        if (target != null)
        {
            cinemachine.m_Follow = target.transform;
        }
    }

    IEnumerator ChangeZoom(float size, float zoomSpeed) {
		while (cinemachine.m_Lens.OrthographicSize != size) {
			// MoveTowards lands exactly on size, so the exact comparison ends the loop; zoomSpeed
			// is also a step per frame.
			cinemachine.m_Lens.OrthographicSize = Mathf.MoveTowards(cinemachine.m_Lens.OrthographicSize, size, zoomSpeed);
			yield return null;
		}
	}

    IEnumerator ChangeOffSet(float offSetX, float offSetY, float offsetSpeed) {
        while((cinemachine.GetCinemachineComponent<CinemachineFramingTransposer>().m_ScreenX != offSetX) || (cinemachine.GetCinemachineComponent<CinemachineFramingTransposer>().m_ScreenY != offSetY)) {
            // X moves by offsetSpeed/850 and Y by offsetSpeed/1000 per frame: with offsetSpeed 1,
            // moving X from 0.5 to 0.3 takes 170 frames.
            cinemachine.GetCinemachineComponent<CinemachineFramingTransposer>().m_ScreenX = Mathf.MoveTowards(cinemachine.GetCinemachineComponent<CinemachineFramingTransposer>().m_ScreenX, offSetX, offsetSpeed / 850);
            cinemachine.GetCinemachineComponent<CinemachineFramingTransposer>().m_ScreenY = Mathf.MoveTowards(cinemachine.GetCinemachineComponent<CinemachineFramingTransposer>().m_ScreenY, offSetY, offsetSpeed / 1000);
            yield return null;
        }
    }
}
