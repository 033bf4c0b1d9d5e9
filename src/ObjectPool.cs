/*
 * Pools of inactive copies, one per prefab component, so road segments are reused instead of made
 * again. ObjectPoolExtensions forwards to these.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ObjectPool
{
	private static Dictionary<Component, List<Component>> pooledObjects = new Dictionary<Component, List<Component>>();
	private static Dictionary<Component, Component> spawnedObjects = new Dictionary<Component, Component>();

	public static void CreatePool<T>(T prefab) where T : Component
	{
		if (!pooledObjects.ContainsKey(prefab))
			pooledObjects[prefab] = new List<Component>();
	}

	/// <summary>
	/// Reuses a recycled copy when the prefab's pool holds one, else instantiates a new one; the
	/// copy is placed and activated.
	/// </summary>
	public static T Spawn<T>(T prefab, Vector3 position, Quaternion rotation) where T : Component
	{
		List<Component> list;
		T obj = null;
		if (pooledObjects.TryGetValue(prefab, out list))
		{
			if (list.Count > 0)
			{
				obj = (T)list[0];
				list.RemoveAt(0);
			}
			else
			{
				obj = (T)Object.Instantiate(prefab, position, rotation);
			}
			spawnedObjects[obj] = prefab;
		}
		else
		{
			obj = (T)Object.Instantiate(prefab, position, rotation);
		}
		obj.transform.position = position;
		obj.transform.rotation = rotation;
		obj.gameObject.SetActive(true);
		return obj;
	}

	/// <summary>
	/// Deactivates a spawned copy back into its prefab's pool; one no pool knows is destroyed.
	/// </summary>
	public static void Recycle<T>(T obj) where T : Component
	{
		Component prefab;
		if (spawnedObjects.TryGetValue(obj, out prefab))
		{
			spawnedObjects.Remove(obj);
			pooledObjects[prefab].Add(obj);
			obj.gameObject.SetActive(false);
		}
		else
		{
			Object.Destroy(obj.gameObject);
		}
	}

	/// <summary>
	/// The number of recycled copies waiting in the prefab's pool.
	/// </summary>
	public static int Count<T>(T prefab) where T : Component
	{
		List<Component> list;
		return pooledObjects.TryGetValue(prefab, out list) ? list.Count : 0;
	}
}
