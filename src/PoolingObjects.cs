using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of copies of one prefab: Spawn reuses an inactive copy and makes a new one only when none is free.
/// </summary>
public class PoolingObjects : MonoBehaviour {
	public GameObject prefab;

	private List<GameObject> pool = new List<GameObject>();

	public GameObject Spawn(Vector3 position) {
		return Spawn(position, Quaternion.identity);
	}

	public GameObject Spawn(Vector3 position, Quaternion rotation) {
		GameObject obj = pool.Find(o => !o.activeSelf);
		if (obj == null) {
			obj = Instantiate(prefab, position, rotation) as GameObject;
			obj.SetActive(false);
			obj.transform.parent = transform;
			pool.Add(obj);
		}
		obj.transform.position = position;
		obj.transform.rotation = rotation;
		obj.SetActive(true);
		return obj;
	}
}
