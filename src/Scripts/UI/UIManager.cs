/*
 * Keeps the game's UI state behind one static instance: the interaction prompt, the four-slot
 * replacement panel, the text inventory, the book pages and which tech audio variants have played.
 * ShowReplacementSection stores the element and turns off PlayerCamera interaction.
 * OnTechButtonClicked hands the chosen index back to that element and turns interaction on again,
 * so the two calls come in pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VE3;

public class UIManager : MonoBehaviour
{
    public GameObject canInteractSection;
    public Text canInteractText;
    public GameObject replacementSection;
    public List<Image> techChoicesImages;
    public Text inventoryText;

    [Serializable]
    public class BookPage {
        public TechProp tech;
        public List<GameObject> variants;
    }
    public List<BookPage> bookPages;

    private TechElement currentTechElement;
    private List<TechProp> inventory = new List<TechProp>();
    /// <summary>
    /// Keyed by the tech and variant index together; adding a pair that is already recorded changes
    /// nothing.
    /// </summary>
    private HashSet<(TechProp, int)> playedTechAudios = new HashSet<(TechProp, int)>();

    public static UIManager instance;

    /// <summary>
    /// A second UIManager destroys its whole GameObject, and instance keeps pointing at the first.
    /// </summary>
    private void Awake() {
        if (instance != null) {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    public void ShowCanInteractSection(VE3_InteractionInput input) {
        canInteractText.text = input.name;
        canInteractSection.SetActive(true);
    }

    public void HideCanInteractSection() {
        canInteractSection.SetActive(false);
    }

    public void ShowReplacementSection(TechElement te) {
        currentTechElement = te;
        // Needs at least three props and four images; slot 3 is always the element's own tech, and
        // a slot shows the real icon only while the inventory holds that prop.
        List<TechProp> choices = new List<TechProp> { te.propsList[0], te.propsList[1], te.propsList[2], te.techProp };
        for (int i = 0; i < choices.Count; i++) {
            techChoicesImages[i].sprite = inventory.Contains(choices[i]) ? choices[i].icon : choices[i].missingIcon;
        }
        HideCanInteractSection();
        replacementSection.SetActive(true);
        PlayerCamera.instance.DisableInteraction();
    }

    public void OnTechButtonClicked(int techIdx) {
        replacementSection.SetActive(false);
        currentTechElement.DisplaySelectedTech(techIdx);
        PlayerCamera.instance.EnableInteraction();
    }

    public void AddPropToInventory(TechProp prop) {
        if (prop == null) return;
        // Duplicates are kept; RemovePropFromInventory takes out one copy per call.
        inventory.Add(prop);
        UpdateInventorySection();
    }

    public void RemovePropFromInventory(TechProp prop) {
        inventory.Remove(prop);
        UpdateInventorySection();
    }

    private void UpdateInventorySection() {
        inventoryText.text = string.Join(", ", inventory.ConvertAll(p => p.propName));
    }

    public bool HasTechAudioPlayed(TechProp tech, int variantIdx) {
        return playedTechAudios.Contains((tech, variantIdx));
    }

    public void UpdateTechAudioHasPlayed(TechProp tech, int variantIdx) {
        playedTechAudios.Add((tech, variantIdx));
    }

    public void UpdateBookPage(TechProp tech, int variantIdx) {
        foreach (BookPage page in bookPages) {
            if (page.tech != tech) continue;
            for (int i = 0; i < page.variants.Count; i++) {
                // Shows only the variant at variantIdx on every page for this tech; an index out
                // of range hides them all.
                page.variants[i].SetActive(i == variantIdx);
            }
        }
    }
}
