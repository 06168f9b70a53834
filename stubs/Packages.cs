// Stand-ins for Unity's SceneManagement, UI and Input System modules, TextMesh Pro, Eflatun.SceneReference and UnityUtils.
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace UnityEngine.UI { }

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static Task LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // Every existing object is destroyed and the load completes at once, while Unity loads
            // over later frames and keeps DontDestroyOnLoad objects.
            GameObject._scene.ToList().ForEach(Object.Destroy);
            typeof(GameScene).GetMethod(sceneName).Invoke(null, null);
            Object.FindObjectsOfType<Component>().ToList().ForEach(Engine.Wake);
            return Task.CompletedTask;
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputActionReference
    {
        public InputAction action = new();
    }

    public class InputAction
    {
        bool _enabled;
        public bool pressed;
        public void Enable() => _enabled = true;
        public void Disable() => _enabled = false;
        public bool IsPressed() => _enabled && pressed;
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
    }
}

namespace Eflatun.SceneReference
{
    public class SceneReference
    {
        readonly string _path;
        public SceneReference(string path) => _path = path;
        public string Name => System.IO.Path.GetFileNameWithoutExtension(_path);
    }
}

namespace UnityUtils
{
    public class PersistentSingleton<T> : MonoBehaviour where T : Component { }
}
