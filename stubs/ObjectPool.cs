// Stand-in for the object pool behind Spawn and Recycle, which can't be had here: it keeps no
// pool, it copies the prefab and destroys the copy.
using UnityEngine;

public static class ObjectPool
{
	//a new active copy of the prefab: Awake and OnEnable now, Start before its first Update
	public static T Spawn<T>(this T prefab) where T : Component
	{
		GameObject copy = Object.Instantiate(prefab.gameObject);
		copy.SetActive(true);
		return copy.GetComponent<T>();
	}

	//out of play: OnDisable, then gone
	public static void Recycle<T>(this T component) where T : Component
	{
		Object.Destroy(component.gameObject);
	}
}
