using UnityEngine;

/// <summary>
/// Gives the scene's component of type T through Instance, found on first use and again after
/// it is destroyed.
/// </summary>
public class SingletonComponent<T> : MonoBehaviour where T : Object
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
