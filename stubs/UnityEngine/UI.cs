// Stand-in of Unity's UI (UnityEngine.UI) and scene management (UnityEngine.SceneManagement):
// only what the game's scripts call. Nothing is drawn; the host reads the Texts and presses the
// Buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1f;
    }

    /// <summary>The host presses it through onClick; a disabled one takes no press.</summary>
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) { listeners.Add(call); }

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                {
                    call();
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Scenes are built by the builders that the host registers (EngineHost.RegisterScene).</summary>
    public static class SceneManager
    {
        /// <summary>At the end of the frame, every object not kept by DontDestroyOnLoad goes and the scene is built.</summary>
        public static void LoadScene(string sceneName) { EngineHost.LoadScene(sceneName); }

        /// <summary>Its progress climbs over some frames, then the scene loads.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.LoadSceneAsync(sceneName); }

        public static Scene GetActiveScene() { return new Scene { name = EngineHost.activeScene }; }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string scene;
        internal int frames;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
