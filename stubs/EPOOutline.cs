// Stand-in for EPOOutline: an outline is drawn while its Outlinable is enabled.
namespace EPOOutline
{
    /// <summary>
    /// Draws nothing and holds no settings, unlike EPOOutline's Outlinable.
    /// </summary>
    public class Outlinable : UnityEngine.MonoBehaviour { }
}
