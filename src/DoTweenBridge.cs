/*
 * Raises bridge sections one after another with DOTween vertical tweens, driven by the serialized
 * move and reset flags that Update checks each frame. Start records each section's starting
 * position so ResetPositions can put them back. Each coroutine run raises the section at
 * bridgeSectionsCounter, advances the counter, plays a sound, waits timeBetweenBridges and then
 * starts itself again until every section is up. In littleBridges mode a section's sprite is shown
 * when its tween starts and its collider is enabled when the tween ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DoTweenBridge : MonoBehaviour
{
    List <Vector3> initPosition = new List<Vector3>();
    [SerializeField]
    List<Vector3> finalPosition = new List<Vector3>();
    [SerializeField]
    bool move;
    [SerializeField]
    bool reset;
    [SerializeField]
    Ease ease = Ease.OutQuint;
    [SerializeField]
    List<GameObject> sections = new List<GameObject>();
    [SerializeField]
    [Range(0,5)]
    float timeBetweenBridges;
    /// <summary>
    /// Index of the next section to raise; the coroutine advances it and ResetPositions sets it
    /// back to zero.
    /// </summary>
    int bridgeSectionsCounter = 0;
    [SerializeField]
    [Range(0,3)]
    float duration = 1;
    [SerializeField]
    bool littleBridges;
    AudioSource[] audioSource;
    [SerializeField]
    AudioClip fullBridgeSound;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponents<AudioSource>();
        for(int i = 0; i < sections.Count; i++){
            initPosition.Insert(i, sections[i].transform.position);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Clearing move first makes each request start one chain; if both flags are set at once,
        // neither branch runs.
        if(move == true && reset == false){
            move = false;
            StartCoroutine(DOTweenForGabis());
        }
        if(reset == true && move == false){
            ResetPositions();
            reset = false;
        }
    }
    
    IEnumerator DOTweenForGabis(){
        // With every section already raised, nothing is left to raise until a reset.
        if(bridgeSectionsCounter >= sections.Count){
            yield break;
        }
        if(littleBridges == true){
            sections[bridgeSectionsCounter].GetComponent<SpriteRenderer>().enabled = true;
        }
        // Copied because the counter is advanced before the tween finishes, so the callback must
        // not read the field.
        int section = bridgeSectionsCounter;
        sections[bridgeSectionsCounter].transform.DOMoveY(finalPosition[bridgeSectionsCounter].y, duration)
            .SetEase(ease)
                .OnComplete(() => {
                    // The section this tween raised, as the counter stood when it started.
                    if(littleBridges == true){
                        sections[section].GetComponent<BoxCollider2D>().enabled = true;
                }

                });
        ++bridgeSectionsCounter;
        PlaySound();
        yield return new WaitForSeconds(timeBetweenBridges);
        // With three sections the counter reaches 1, 2, then 3, and the third run ends the chain
        // instead of restarting it.
        if(bridgeSectionsCounter < sections.Count){
            StartCoroutine(DOTweenForGabis());
        }
    }

    void ResetPositions(){
        bridgeSectionsCounter = 0;
        StopAllCoroutines();
        move = false;
        for(int i = 0; i < sections.Count; i++){
            sections[i].transform.position = initPosition[i];
        }
        // Undoes the 0.3 volume that PlaySound sets.
        foreach(AudioSource sourceBase in audioSource){
            sourceBase.volume = 1;
        }
    }
    public void StartBridgeCreation(){
        move = true;
    }
    public void StartLittleBridgeCreation(){
        move = true;
        if (audioSource[0].isPlaying == false) {
            audioSource[0].Play();
        }
    }
    void PlaySound(){
        if (audioSource[0].isPlaying == false){
            audioSource[0].volume = 0.3f;
            audioSource[0].clip = fullBridgeSound;
            audioSource[0].Play();
        }
    }
}
