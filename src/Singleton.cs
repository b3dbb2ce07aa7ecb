/*
 * Gives each subclass a lazily found static instance: the first access searches the scene for a T
 * and caches it.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    protected static T s_instance;

    public static T instance {
        get {
            // Unity's null check is also true for a destroyed object, so a destroyed cached
            // instance triggers a fresh search.
            if (s_instance == null) {
                s_instance = (T)FindObjectOfType(typeof(T));

            }
            return s_instance;
        }
    }
}
