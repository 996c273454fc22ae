/*
 * Teleports the player on trigger entry to tpOut, which SetTpOut sets. The player is turned and
 * launched along tpOut's right axis at their current speed. GetTpOut returns myOut, the exit that
 * other portals use to send the player here.
 */
using UnityEngine;
using VE3;

public class Portal : MonoBehaviour
{
    private Transform tpOut;
    public Transform myOut;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player")) {
            VE3_FPVController player = other.GetComponent<VE3_FPVController>();
            other.transform.position = tpOut.position;
            player.SetMomentum(tpOut.right * player.GetVelocity().magnitude);
            other.transform.rotation = Quaternion.LookRotation(tpOut.right, Vector3.up);
        }
    }

    public void SetTpOut(Transform pOut) {
        tpOut = pOut;
    }

    public Transform GetTpOut() {
        return myOut;
    }
}
