/*
 * Turns this component off while its renderer is unseen and back on when it is seen.
 */
using UnityEngine;

public class HideWhenAway : MonoBehaviour
{
    void OnBecameInvisible()
    {
        this.enabled = false;
    }

    void OnBecameVisible()
    {
        this.enabled = true;
    }
}
