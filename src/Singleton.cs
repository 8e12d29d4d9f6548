/*
 * Gives a MonoBehaviour type T one lazily found shared instance. Instance looks for an existing T
 * in the scene. If none exists, it creates a GameObject named after the type, adds T and keeps it
 * across scene loads. Once any instance is destroyed, a flag makes Instance return null.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

    private static T _instance;

    /// <summary>
    /// Serializes the lookup and creation inside Instance.
    /// </summary>
    private static object _lock = new object();

    private static bool applicationIsQuitting = false;

    public static T Instance
    {
        get
        {
            if (applicationIsQuitting)
            {

                return null;
            }

            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));

                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {

                        DontDestroyOnLoad(_instance);
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<T>();
                        singleton.name = typeof(T).ToString();

                        DontDestroyOnLoad(_instance);



                    }
                }

                return _instance;
            }
        }
    }



    public void OnDestroy()
    {
        // From here on Instance returns null for this T, which avoids creating a new object during
        // shutdown.
        applicationIsQuitting = true;
    }
}
