using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fires all outputs after every expected input has arrived, or at once when something other than
/// ground or camera touches it.
/// </summary>
public class CableJoint : MonoBehaviour
{
    [Header("Cantidad de cables que entran:")]
    public bool[] input; // Cantidad de cablesque entran // no es private para poder deshabilitar algun cable sin usar el evento.
    int index;

    [Header("Activa a:")]
    // Un action o un led o un cable que le transmita la energia a otro.
    [SerializeField] UnityEvent[] output;

    void Start() {
        for (int i = 0; i < output.Length; i++) {
            if (output[i] == null) {
                output[i] = new UnityEvent();
            }
        }
    }

    public void Event_ActivateOneInput() {
        // Inputs are filled in arrival order, not by which cable fired; each call after the last
        // input fires the outputs again.
        input[index] = true;
        if (index < input.Length - 1) {
            index += 1;
        }
        else {
            ActivateAllOutput();
        }
    }

    void ActivateAllOutput() {
        for (int i = 0; i < output.Length; i++) {
            if (output[i] != null) {
                output[i].Invoke();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col) {
        if ((col.gameObject.tag != "Ground") && (col.gameObject.tag != "MainCamera")) {
            // Only objects tagged Ground or MainCamera are ignored, so any other collider bypasses
            // the input count.
            ActivateAllOutput();
        }
    }
}
