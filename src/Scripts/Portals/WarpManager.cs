/*
 * Switches the scene between the office and the past levels. WarpPortal triggers report themselves
 * through SetCurrentWarpPortal, which also turns orb fire on or off. The orb then calls
 * StartWarping. For a portal to the past, it shows the chosen level, applies that level's skybox,
 * ambient light and light colors, activates its return portal and disables the office colliders.
 * For a return portal, it calls StartUnwarping to restore the office. LDs, lDsSkyboxes, envColors,
 * lDsGlobalColors and portalsToOffice share the same level index, with 0 being the office.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;

public class WarpManager : MonoBehaviour
{
    public List<GameObject> LDs;
    /// <summary>
    /// -1 means no portal is selected.
    /// </summary>
    private int currentLDIdx = -1;
    public List<WarpPortal> portalsToThePast;
    public List<WarpPortal> portalsToOffice;
    private Animator myAnimator;
    private WarpPortal currentWarpPortal;
    private WarpPortal portalWeCameFrom;

    [Serializable]
    public class EnvironmentColors {
        /// <summary>
        /// Read as the sky, equator and ground colors at indices 0, 1 and 2.
        /// </summary>
        public List<Color> environmentColors;
    }
    public List<Material> lDsSkyboxes;
    public Light sceneLight;
    public List<Color> lDsGlobalColors;
    public List<EnvironmentColors> envColors;
    public UnityEvent onWarp;
    public UnityEvent onUnwarp;
    public List<Collider> officeColliders;

    public static WarpManager instance;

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
        myAnimator = GetComponent<Animator>();

        // Return portals start off until a warp activates the matching one.
        foreach (WarpPortal portal in portalsToOffice) {
            portal.Deactivate();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartWarping() {
        // Relies on currentWarpPortal having been set by SetCurrentWarpPortal.
        if (!currentWarpPortal.isPortalToOffice) {
            // Every level except the office is hidden, then only the chosen one is shown; the
            // office stays active until HideOffice turns it off.
            for (int i = 1; i < LDs.Count; i++) {
                LDs[i].SetActive(false);
            }
            LDs[currentLDIdx].SetActive(true);

            RenderSettings.skybox = lDsSkyboxes[currentLDIdx];
            RenderSettings.ambientSkyColor = envColors[currentLDIdx].environmentColors[0];
            RenderSettings.ambientEquatorColor = envColors[currentLDIdx].environmentColors[1];
            RenderSettings.ambientGroundColor = envColors[currentLDIdx].environmentColors[2];

            portalsToOffice[currentLDIdx].Activate();

            sceneLight.color = lDsGlobalColors[currentLDIdx];

            onWarp.Invoke();

            foreach (Collider collider in officeColliders) {
                collider.enabled = false;
            }

            myAnimator.SetTrigger("Warp");
        }
        else {
            
            if (currentWarpPortal.isPortalToOffice) {
                StartUnwarping();
            }
        }
    }

    public void StartUnwarping() {
        foreach (WarpPortal portal in portalsToThePast) {
            portal.Activate();
        }
        foreach (WarpPortal portal in portalsToOffice) {
            portal.Deactivate();
        }

        // Past levels are not hidden here; HideLD does that separately.
        LDs[0].SetActive(true);

        sceneLight.color = lDsGlobalColors[0];

        RenderSettings.skybox = lDsSkyboxes[0];
        RenderSettings.ambientSkyColor = envColors[0].environmentColors[0];
        RenderSettings.ambientEquatorColor = envColors[0].environmentColors[1];
        RenderSettings.ambientGroundColor = envColors[0].environmentColors[2];

        foreach (Collider collider in officeColliders) {
            collider.enabled = true;
        }

        onUnwarp.Invoke();

        myAnimator.SetTrigger("Unwarp");
    }

    public void HideOffice() {
        LDs[0].SetActive(false);
    }
    public void HideLD() {
        for (int i = 1; i < LDs.Count; i++) {
            LDs[i].SetActive(false);
        }
    }

    public void SetPortalWeCameFrom() {
        portalWeCameFrom = currentWarpPortal;
    }

    /// <summary>
    /// Passing null disables orb fire, and the level index is stored either way (-1 when the player
    /// leaves a portal).
    /// </summary>
    public void SetCurrentWarpPortal(WarpPortal wPortal, int ldIdx) {
        if (wPortal != null) {
            currentWarpPortal = wPortal;
            OrbManager.instance.EnableOrbFire();
        }
        else {
            OrbManager.instance.DisableOrbFire();
            currentWarpPortal = null;
        }
        currentLDIdx = ldIdx;
    }

    /// <summary>
    /// Unlike passing null to SetCurrentWarpPortal, this leaves orb fire enabled.
    /// </summary>
    public void UnsetCurrentWarpPortal() {
        currentLDIdx = -1;
        currentWarpPortal = null;
        OrbManager.instance.EnableOrbFire();
    }

    public void DeactivateWarpPortals() {
        foreach (WarpPortal portal in portalsToThePast) {
            portal.Deactivate();
        }
    }

    public void ActivateWarpPortal() {
        currentWarpPortal.Activate();

    }
}
