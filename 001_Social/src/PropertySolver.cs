using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reads a value from targetObject along propertyPath, a dotted path of properties or fields, e.g.
/// "MissionText" on a Mission. With no targetObject the path starts at the scene's SelectChoppa,
/// e.g. "DisplayedChoppa.Power" or "DesertLevelCost". An empty path, or a missing member or null on
/// the way, gives an empty string or 0.
/// </summary>
public abstract class PropertySolver : MonoBehaviour
{
    public object targetObject;
    public string propertyPath;
    public bool realtime;
    public bool localized;

    public string GetStringValue()
    {
        object value = Solve(propertyPath);
        return value == null ? string.Empty : value.ToString();
    }

    public int GetIntValue()
    {
        return GetIntValue(propertyPath);
    }

    public int GetIntValue(string path)
    {
        object value = Solve(path);
        return value == null ? 0 : Convert.ToInt32(value);
    }

    private object Solve(string path)
    {
        if (string.IsNullOrEmpty(path))
            return null;

        object current = targetObject;
        if (current == null)
            current = FindObjectOfType<SelectChoppa>();

        const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        foreach (string name in path.Split('.'))
        {
            if (current == null)
                return null;

            Type type = current.GetType();
            PropertyInfo property = type.GetProperty(name, flags);
            if (property != null)
            {
                current = property.GetValue(current, null);
                continue;
            }

            FieldInfo field = type.GetField(name, flags);
            if (field == null)
                return null;
            current = field.GetValue(current);
        }

        return current;
    }
}
