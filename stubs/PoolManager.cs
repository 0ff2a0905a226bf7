// Stand-in for PoolManager (PathologicalGames object pools): a pool reuses the despawned instances of
// a prefab and instantiates more when none is free.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName;
		readonly Dictionary<Transform, List<Transform>> instances = new Dictionary<Transform, List<Transform>>();

		void Awake()
		{
			PoolManager.Pools[poolName] = this;
		}

		/// <summary>
		/// This stub ignores the rotation argument, whereas PoolManager's Spawn also applies the
		/// given rotation to the instance.
		/// </summary>
		public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
		{
			List<Transform> list;
			if (!instances.TryGetValue(prefab, out list)) instances[prefab] = list = new List<Transform>();
			Transform t = list.FirstOrDefault(i => i != null && !i.gameObject.activeSelf);
			if (t == null)
			{
				t = (Transform)Instantiate(prefab);
				list.Add(t);
			}
			t.position = position;
			t.gameObject.SetActive(true);
			Host.Message(t.gameObject, "OnSpawned", null);
			return t;
		}

		public void Despawn(Transform instance)
		{
			instance.gameObject.SetActive(false);
		}
	}
}
