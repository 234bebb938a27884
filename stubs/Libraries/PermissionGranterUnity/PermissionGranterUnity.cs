// Stands in for PermissionGranterUnity, which asks Android for a permission: every permission
// asked for is granted, and the stand-in prints what happened.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A permission counts as granted once it has been asked for.
/// </summary>
public static class PermissionGranterUnity
{
    private static readonly HashSet<string> granted = new HashSet<string>();

    public static bool IsPermissionGranted(string permission)
    {
        return granted.Contains(permission);
    }

    public static void GrantPermission(string permission, Action<bool> callback)
    {
        granted.Add(permission);
        Debug.Log("PermissionGranterUnity: granted " + permission);
        callback(true);
    }
}
