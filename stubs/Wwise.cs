// Stand-in for Wwise (AK.Wwise.Event, AkUnitySoundEngine): it plays nothing; what is posted and stopped goes to the engine's log.
using UnityEngine;

namespace AK.Wwise
{
    public class Event
    {
        public string Name;
        public void Post(GameObject gameObject) => Engine.Log($"sound {Name} posted on {gameObject.name}");
    }
}

public static class AkUnitySoundEngine
{
    public static void StopAll(GameObject gameObject) => Engine.Log($"sounds stopped on {gameObject.name}");
}
