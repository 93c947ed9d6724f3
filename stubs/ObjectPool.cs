// Stand-in for the object pool behind Spawn and Recycle, which can't be had here: Recycle puts an
// object out of play and keeps it, Spawn brings a kept copy of the prefab back, or a new one.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
	static Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
	static Dictionary<GameObject, Queue<GameObject>> kept = new Dictionary<GameObject, Queue<GameObject>>();

	//an active copy of the prefab: a kept one gets OnEnable again, a new one Awake and OnEnable,
	//and Start before its first Update
	public static T Spawn<T>(this T prefab) where T : Component
	{
		Queue<GameObject> copies;
		GameObject copy = null;
		if (kept.TryGetValue(prefab.gameObject, out copies)) {
			while (copies.Count > 0 && !Engine.objects.Contains(copy = copies.Dequeue())) {
				copy = null;
			}
		}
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
		GameObject copy = component.gameObject;
		if (copy.activeSelf) {
			copy.SetActive(false);
			if (!kept.ContainsKey(prefabOf[copy])) {
				kept[prefabOf[copy]] = new Queue<GameObject>();
			}
			kept[prefabOf[copy]].Enqueue(copy);
		}
	}
}
