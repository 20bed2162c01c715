using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A manager with one instance. Instance answers the cached one while the scene stays the same;
/// after a scene load the new scene's own instance comes first; else the cached one if it is
/// alive; else a new GameObject carrying T, kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;
    static int sceneLoads;
    static int instanceLoads = -1;
    static bool created;

    static Singleton()
    {
        SceneManager.sceneLoaded += (scene, mode) => sceneLoads++;
    }

    public static T Instance
    {
        get
        {
            if (instance != null && instanceLoads == sceneLoads)
                return instance;

            instanceLoads = sceneLoads;
            T found = null;
            foreach (T t in FindObjectsOfType<T>())
            {
                if (t != instance) { found = t; break; }
            }

            if (found != null)
            {
                // A scene's own instance replaces one that was only made to fill the gap.
                if (instance != null && created)
                    Destroy(instance.gameObject);
                instance = found;
                created = false;
            }
            else if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                instance = go.AddComponent<T>();
                created = true;
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }
}
