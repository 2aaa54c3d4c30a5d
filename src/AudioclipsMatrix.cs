/*
 * Holds audio clips in nested arrays: parts, each with sections, each with an array of layer
 * clips.
 */
using UnityEngine;

[System.Serializable]
public class AudioclipsMatrix : MonoBehaviour
{
    [System.Serializable]
    public struct section {
        public AudioClip[] layers;
    }
    
    [System.Serializable]
    public struct partes {
        public section[] sections;
    }
    public partes[] part; 
}
