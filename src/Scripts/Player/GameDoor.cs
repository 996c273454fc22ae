/*
 * Opens a door and reveals its attached level pieces. OpenDoor activates every entry of ldsList,
 * disables the door's collider and fires the "Open" animator trigger. The index stored by
 * SetCurrentLD then decides, in DisplayCorrectLD, which of the first two entries is hidden again.
 * ActivateCollider turns the collider back on.
 */
using System.Collections.Generic;
using UnityEngine;
using VE3;

public class GameDoor : MonoBehaviour
{
    private Animator myAnimator;
    private int ldIdx;
    public List<GameObject> ldsList;
    private Collider myCollider;
    public VE3_InteractionInput interactionToOpen;
    // Start is called before the first frame update
    void Start()
    {
        myAnimator = GetComponent<Animator>();
        myCollider = GetComponent<Collider>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetCurrentLD(int cld) {
        ldIdx = cld;
    }

    public void OpenDoor() {
        foreach (GameObject g in ldsList) {
            g.SetActive(true);
        }
        myCollider.enabled = false;
        myAnimator.SetTrigger("Open");
    }

    public void DisplayCorrectLD() {
        if (ldsList.Count == 0) return;

        // Index 0 keeps ldsList[0] by hiding ldsList[1], index 1 does the reverse, and any other
        // value leaves every entry visible.
        switch(ldIdx) {
            case 0:
                ldsList[1].SetActive(false);
                break;
            case 1:
                ldsList[0].SetActive(false);
                break;
            default:
                break;
        }
    }

    public void ActivateCollider() {
        myCollider.enabled = true;
    }
}
