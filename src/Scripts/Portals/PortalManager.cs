/*
 * Keeps at most one portal to the office. On each projectile hit it destroys the previous portal,
 * shows an impact effect for 1.2 seconds and spawns a new portal at the hit point, then links it
 * in both directions with the fixed office portal.
 */
using UnityEngine;
using VE3;

public class PortalManager : MonoBehaviour
{
    public GameObject portalOfficePrefab;
    public Portal portalOfficeTpIn;
    public Transform portalOfficeTpOut;
    private GameObject currentPortal;
    public GameObject projectileImpactPrefab;
    public static PortalManager instance;

    private void Awake() {
        if (instance != null) {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InstantiatePortalToOffice(Transform trs) {
        if (currentPortal != null) {
            Destroy(currentPortal);
        }
        GameObject impact = Instantiate(projectileImpactPrefab, trs.position, Quaternion.identity);
        Destroy(impact, 1.2f);

        GameObject newPortal = Instantiate(portalOfficePrefab, trs.position, trs.rotation * Quaternion.Euler(0,-90,0));
        // Keeps only the yaw: pitch and roll from the projectile are dropped. For a projectile
        // with yaw Y only, the result is Y − 90 + 180 = Y + 90.
        newPortal.transform.rotation = Quaternion.Euler(0f, newPortal.transform.rotation.eulerAngles.y + 180f, 0f);
        Portal portal = newPortal.GetComponentInChildren<Portal>();
        // The new portal exits at the office, and the office portal exits at the new portal's
        // myOut.
        portal.SetTpOut(portalOfficeTpOut);
        portalOfficeTpIn.SetTpOut(portal.GetTpOut());
        currentPortal = newPortal;
    }
}
