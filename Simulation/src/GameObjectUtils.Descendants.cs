using System.Collections.Generic;
using UnityEngine;

static partial class GameObjectUtils
{
    /// <summary>
    /// Depth-first search below bundle for the first object with the name; inactive objects and
    /// what lies below them are searched only when includeInactive is set.
    /// </summary>
    public static GameObject FindChild(GameObject bundle, string objectName, bool includeInactive)
    {
        Transform parent = bundle.transform;
        for (int i = 0; i < parent.childCount; ++i)
        {
            GameObject child = parent.GetChild(i).gameObject;
            if (!includeInactive && !child.activeSelf)
                continue;
            if (child.name == objectName)
                return child;
            GameObject found = FindChild(child, objectName, includeInactive);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// Adds the components of type T on the object and on every object below it, active or not.
    /// </summary>
    public static void GetAllComponents<T>(GameObject gameObject, ref List<T> components) where T : Component
    {
        components.AddRange(gameObject.GetComponents<T>());
        Transform parent = gameObject.transform;
        for (int i = 0; i < parent.childCount; ++i)
        {
            GetAllComponents<T>(parent.GetChild(i).gameObject, ref components);
        }
    }
}
