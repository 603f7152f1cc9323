/*
 * Gathers every active scene component that casts to T, so callers can search by interface type,
 * which FindObjectsOfType's Object-only constraint cannot do.
 */
using System.Collections.Generic;
using UnityEngine;
public static class GenericMethods
{
    public static List<T> FindActiveObjectsOfInterface<T>() where T : class
    {
        var list = new List<T>();

        foreach (Component component in Object.FindObjectsOfType<Component>())
        {
            var t = component as T;
            if (t != null)
            {
                list.Add(t);
            }
        }

        return list;
    }
}
