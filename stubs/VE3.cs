// Stand-in for the VE3 framework: the interaction prompts, the input asset's generated class, and the player's
// controller, which here only holds the momentum; the host moves the player.
using UnityEngine;
using UnityEngine.InputSystem;

namespace VE3
{
    public class VE3_InteractionInput : ScriptableObject { }

    public class VE3_InputActions
    {
        public class ExplorationActions { public InputAction Aspirer = new("Aspirer"), TirerAvecOrbe = new("TirerAvecOrbe"); }
        public class PeutInteragirActions { public InputAction Agir = new("Agir"); }
        public ExplorationActions Exploration = new();
        public PeutInteragirActions PeutInteragir = new();

        public void Enable()
        {
            Exploration.Aspirer.Enable();
            Exploration.TirerAvecOrbe.Enable();
            PeutInteragir.Agir.Enable();
        }
    }

    public class VE3_FPVController : MonoBehaviour
    {
        Vector3 momentum;
        public void SetMomentum(Vector3 newMomentum) => momentum = newMomentum;
        public Vector3 GetVelocity() => momentum;
    }
}
