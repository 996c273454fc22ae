// Stand-in for Cinemachine: PlayerCamera only imports the namespace, which needs a type to exist.
namespace Unity.Cinemachine
{
    /// <summary>
    /// An empty class, unlike Cinemachine's camera component.
    /// </summary>
    class CinemachineCamera { }
}
