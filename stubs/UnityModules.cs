// Stand-in for Unity's SceneManagement, Events and UI modules: the members the scripts call.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // As in Unity, the scene loads in the next frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.Later(Time.deltaTime, () => Engine.Load(sceneBuildIndex));
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        public Action listeners;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
    public class Image : Behaviour { public Sprite sprite; }
}
