// Stand-in for a GameObject pool script: only what the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool
{
	GameObject prefab;
	List<GameObject> instances;
	Action<GameObject> onCreate;

	// The last flag (recursive activation in old engines) makes no difference here: SetActive is recursive.
	public GameObjectPool(GameObject prefab, uint initialCapacity, Action<GameObject> onCreate = null, bool setActiveRecursively = true)
	{
		this.prefab = prefab;
		this.onCreate = onCreate;
		instances = new List<GameObject>((int)initialCapacity);
	}

	// Reuses an inactive instance, or makes a new one, and places it active.
	public GameObject Spawn(Vector3 position, Quaternion rotation)
	{
		instances.RemoveAll(g => g == null);
		GameObject go = instances.Find(g => !g.activeSelf);
		if (go == null) {
			go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
			instances.Add(go);
			if (onCreate != null) onCreate(go);
		} else {
			go.transform.position = position;
			go.transform.rotation = rotation;
		}
		go.SetActive(true);
		return go;
	}

	public void ForEach(Action<GameObject> action, bool activeOnly)
	{
		foreach (GameObject go in instances.ToArray())
			if (go != null && (!activeOnly || go.activeSelf)) action(go);
	}
}
