// Stand-in for the object pool behind Spawn and Recycle, which can't be had here: Recycle puts an
// object out of play and keeps it, Spawn brings a kept copy of the prefab back, or a new one.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ObjectPool
{
	//every copy made, and its prefab; the inactive ones are kept for the next Spawn
	static Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

	//an active copy of the prefab: a kept one gets OnEnable again, a new one Awake and OnEnable,
	//and Start before its first Update
	public static T Spawn<T>(this T prefab) where T : Component
	{
		GameObject copy = prefabOf.FirstOrDefault(p => p.Value == prefab.gameObject && !p.Key.activeSelf).Key;
		if (copy == null) {
			copy = Object.Instantiate(prefab.gameObject);
			prefabOf[copy] = prefab.gameObject;
		}
		copy.SetActive(true);
		return copy.GetComponent<T>();
	}

	//out of play: OnDisable, then kept for the next Spawn of its prefab
	public static void Recycle<T>(this T component) where T : Component
	{
		component.gameObject.SetActive(false);
	}
}
