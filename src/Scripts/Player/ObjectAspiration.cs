/*
 * Pulls nearby "Aspirable" objects into the orb and adds them to the inventory. Entering such an
 * object's trigger records it as the single candidate, pauses camera raycasts and shows the
 * prompt. The Aspirer input then moves the candidate into aspirableObjects, adds its techProp to
 * the inventory and resumes raycasts. Each frame, Update moves and shrinks every listed object
 * toward orbTransform until it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using VE3;

public class ObjectAspiration : MonoBehaviour
{
    private List<Transform> aspirableObjects = new List<Transform>();
    public float aspirationDuration = 1.2f;
    /// <summary>
    /// Holds only one candidate; a later trigger entry overwrites it.
    /// </summary>
    private Transform aspirableTransform;
    public Transform orbTransform;
    public VE3_InteractionInput aspireInput;
    private Collider myCollider;
    private VE3_InputActions myInputs;

    private void Awake() {
        myCollider = GetComponent<Collider>();
        
        myInputs = new VE3_InputActions();
        myInputs.Enable();
        myInputs.Exploration.Aspirer.performed += OnPlayerRightClick;
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < aspirableObjects.Count; i++) {
            AspireTransform(aspirableObjects[i]);
        }
    }

    void AspireTransform(Transform aspTrs) {
        float distanceToOrb = Vector3.Distance(aspTrs.position, orbTransform.position);
        // The step scales with the remaining distance, so the object slows as it nears the orb:
        // with aspirationDuration 1.2, a distance of 5 and a 60 fps frame, the step is about 0.1
        // units.
        aspTrs.position = Vector3.MoveTowards(aspTrs.position, orbTransform.position, Time.deltaTime * aspirationDuration * distanceToOrb);
        aspTrs.localScale = Vector3.Lerp(aspTrs.localScale, Vector3.zero, Time.deltaTime * aspirationDuration);

        // Lerp only removes a fraction of the scale each frame (0.02 at 60 fps), so the object
        // never reaches zero; this 0.01 threshold on x is what ends the pull.
        if (aspTrs.localScale.x < 0.01f) {
            aspirableObjects.Remove(aspTrs);
            Destroy(aspTrs.gameObject);
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Aspirable")) {
            PlayerCamera.instance.SetCantRaycast();
            aspirableTransform = other.transform;
            UIManager.instance.ShowCanInteractSection(aspireInput);
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.CompareTag("Aspirable")) {
            if (aspirableTransform != null) {
                UIManager.instance.HideCanInteractSection();
                aspirableTransform = null;
                PlayerCamera.instance.SetCanRaycast();
            }
        }
    }

    private void OnPlayerRightClick(InputAction.CallbackContext context) {
        if (context.performed && aspirableTransform != null) {
            myCollider.enabled = false;
            // ActivateCollider is looked up by name through Invoke after 0.6 seconds, so renaming
            // that method stops the collider from coming back.
            Invoke("ActivateCollider", 0.6f);
            UIManager.instance.HideCanInteractSection();
            aspirableObjects.Add(aspirableTransform);
            // The candidate must carry a TechElement for its techProp to be read.
            UIManager.instance.AddPropToInventory(aspirableTransform.GetComponent<TechElement>().techProp);
            aspirableTransform = null;
            PlayerCamera.instance.SetCanRaycast();
        }
    }

    void ActivateCollider() {
        myCollider.enabled = true;
    }
}
