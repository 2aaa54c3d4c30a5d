/*
 * Fades groups of on-screen control hints in and out through their CanvasGroup alpha, and hides
 * itself at wake when MenuController.checkpoint is not zero. Start subscribes to static events:
 * the movement-key events and a box grab start a fade-out, and the end of a zoom starts a fade-in.
 * Before Event_ShowGrabButton is called only hints 2 and 3 fade; afterwards all four do. Each fade
 * drops the subscriptions that triggered it, so each stage shows and hides its hints once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CanvasManager : MonoBehaviour {
    CanvasGroup canvasGroup;
    [Tooltip("Cantidad de segundos que dura la transición de fade in/out.")][SerializeField] float fadeSpeed = 2;
    [Tooltip("Transparencia Maxima de los botones")][SerializeField] float maxAlpha = 1;
    [SerializeField] CanvasGroup[] grabBoxButtons;
    bool showGrabButton;

    void Awake() {
        if ((MenuController.checkpoint != 0) && (gameObject.activeSelf)) {
            GetComponent<CanvasManager>().enabled = false;
            gameObject.SetActive(false);
        }
    }

    void Start() {
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 1;
        ButtonPress.onAllWASDPressed += CallFadeOut;
        ButtonPress.onAllArrowsPressed += CallFadeOut;
        // Static events keep these subscriptions until they are removed, which the fades below and
        // OnDestroy do.
        Otto.onBoxGrabbed += this.CallFadeOut;
        ZoomAndMoveCamera.onZoomEnded += CallFadeIn;
        foreach (CanvasGroup button in grabBoxButtons) {
            button.alpha = 0;
        }
    }

    void OnDestroy() {
        ButtonPress.onAllWASDPressed -= CallFadeOut;
        ButtonPress.onAllArrowsPressed -= CallFadeOut;
        Otto.onBoxGrabbed -= this.CallFadeOut;
        ZoomAndMoveCamera.onZoomEnded -= CallFadeIn;
    }

    void CallFadeIn() {
        ZoomAndMoveCamera.onZoomEnded -= CallFadeIn;
        // StopCoroutine by name stops only coroutines started with that same name string, which is
        // why both fades are started by string.
        StopCoroutine("FadeOut");
        StartCoroutine("FadeIn");
    }
    public void CallFadeOut() {
        StopCoroutine("FadeIn");
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeIn() {
        if (!showGrabButton) {
            // Only hint 2 is tested; hint 3 starts at the same alpha and changes by the same
            // amount, so it ends where 2 ends.
            while ((grabBoxButtons[2].alpha < maxAlpha)) {
                // Alpha rises by 1/fadeSpeed per second: with fadeSpeed 2, a hint goes from 0 to 1
                // in about 2 seconds.
                grabBoxButtons[2].alpha += (1f / fadeSpeed) * Time.deltaTime;
                grabBoxButtons[3].alpha += (1f / fadeSpeed) * Time.deltaTime;
                yield return null;
            }
        }
        else {
            while ((grabBoxButtons[2].alpha < maxAlpha) || (grabBoxButtons[0].alpha < maxAlpha) || (grabBoxButtons[1].alpha < maxAlpha)) {
                grabBoxButtons[0].alpha += (1f / fadeSpeed) * Time.deltaTime;
                grabBoxButtons[1].alpha += (1f / fadeSpeed) * Time.deltaTime;
                grabBoxButtons[2].alpha += (1f / fadeSpeed) * Time.deltaTime;
                grabBoxButtons[3].alpha += (1f / fadeSpeed) * Time.deltaTime;
                yield return null;
            }
        } 
    }

    IEnumerator FadeOut() {
        if (!showGrabButton) {
            // Unsubscribing here means the movement keys hide the hints once; later presses do
            // nothing.
            ButtonPress.onAllWASDPressed -= CallFadeOut;
            ButtonPress.onAllArrowsPressed -= CallFadeOut;
            while  (grabBoxButtons[2].alpha > 0) {
                grabBoxButtons[2].alpha -= (1f / fadeSpeed) * Time.deltaTime;
                grabBoxButtons[3].alpha -= (1f / fadeSpeed) * Time.deltaTime;
                yield return null;
            }
        }
        else {
            // Once the grab hints are shown, the first box grab hides them and stops listening.
            Otto.onBoxGrabbed -= this.CallFadeOut;
            while  ((grabBoxButtons[2].alpha > 0) || (grabBoxButtons[0].alpha > 0) || (grabBoxButtons[1].alpha > 0)) {
                grabBoxButtons[0].alpha -= (1f / fadeSpeed) * Time.deltaTime;
                grabBoxButtons[1].alpha -= (1f / fadeSpeed) * Time.deltaTime;
                grabBoxButtons[2].alpha -= (1f / fadeSpeed) * Time.deltaTime;
                grabBoxButtons[3].alpha -= (1f / fadeSpeed) * Time.deltaTime;
                yield return null;
            }
        }
    }

    /// <summary>
    /// The guard switches the grab hints on only once; the call also stops any fade-out still
    /// running.
    /// </summary>
    public void Event_ShowGrabButton() {
        if(!showGrabButton){
            showGrabButton = true;
            CallFadeIn();
        }
    }
}
