/*
 * Holds an object's selectable tech variants and links it to a parent element. On Start it
 * registers with techParent. DisplaySelectedTech plays the variant's sound, swaps the current prop
 * with the inventory, pushes the choice along the parent/child link and fires the matching
 * animator trigger.
 */
using System.Collections.Generic;
using UnityEngine;
using AK.Wwise;

public class TechElement : MonoBehaviour
{
    public List<TechProp> propsList = new List<TechProp>();
    public TechElement techParent;
    public TechProp techProp;
    private TechProp currentTechProp;
    public TechProp techReward;
    /// <summary>
    /// Filled only by children calling AddTechChild from their Start; duplicates are ignored.
    /// </summary>
    private List<TechElement> connectedChildren = new List<TechElement>();
    private Animator techAnimator;
    public bool isGenuine;
    private NPCAudio myNPCAudio;
    // Start is called before the first frame update
    void Start()
    {
        techAnimator = transform.GetComponentInParent<Animator>();
        myNPCAudio = GetComponent<NPCAudio>();
        // The reward starts as the current prop, so the first selection puts it into the
        // inventory.
        currentTechProp = techReward;
        if (techParent != null) techParent.AddTechChild(this);
    }

    public void AddTechChild(TechElement newTe) {
        if (!connectedChildren.Contains(newTe)) {
            connectedChildren.Add(newTe);
        }
    }

    public void UpdateCurrentTechProp(TechProp nTechProp) {
        if (nTechProp != null) {
            currentTechProp = nTechProp;
        }

        // Only a root forwards to its children, and a child updated here does not forward again,
        // so a push goes one level down and stops.
        if (techParent == null && connectedChildren.Count > 0) {
            foreach (TechElement child in connectedChildren) {
                child.UpdateCurrentTechProp(currentTechProp);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DisplaySelectedTech(int techIdx) {
        if (techIdx < 0 || techIdx > propsList.Count) return;

        // Indices 0 to 2 choose a propsList variant, and 3 restores techProp.
        if (techIdx >= 0 && techIdx < 3) {
            if (myNPCAudio)
            {
                AkUnitySoundEngine.StopAll(gameObject);
                propsList[techIdx].techEvent.Post(gameObject);
            }
            else if (!UIManager.instance.HasTechAudioPlayed(techProp, techIdx)) {
                AkUnitySoundEngine.StopAll(gameObject);
                propsList[techIdx].techEvent.Post(gameObject);
                UIManager.instance.UpdateTechAudioHasPlayed(techProp, techIdx);
            }
        }

        

        // The old prop goes back to the inventory before the new one is taken out; on a first pick
        // of index 1, techReward is added and propsList[1] removed.
        UIManager.instance.AddPropToInventory(currentTechProp);

        if (techIdx < 3) {
            currentTechProp = propsList[techIdx];
        }
        else if (techIdx == 3) {
            currentTechProp = techProp;
        }

        if (techParent == null) {
            if (connectedChildren.Count > 0) {
                foreach (TechElement child in connectedChildren) {
                    child.UpdateCurrentTechProp(currentTechProp);
                }
            }
        }
        else if (techParent != null) {
            // The parent then forwards the choice to every child, this one included.
            techParent.UpdateCurrentTechProp(currentTechProp);
        }

        UIManager.instance.RemovePropFromInventory(currentTechProp);

        UIManager.instance.UpdateBookPage(techProp, techIdx);

        switch (techIdx) {
            case 0:
                techAnimator.SetTrigger("Acceptable");
                break;

            case 1:
                techAnimator.SetTrigger("Chaotique");
                break;

            case 2:
                techAnimator.SetTrigger("Eclatee");
                break;

            case 3:
                techAnimator.SetTrigger("Standard");
                break;

            default:
                break;
        }
    }
}
