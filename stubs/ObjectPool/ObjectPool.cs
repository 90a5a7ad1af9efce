// Stand-in for the global ObjectPool package (ObjectPool, ObjectPoolExtensions): a pool of
// instances per prefab. Spawn reuses a recycled instance of the prefab or makes a new one, places it
// at the root at the position and rotation and activates it, so OnEnable runs on every reuse.
// Recycle detaches and deactivates it and gives it back. The pools outlive a scene change; their
// instances belong to the scene that made them (free ones wait under an inactive holder there), so a
// reloaded scene's CreatePool makes fresh ones that know the new scene. Engine.Reset empties them.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
	class Pool
	{
		public readonly List<GameObject> free = new List<GameObject>();
	}

	// prefab -> its pool; instance -> the prefab it was made from.
	static readonly Dictionary<GameObject, Pool> pools = new Dictionary<GameObject, Pool>();
	static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
	// The inactive parent free instances wait under, so their Awake and OnEnable wait for their
	// first Spawn, as for any object made inactive.
	static GameObject nursery;

	static ObjectPool()
	{
		Engine.OnReset += () => { pools.Clear(); prefabOf.Clear(); nursery = null; };
	}

	/// <summary>Makes the prefab's pool, or tops it up, so that it holds at least initialPoolSize
	/// instances ready to spawn. A scene that calls it on every load does not grow the pool.</summary>
	public static void CreatePool(GameObject prefab, int initialPoolSize)
	{
		if (prefab == null) throw new System.ArgumentNullException(nameof(prefab), "CreatePool: no prefab assigned");
		if (!pools.TryGetValue(prefab, out Pool pool)) pools[prefab] = pool = new Pool();
		pool.free.RemoveAll(o => o == null);
		while (pool.free.Count < initialPoolSize) pool.free.Add(Make(prefab));
	}

	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		if (prefab == null) throw new System.ArgumentNullException(nameof(prefab), "Spawn: no prefab assigned");
		if (!pools.TryGetValue(prefab, out Pool pool))
			return Object.Instantiate(prefab, position, rotation);
		GameObject obj = null;
		while (obj == null && pool.free.Count > 0)
		{
			obj = pool.free[pool.free.Count - 1];
			pool.free.RemoveAt(pool.free.Count - 1);
		}
		if (obj == null) obj = Make(prefab);
		Transform t = obj.transform;
		t.SetParent(null);
		t.position = position;
		t.rotation = rotation;
		obj.SetActive(true);
		return obj;
	}

	/// <summary>Gives a spawned instance back to its pool: detached, inactive, under the pool's holder.
	/// Recycling it again does nothing more. An object that did not come from a pool is destroyed.</summary>
	public static void Recycle(GameObject obj)
	{
		if (obj == null) return;
		if (!prefabOf.TryGetValue(obj, out GameObject prefab) || !pools.TryGetValue(prefab, out Pool pool))
		{
			Object.Destroy(obj);
			return;
		}
		obj.SetActive(false);
		obj.transform.SetParent(Nursery().transform, false);
		if (!pool.free.Contains(obj)) pool.free.Add(obj);
	}

	static GameObject Nursery()
	{
		if (nursery == null)
		{
			nursery = new GameObject("ObjectPool");
			nursery.SetActive(false);
		}
		return nursery;
	}

	static GameObject Make(GameObject prefab)
	{
		GameObject obj = Object.Instantiate(prefab, Nursery().transform);
		obj.SetActive(false);
		prefabOf[obj] = prefab;
		return obj;
	}
}

public static class ObjectPoolExtensions
{
	public static void CreatePool(this GameObject prefab, int initialPoolSize) => ObjectPool.CreatePool(prefab, initialPoolSize);
	public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation) => ObjectPool.Spawn(prefab, position, rotation);
	public static void Recycle(this GameObject obj) => ObjectPool.Recycle(obj);
	public static void Recycle<T>(this T obj) where T : Component
	{
		if (obj != null) ObjectPool.Recycle(obj.gameObject);
	}
}
