/*
 * Gives each component type T one shared instance: Instance returns a T already in the scene or,
 * failing that, creates a GameObject named after T and adds T to it, and Awake keeps the first
 * copy while destroying the GameObject of any later duplicate.
 */
using UnityEngine;

namespace Base
{
    public class GenericSingleton<T> : MonoBehaviour where T : Component
    {
        private const string DontDestroyFlag = "DontDestroyOnLoad";

        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        var singletonObject = new GameObject { name = typeof(T).Name };
                        _instance = singletonObject.AddComponent<T>();
                    }
                }

                return _instance;
            }
        }

        public virtual void Awake()
        {
            // Instance may already have found this very component before its Awake ran.
            if (_instance == null || _instance == this as T)
            {
                _instance = this as T;
                // Only an object whose parent sits in the DontDestroyOnLoad scene is kept across
                // scene loads; any other instance stays with its own scene.
                if (transform.parent != null && transform.parent.gameObject.scene.name.Equals(DontDestroyFlag))
                {
                    DontDestroyOnLoad(gameObject);
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
