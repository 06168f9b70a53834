/*
 * Before the first scene loads, the static Init replaces whatever scene was opening by loading the
 * scene named "Bootstrapper" in Single mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityUtils;

namespace SceneManagement {
    public class BootStrapper : PersistentSingleton<BootStrapper>
    {
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static async void Init() {
            Debug.Log("Bootstrapper...");
            await SceneManager.LoadSceneAsync("Bootstrapper", LoadSceneMode.Single);
        }
    }
}
