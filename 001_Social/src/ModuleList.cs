/*
 * Serializable wrapper that lets Unity store a list of GameObjects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ModuleList
{
    public List<GameObject> list;
}
