/*
 * Gives each derived type T one shared static instance. Awake registers the component of type T on
 * its own object, and Instance falls back to searching the scene when nothing is registered yet.
 */
using UnityEngine;

/// <summary>
/// Singleton component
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

    protected virtual void Awake ()
    {
        SetInstance();
    }

    public static bool Exists()
    {
        return instance != null;
    }


    public bool SetInstance()
    {
        // A second object gets false and leaves the registered instance unchanged.
        if (instance != null && instance != gameObject.GetComponent<T>())
        {
            return false;
        }

        instance = gameObject.GetComponent<T>();
        return true;
    }
}
