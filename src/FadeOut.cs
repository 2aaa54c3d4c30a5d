/*
 * Drives a full-screen sprite fade. On Start the sprite fades from the serialized color toward
 * transparent. Fade() plays this object's AudioSource, stops the fade-in, fades back to opaque
 * while lowering ottoSounds' volume, shows the title sprite, may reset game settings and then
 * loads scene 2. Both fades share the color field and change alpha by X each frame, so X sets the
 * speed; Start must run before Fade because it assigns audioSource.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeOut : MonoBehaviour
{
    SpriteRenderer mySprite;

    [SerializeField] private float X;
    [SerializeField] private Color color;
    [SerializeField] private SpriteRenderer gameNameSprite;

    [SerializeField] private AudioSource ottoSounds;

    private AudioSource audioSource;

    public void Fade() {
        print("Im here");
        PlayEndingSound();
        // Stopping the fade-in first keeps two loops from changing color.a in opposite directions.
        StopAllCoroutines();
        StartCoroutine(FuckingGameIsOverAndTheWorldIsParallelNow());
    }

    void Start()
    {
        mySprite = GetComponent<SpriteRenderer>();
        mySprite.enabled = true;
        mySprite.color = color;
        StartCoroutine(FuckingGameIsStartingAndTheWorldIsUnParallelNow());
        audioSource = GetComponent<AudioSource>();
    }

    public IEnumerator FuckingGameIsOverAndTheWorldIsParallelNow() {

        // The loop ends once alpha passes 1; with X = 0.05 starting at 0, that takes about 21
        // frames.
        while (color.a <= 1) {
            color.a += X;
            mySprite.color = color;
            ottoSounds.volume -= 0.002f;
            yield return null;
        }
        
        yield return new WaitForSeconds(2);
        
        gameNameSprite.enabled = true;
        // Settings are reset only when a checkpoint above 0 was reached.
        if (MenuController.checkpoint > 0) {
            MenuController.ResetGameSettings();    
        }
        
        yield return new WaitForSeconds(6);
        
        SceneManager.LoadScene(2);
    }

    public IEnumerator FuckingGameIsStartingAndTheWorldIsUnParallelNow() {

        while (color.a >= 0) {
            color.a -= X;
            mySprite.color = color;
            yield return null;
        }
        yield return new WaitForSeconds(2);
        yield return new WaitForSeconds(6);
    }

    private void PlayEndingSound() {
        // A repeated Fade call does not restart a sound that is already playing.
        if (!audioSource.isPlaying) {
            audioSource.Play();
        }
    }
}
