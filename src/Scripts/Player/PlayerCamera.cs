/*
 * Casts a ray forward from the camera each frame, up to raycastDistance on interactableLayerMask,
 * and caches the TechElement, NPCAudio, GameDoor and Outlinable found on the hit. A hit on the
 * "Tech" layer outlines the object and shows the talk or interact prompt, an "Interactable" hit
 * shows the door's prompt, and anything else clears the cache. The Agir input acts on the cache,
 * trying the NPC first, then the tech element, then the door. Other scripts pause the ray with
 * SetCantRaycast while their own prompt is shown.
 */
using UnityEngine;
using EPOOutline;
using VE3;
using UnityEngine.InputSystem;
using Unity.Cinemachine;

public class PlayerCamera : MonoBehaviour
{
    private TechElement currentTechElement;
    public float raycastDistance = 1.2f;
    private NPCAudio currentNpcAudio;
    private GameDoor currentGameDoor;
    public VE3_InteractionInput interactionInput;
    public VE3_InteractionInput talkInput;
    public LayerMask interactableLayerMask;
    private Outlinable currentOutlinable;
    private VE3_InputActions myInputs;
    private bool canRaycast = true;
    /// <summary>
    /// Points to the first PlayerCamera to wake.
    /// </summary>
    public static PlayerCamera instance;

    private void Awake() {
        if (instance != null) {
            Destroy(gameObject);
        }
        else {
            instance = this;
        }

        myInputs = new VE3_InputActions();
        myInputs.Enable();
        myInputs.PeutInteragir.Agir.performed += OnPlayerInteract;
    }
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        // While paused, the cached references stay as they were, so Agir still acts on the last
        // target.
        if (!canRaycast) return;

        if (Physics.Raycast(transform.position, transform.forward, out RaycastHit raycastHit, raycastDistance, interactableLayerMask)) {
            currentTechElement = raycastHit.collider.GetComponent<TechElement>();
            currentNpcAudio = raycastHit.collider.GetComponent<NPCAudio>();
            currentGameDoor = raycastHit.collider.GetComponent<GameDoor>();
            // The previous outline is switched off before it is replaced, so only the current hit
            // stays outlined.
            if (currentOutlinable) currentOutlinable.enabled = false;
            currentOutlinable = raycastHit.collider.GetComponent<Outlinable>();

            if (raycastHit.transform.gameObject.layer == LayerMask.NameToLayer("Tech")) {
                if (currentNpcAudio != null)
                {
                    currentOutlinable.enabled = true;
                    UIManager.instance.ShowCanInteractSection(talkInput);
                }
                else if(currentTechElement != null)
                {
                currentOutlinable.enabled = true;
                UIManager.instance.ShowCanInteractSection(interactionInput);
                }          
            }
            else if (raycastHit.transform.gameObject.layer == LayerMask.NameToLayer("Interactable")) {
                // An object on the Interactable layer must carry a GameDoor for its prompt to be
                // read.
                UIManager.instance.ShowCanInteractSection(currentGameDoor.interactionToOpen);
            }
            else {
                UIManager.instance.HideCanInteractSection();
                currentTechElement = null;
                currentNpcAudio = null;
                currentGameDoor = null;
                if (currentOutlinable) currentOutlinable.enabled = false;
                currentOutlinable = null;

            }
        }
        else {
            UIManager.instance.HideCanInteractSection();
            currentTechElement = null;
            currentNpcAudio = null;
            currentGameDoor = null;
            if (currentOutlinable) currentOutlinable.enabled = false;
            currentOutlinable = null;
        }
    }

    public void SetCantRaycast() {
        canRaycast = false;
    }

    public void SetCanRaycast() {
        canRaycast = true;
    }
    

    private void OnPlayerInteract(InputAction.CallbackContext context) {
        if (currentNpcAudio != null)
        {
            currentNpcAudio.PlayNPCAudio();
        } else if (currentTechElement != null)
        {
            UIManager.instance.ShowReplacementSection(currentTechElement);
        }
        else
        {
            if (currentGameDoor != null) {
                currentGameDoor.OpenDoor();
            }
        }  
    }

    /// <summary>
    /// These have the same effect as SetCanRaycast and SetCantRaycast.
    /// </summary>
    public void EnableInteraction() {
        canRaycast = true;
    }
    public void DisableInteraction() {
        canRaycast = false;
    }
}
