// Stand-in for Unity's Input System (UnityEngine.InputSystem): an action that the host performs by its name.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        internal static List<InputAction> enabledActions = new();
        public string name;
        public event Action<CallbackContext> performed;

        public InputAction(string name) { this.name = name; }
        public void Enable() { if (!enabledActions.Contains(this)) enabledActions.Add(this); }
        internal void Perform() => performed?.Invoke(new CallbackContext { performed = true });

        public struct CallbackContext { public bool performed; }
    }
}
