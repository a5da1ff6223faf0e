using UnityEngine;
using System;

/// <summary>
/// A colour tagged with a layer and a user; sorting orders by layer, lowest first.
/// </summary>
public class ColorSet : IComparable
{
    public Color color;
    public int layer;
    public object user;

    public ColorSet(Color colorSet, int layerSet, object userSet)
    {
        color = colorSet;
        layer = layerSet;
        user = userSet;
    }

    public int CompareTo(object b)
    {
        // Throws if b is not a ColorSet.
        return this.layer.CompareTo(((ColorSet)b).layer);
    }
}
