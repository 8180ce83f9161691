/*
 * Lazily finds the one tagged scene object and returns a component of a given type from it, adding
 * that component when it is missing. The instance is rebuilt whenever the object it found has been
 * destroyed.
 */
using UnityEngine;

internal sealed class SharedComponentLocator
{
    private GameObject sharedObject;
    private static SharedComponentLocator instance;

    public T GetOrAddComponent<T>() where T : Component
    {
        if (sharedObject != null)
        {
            T component = sharedObject.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
            return sharedObject.AddComponent<T>();
        }
        Utility.Console.LogWarning(ResourceStrings.Lookup(-700066067));
        // When no tagged object exists, callers get null after a warning and must handle that.
        return null;
    }

    public static SharedComponentLocator GetInstance()
    {
        // Unity's overloaded null check also catches a destroyed object, so a scene reload
        // triggers a fresh search.
        if (instance == null || instance.sharedObject == null)
        {
            CreateInstance();
        }
        return instance;
    }

    private static void CreateInstance()
    {
        instance = new SharedComponentLocator();
        GameObject sharedObject = GameObject.FindGameObjectWithTag(ResourceStrings.Lookup(-700066266));
        instance.sharedObject = sharedObject;
    }
}
