/*
 * Creation helpers that announce each object they make through the OnInstantiate event. An empty
 * GameObject is announced right after it is created. A prefab copy is first placed, named and
 * parented, and the shorter overloads default to the world origin, identity rotation and no
 * parent.
 */
using System;
using UnityEngine;

public static class Instantiator
{
	/// <summary>
	/// Raised after position, rotation, name and parent are set, for every object created here.
	/// </summary>
	public static event Action<UnityEngine.Object, Transform> OnInstantiate;

	public static GameObject InstantiateGO(string name)
	{
		var newGO = new GameObject(name);
		OnInstantiate?.Invoke(newGO, newGO.transform);
		
		return newGO;
	}
	
	public static T Instantiate<T>(T prefab) where T : UnityEngine.Object 
	{
		return Instantiate(prefab, Vector3.zero, Quaternion.identity, null);
	}

	public static T Instantiate<T>(T prefab, Vector3 position) where T : UnityEngine.Object
	{
		return Instantiate(prefab, position, Quaternion.identity, null);
	}

	public static T Instantiate<T>(T prefab, Vector3 position, Quaternion rotation) where T : UnityEngine.Object
	{
		return Instantiate(prefab, position, rotation, null);
	}

	public static T Instantiate<T>(T prefab, Vector3 position, Quaternion rotation, Transform parent) where T : UnityEngine.Object
	{
		T result = UnityEngine.Object.Instantiate(prefab);
		
		// A GameObject uses its own transform; any other result is treated as a Component.
		Transform resultTransform = result is GameObject gameObject 
			? gameObject.transform : 
			(result as Component).transform;

		resultTransform.position = position;
		resultTransform.rotation = rotation;
		// Naming the transform renames its GameObject, so the copy keeps the prefab's name instead
		// of Unity's (Clone) suffix.
		resultTransform.name = prefab.name;
		// SetParent keeps the world position and rotation just set, so under a parent they still
		// act as world values, not local ones.
		resultTransform.SetParent(parent);

		OnInstantiate?.Invoke(result, resultTransform);
		return result;
	}
}
