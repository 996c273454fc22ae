using UnityEngine;

public class OrbProjectile : MonoBehaviour
{
    public float impulse = 10f;
    private Rigidbody myRigidbody;

    // Start is called before the first frame update
    void Start()
    {
        myRigidbody = GetComponent<Rigidbody>();
        // A single impulse at spawn; after that the motion is left to physics.
        myRigidbody.AddForce(transform.forward * impulse, ForceMode.Impulse);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any collision places the office portal at this point, then removes the projectile.
    /// </summary>
    private void OnCollisionEnter(Collision collision) {
        PortalManager.instance.InstantiatePortalToOffice(transform);
        Destroy(gameObject);
    }
}
