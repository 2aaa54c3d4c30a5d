/*
 * Turns music objects on or off based on MenuController.checkpoint. Checkpoint 0 turns every entry
 * off; 1 to 3 turn on entry checkpoint - 1; 7, 8 and 11 turn on entries 3, 4 and 5. Any other
 * value changes nothing.
 */
using UnityEngine;

public class SavedMusicManager : MonoBehaviour
{
    [SerializeField] GameObject[] musicPartsAndLayers;

    private void Start()
    {
        if (MenuController.checkpoint == 0)
        {
            for (int i = 0; i < musicPartsAndLayers.Length; i++)
            {
                musicPartsAndLayers[i].SetActive(false);
            }
        }
        else if (MenuController.checkpoint > 0 && MenuController.checkpoint < 4)
        {
            // Checkpoint 2 turns on entry 1.
            musicPartsAndLayers[MenuController.checkpoint - 1].SetActive(true);
        }
        else
        {
            if (MenuController.checkpoint > 6)
            {
                if (MenuController.checkpoint == 7)
                {
                    musicPartsAndLayers[3].SetActive(true);
                }
                else if (MenuController.checkpoint == 8)
                {
                    musicPartsAndLayers[4].SetActive(true);
                }
                else if (MenuController.checkpoint == 11)
                {
                    musicPartsAndLayers[5].SetActive(true);
                }
            }
        }
    }
}
