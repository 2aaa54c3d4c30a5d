/*
 * Lights up a cable section by section. Start gathers each child object and the SpriteRenderer on
 * that child's first child, and hides every renderer. ActivateCableEmissions later shows them
 * again in child order, either all in one call or one per frame, and then notifies the assigned
 * CableJoint if one is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConnectorsController : MonoBehaviour
{
    List<GameObject> cableSections = new List<GameObject>();
    List<SpriteRenderer> cableEmissions = new List<SpriteRenderer>();

    [SerializeField]
    bool iDontWannaWait;
    [SerializeField]
    CableJoint cableJoint;
    
    void Start()
    {
        for(int i = 0; i < transform.childCount; i++){
            cableSections.Insert(i, transform.GetChild(i).gameObject);
            cableEmissions.Insert(i, cableSections[i].transform.GetChild(0).GetComponent<SpriteRenderer>());
            cableEmissions[i].enabled = false;
        }
    }

    IEnumerator ActivateCableEmissionsCoroutine(){
        for(int i = 0; i < cableEmissions.Count; i++){
            cableEmissions[i].enabled = true;
            // Each renderer is shown before the pause, so with four sections the last lights three
            // frames after the first and the joint is notified one frame after that.
            yield return null;
        }
        if (cableJoint != null) {
            cableJoint.Event_ActivateOneInput();
        }
    }

    void simpleActiveCableEmissions(){
        for(int i = 0; i < cableEmissions.Count; i++){
            cableEmissions[i].enabled = true;
        }
        if (cableJoint != null) {
            cableJoint.Event_ActivateOneInput();
        }
    }

    public void ActivateCableEmissions(){
        // The immediate path lights everything in one call, then notifies cableJoint as well.
        if (iDontWannaWait) {
            simpleActiveCableEmissions();
        } else {
            StartCoroutine(ActivateCableEmissionsCoroutine());
        }
    }
}
