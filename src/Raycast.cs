using UnityEngine;

/// <summary>
/// The mirror's switch: the camera sets isActive while the mirror is in view.
/// </summary>
public class Raycast : MonoBehaviour {
    public bool isActive;
}
