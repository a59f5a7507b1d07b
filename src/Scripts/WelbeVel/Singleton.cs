/*
 * Keeps one component of type T across scene loads. The getter finds an existing one lazily. Awake
 * destroys the whole GameObject of any later duplicate, so subclasses that override Awake must
 * call it first.
 */
using UnityEngine;

namespace WelbeVel
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<T>();
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }
            _instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
    }
}
