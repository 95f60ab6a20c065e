using System.Collections.Generic;
using UnityEngine.UI;

// Provide pooling for lists of object so we reduce memory allocations.
internal static class ListPool<T>
{
    // Object pool to avoid allocations.
    private static readonly ObjectPool<List<T>> s_ListPool = new ObjectPool<List<T>>(null, l => l.Clear());
   
    /// <summary>
    /// Returns a pooled list, which may be a reused one.
    /// </summary>
    public static List<T> Get()
    {
        return s_ListPool.Get();
    }

    /// <summary>
    /// The pool clears the list, so the caller must not use it after release.
    /// </summary>
    public static void Release(List<T> toRelease)
    {
        s_ListPool.Release(toRelease);
    }
}
