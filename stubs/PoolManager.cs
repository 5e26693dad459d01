// Replacement for the PathologicalGames PoolManager plug-in: object pools that really reuse their instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {

	public static class PoolManager {
		// Created by the host, by name.
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool {

		// The pool's prefabs by name, registered by the host.
		public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		readonly List<Transform> despawned = new List<Transform>();

		// Reuses a despawned instance of the prefab, or makes one; activates it and sends it OnSpawned.
		public Transform Spawn(Transform prefab) {
			Transform instance = despawned.Find(t => prefabOf[t] == prefab && t);
			if (instance != null) {
				despawned.Remove(instance);
			} else {
				instance = ((GameObject)Object.Instantiate(prefab.gameObject)).transform;
				prefabOf[instance] = prefab;
			}
			instance.gameObject.SetActive(true);
			instance.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return instance;
		}

		// Deactivates the instance and keeps it for the next Spawn.
		public void Despawn(Transform instance) {
			instance.gameObject.SetActive(false);
			if (!despawned.Contains(instance)) despawned.Add(instance);
		}
	}
}
