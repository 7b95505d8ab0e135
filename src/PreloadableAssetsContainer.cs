/*
 * Drives a group of IPreloadable components from one object's lifecycle. Awake gathers them from
 * the listed objects and, optionally, from this object's hierarchy, and the load and unload
 * triggers then act on the whole group. The list is built only in Awake, so components added later
 * are not included.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PreloadableAssetsContainer : MonoBehaviour
{
	private void Awake()
	{
		foreach (GameObject gameObject in this._objectList)
		{
			if (!(gameObject == null))
			{
				// GetComponent returns a single IPreloadable, so only one is taken from each
				// listed object.
				IPreloadable component = gameObject.GetComponent<IPreloadable>();
				if (component != null)
				{
					this._preloadableList.Add(component);
				}
			}
		}
		if (this._searchInChilds)
		{
			// This search includes inactive objects and this object itself; Contains stops
			// components already taken from the list from being added twice.
			IPreloadable[] componentsInChildren = base.GetComponentsInChildren<IPreloadable>(true);
			for (int j = 0; j < componentsInChildren.Length; j++)
			{
				if (!this._preloadableList.Contains(componentsInChildren[j]))
				{
					this._preloadableList.Add(componentsInChildren[j]);
				}
			}
		}
		if (this._load == LoadTrigger.OnAwake)
		{
			for (int k = 0; k < this._preloadableList.Count; k++)
			{
				// Items that cannot load, such as one with an empty asset path, are skipped; with
				// _restore set to WhenLoaded, each Preload also restores its asset.
				if (this._preloadableList[k].CanLoad())
				{
					this._preloadableList[k].Preload(this._restore == RestoreTrigger.WhenLoaded);
				}
			}
		}
	}
	private void OnEnable()
	{
		if (this._load == LoadTrigger.OnEnable)
		{
			for (int i = 0; i < this._preloadableList.Count; i++)
			{
				if (this._preloadableList[i].CanLoad())
				{
					this._preloadableList[i].Preload(this._restore == RestoreTrigger.WhenLoaded);
				}
			}
		}
	}
	private void OnDisable()
	{
		// Only OnDisable unloads here; nothing in this class handles the OnDestroy trigger.
		if (this._unload == UnloadTrigger.OnDisable)
		{
			for (int i = 0; i < this._preloadableList.Count; i++)
			{
				// Unload runs for every item, with no CanLoad check.
				this._preloadableList[i].Unload();
			}
		}
	}
	[SerializeField]
	private GameObject[] _objectList;
	[SerializeField]
	protected LoadTrigger _load;
	[SerializeField]
	protected UnloadTrigger _unload;
	[SerializeField]
	protected RestoreTrigger _restore;
	[SerializeField]
	private bool _searchInChilds;
	private List<IPreloadable> _preloadableList = new List<IPreloadable>();
}
