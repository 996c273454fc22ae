/*
 * Trigger volume that selects a warp destination. When the player enters, it pauses camera
 * raycasts, shows its prompt and registers itself and its level index with WarpManager. Leaving
 * undoes all three by passing null and -1. Activate and Deactivate switch its collider together
 * with the particle system on its hierarchy's root.
 */
using UnityEngine;
using VE3;

public class WarpPortal : MonoBehaviour
{
    public int ldIdx = 1;
    public VE3_InteractionInput interactionInstruction;
    public bool isPortalToOffice;
    private Collider myCollider;

    private void Awake() {
        myCollider = GetComponent<Collider>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other) {
        if(other.CompareTag("Player")) {
            PlayerCamera.instance.SetCantRaycast();
            UIManager.instance.ShowCanInteractSection(interactionInstruction);
            WarpManager.instance.SetCurrentWarpPortal(this, ldIdx);
        }
    }

    private void OnTriggerExit(Collider other) {
        if(other.CompareTag("Player")) {
            PlayerCamera.instance.SetCanRaycast();
            UIManager.instance.HideCanInteractSection();
            WarpManager.instance.SetCurrentWarpPortal(null, -1);
        }
    }

    public void Deactivate() {
        transform.root.GetComponent<ParticleSystem>().Stop();
        myCollider.enabled = false;
    }

    public void Activate() {
        transform.root.GetComponent<ParticleSystem>().Play();
        myCollider.enabled = true;
    }
}
