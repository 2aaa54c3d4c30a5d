using UnityEngine;

/// <summary>
/// The mirror's reflection, enabled by CameraTest only while the mirror is in view.
/// </summary>
public class MirrorReflection : MonoBehaviour {
}
