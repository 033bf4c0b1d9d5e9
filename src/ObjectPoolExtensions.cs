/*
 * Extension wrappers that let a prefab component call ObjectPool directly, as in
 * prefab.Spawn(position); each call forwards its arguments unchanged.
 */
using UnityEngine;

public static class ObjectPoolExtensions
{
    public static void CreatePool<T>(this T prefab) where T : Component
    {
        ObjectPool.CreatePool<T>(prefab);
    }

    /// <summary>
    /// Spawns a copy of the specified prefab (Instantiates it if necessary).
    /// </summary>
    public static T Spawn<T>(this T prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        return ObjectPool.Spawn(prefab, position, rotation);
    }

    /// <summary>
    /// Spawns a copy of the specified prefab (Instantiates it if necessary).
    /// </summary>
    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
    {
        // Defaults the rotation to identity; the overload below also defaults the position to the
        // origin.
        return ObjectPool.Spawn(prefab, position, Quaternion.identity);
    }

    /// <summary>
    /// Spawns a copy of the specified prefab (Instantiates it if necessary).
    /// </summary>
    public static T Spawn<T>(this T prefab) where T : Component
    {
        return ObjectPool.Spawn(prefab, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// Despawns the specified instance (returns it to the pool or destroys it).
    /// </summary>
    public static void Recycle<T>(this T obj) where T : Component
    {
        ObjectPool.Recycle(obj);
    }

    /// <summary>
    /// Not an extension, since its parameter lacks this, so it is called as
    /// ObjectPoolExtensions.Count(prefab).
    /// </summary>
    public static int Count<T>(T prefab) where T : Component
    {
        return ObjectPool.Count(prefab);
    }
    
}
