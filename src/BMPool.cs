using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of prefab instances by prefab name. An abandoned instance is reused before a new one is
/// made from the prefab asset (Resources.Load).
/// </summary>
public static class BMPool
{
	private static Dictionary<string, List<BMRecycler>> pools = new Dictionary<string, List<BMRecycler>>();

	/// <summary>
	/// Returns an instance named after the prefab, parented (keeping its local transform), active
	/// and marked in use.
	/// </summary>
	public static T GetItem<T>(string prefabName, Transform parent) where T : BMRecycler
	{
		List<BMRecycler> pool = GetPool(prefabName);
		BMRecycler item = pool.Find(r => r.recycleState == RECYCLE_STATE.ABANDONED);
		if (item == null)
		{
			GameObject go = Object.Instantiate(Resources.Load<GameObject>(prefabName));
			go.name = prefabName;
			item = go.GetComponent<BMRecycler>();
			pool.Add(item);
		}

		item.recycleState = RECYCLE_STATE.OCCUPIED;
		item.transform.SetParent(parent, false);
		item.gameObject.SetActive(true);
		return item as T;
	}

	/// <summary>
	/// A snapshot of the instances in use, so callers may Abandon them while iterating.
	/// </summary>
	public static GameObject[] GetUsingItems(string prefabName)
	{
		List<GameObject> items = new List<GameObject>();
		foreach (BMRecycler item in GetPool(prefabName))
		{
			if (item.recycleState == RECYCLE_STATE.OCCUPIED)
			{
				items.Add(item.gameObject);
			}
		}
		return items.ToArray();
	}

	public static void Abandon(GameObject go)
	{
		go.SetActive(false);
		go.GetComponent<BMRecycler>().recycleState = RECYCLE_STATE.ABANDONED;
	}

	private static List<BMRecycler> GetPool(string prefabName)
	{
		List<BMRecycler> pool;
		if (!pools.TryGetValue(prefabName, out pool))
		{
			pool = new List<BMRecycler>();
			pools.Add(prefabName, pool);
		}

		// Instances destroyed with their parents are dropped.
		pool.RemoveAll(r => r == null);
		return pool;
	}
}

/// <summary>
/// Base of pooled objects; carries the pool state of the instance.
/// </summary>
public class BMRecycler : MonoBehaviour
{
	[HideInInspector]
	public RECYCLE_STATE recycleState = RECYCLE_STATE.ABANDONED;
}
