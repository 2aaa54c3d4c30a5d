using UnityEngine;

/// <summary>
/// One camera zone's settings, read by OttoZoneTriggerer when Otto enters or leaves it.
/// </summary>
public class TriggerZone : MonoBehaviour {
    public bool staticPosition;
    public Transform position;
    public float transitionSpeed;
    // 0.5 is the centred screen position.
    public float offsetX = 0.5f;
    public float offsetY = 0.5f;
    public float offsetSpeed;
    public bool changeZoom;
    public float orthographicSize;
    public float zoomSpeed;
    public bool hasConfiner;
    public Collider2D collider;
}
