/*
 * Switches on two arrays of objects on a repeating countdown. Each tick activates the next object
 * of group one, then pairs from group two, and the component removes itself once group two's index
 * passes its length.
 */
using UnityEngine;

public class Secuencer : MonoBehaviour
{
    [SerializeField] private float timer;
    [SerializeField] private float frecuency;
    /// <summary>
    /// This index is shared by both groups.
    /// </summary>
    int index;
    bool groupOneReady;

    [SerializeField] private GameObject[] lucecitasGroupOne;
    [SerializeField] private GameObject[] lucecitasGroupTwo;

    private void Update() {
        timer -= Time.deltaTime;
        if (timer <= 0 && !groupOneReady) {
            TurnOnLights();
        }
        if (timer <= 0 && groupOneReady) {
            TurnOnParallelLights();
        }
        if (groupOneReady && index >= lucecitasGroupTwo.Length) {
            Destroy(this);
        }
    }

    private void TurnOnLights() {
        lucecitasGroupOne[index].SetActive(true);
        index++;
        timer = frecuency;
        if (index >= lucecitasGroupOne.Length) {
            // The index is reset so that group two starts from its first element.
            index = 0;
            groupOneReady = true;
        }
    }
    private void TurnOnParallelLights() {
        lucecitasGroupTwo[index].SetActive(true);
        lucecitasGroupTwo[index+1].SetActive(true);
        index += 2;
        timer = frecuency;
    }
}
