/*
 * Small extensions for a component lookup that tolerates a null object, removal of all children of
 * a transform, and a layer-in-mask test.
 */
using UnityEngine;

public static class ExtensionMethods
{
    public static T MyGetComponent<T>(this GameObject g) where T : Component
    {
        if (g == null)
            return null;
        var result = g.GetComponent<T>();
        if (result == null)
            return null;
        return result;
    }

    public static void DestroyChildrens(this Transform t)
    {
        bool isApp = Application.isPlaying;
        while (t.childCount != 0)
        {
            var child = t.GetChild(0);
            if (isApp)
            {
                // In play mode Destroy only takes effect at frame end, so detaching first drops
                // the child from childCount and lets the loop move on.
                child.SetParent(null);
                GameObject.Destroy(child.gameObject);
            }
            else
                GameObject.DestroyImmediate(child.gameObject);
        }
    }


    public static bool LayerInMask(this LayerMask mask, int layer)
    {
        // For layer 3 the bit is 8, and a mask value of 10 gives 10 & 8 = 8, so the result is
        // true.
        return (mask.value & (1 << layer)) == (1 << layer);
    }
}
