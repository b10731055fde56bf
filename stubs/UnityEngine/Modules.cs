// Stand-in for Unity (not Unity): scene loading, events, UI, TextMesh Pro and the rigging package, as far as the scripts call them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    // A load happens at the end of the frame; sceneLoaded lets the host build the scene (no scene files exist).
    public static class SceneManager
    {
        internal static string active = "", pending;
        public static event Action<Scene> sceneLoaded;

        public static void LoadScene(string sceneName) => pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };

        internal static void Loaded()
        {
            active = pending;
            pending = null;
            sceneLoaded?.Invoke(GetActiveScene());
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray()) listener();
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value, maxValue = 1f;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text { }
}

namespace UnityEngine.Animations.Rigging
{
    public class Rig : Behaviour { }
}

// Named by a `using` in the scripts only.
namespace StarterAssets
{
    internal class Placeholder { }
}

namespace UnityEngine.SocialPlatforms
{
    internal class Placeholder { }
}
