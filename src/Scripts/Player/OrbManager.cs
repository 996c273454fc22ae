/*
 * Drives the player's orb. Each frame it counts down the fire cooldown and tints the orb
 * material's emission by the distance to the nearest listed TechElement. The TirerAvecOrbe input
 * only starts the "Fire" animation while canFire is set, and WarpManager toggles that flag through
 * EnableOrbFire and DisableOrbFire. OnOrbFireVFX then spawns the projectile, plays the muzzle
 * effect and sound, and calls WarpManager.StartWarping.
 */
using System.Collections.Generic;
using UnityEngine;
using AK.Wwise;
using VE3;
using UnityEngine.InputSystem;

public class OrbManager : MonoBehaviour
{
    private bool canFire;
    [SerializeField] private float maxDistance = 30f;
    [SerializeField] private float minDistance = 8f;
    [ColorUsage(true, true)] public Color standardColor;
    [ColorUsage(true, true)] public Color warningColor;
    [ColorUsage(true, true)] public Color aspirableColor;


    public float fireCooldown = 0.6f;
    public Transform fireTransform;
    private Animator myAnimator;
    private VE3_InputActions myInputs;
    public ParticleSystem orbFireMuzzle;
    public GameObject orbProjectile;
    /// <summary>
    /// Despite its name, holds the remaining cooldown in seconds, which Update counts down to zero.
    /// </summary>
    private float lastFireTime;
    public AK.Wwise.Event orbFireSFX;
    public Material orbMaterial;
    private bool offReach = true;
    public List<TechElement> aspirablesElements;

    private Vector3 currentTarget;

    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its GameObject.
    /// </summary>
    public static OrbManager instance;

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
        myInputs = new VE3_InputActions();
        myInputs.Enable();
        myInputs.Exploration.TirerAvecOrbe.performed += OnOrbFire;
    }

    // Update is called once per frame
    void Update()
    {
        if (lastFireTime > 0)
        {
            lastFireTime -= Time.deltaTime;
            if (lastFireTime < 0)
            {
                lastFireTime = 0;
            }
        }

        // If the list is empty or every entry is null, the distance stays infinite, so
        // standardColor is chosen.
        float closestDist = Mathf.Infinity;
        foreach (TechElement te in aspirablesElements)
        {
            if (te == null) continue;
            float dist = Vector3.Distance(transform.position, te.transform.position);
            closestDist = Mathf.Min(closestDist, dist);
        }

        Color targetColorRaw;

        if (closestDist >= maxDistance)
        {
            targetColorRaw = standardColor;
        }
        else
        {
            // With maxDistance passed first, 30 maps to 0 and 8 maps to 1, and anything nearer
            // than 8 clamps to 1; at 19 units t is 0.5, halfway between warningColor and
            // aspirableColor.
            float t = Mathf.InverseLerp(maxDistance, minDistance, closestDist);
            targetColorRaw = Color.Lerp(warningColor, aspirableColor, t);
        }

        orbMaterial.SetColor("_EmissionColor", targetColorRaw);


    }

    


    private void OnOrbFire(InputAction.CallbackContext context) {
        if (!canFire) return;
        PlayerCamera.instance.SetCanRaycast();
        UIManager.instance.HideCanInteractSection();
        WarpManager.instance.DeactivateWarpPortals();
        DisableOrbFire();
        myAnimator.SetTrigger("Fire");
        
    }

    public void OnOrbFireVFX() {
        // A second call within fireCooldown (0.6 s) spawns nothing.
        if (lastFireTime > 0f) return;
        lastFireTime = fireCooldown;
        Instantiate(orbProjectile, fireTransform.position, fireTransform.rotation);
        orbFireMuzzle.Play();
        orbFireSFX.Post(gameObject);
        WarpManager.instance.StartWarping();
        
    }

    public void EnableOrbFire() {
        canFire = true;
    }
    public void DisableOrbFire() {
        canFire = false;
    }

    /// <summary>
    /// Update rewrites the emission color every frame, so a color set here lasts only until the
    /// next Update.
    /// </summary>
    public void UpdateColor(int colorIdx) {
        switch (colorIdx) {
            case 0:
                orbMaterial.SetColor("_EmissionColor", standardColor);
                break;
            case 1:
                orbMaterial.SetColor("_EmissionColor", warningColor);
                break;
            case 2:
                orbMaterial.SetColor("_EmissionColor", aspirableColor);
                break;
            default:
                break;
        }
    }
}
