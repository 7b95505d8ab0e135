/*
 * AI action that instantiates a prefab at its own position on a randomized schedule. The first
 * spawn waits between the spawn bounds, counted from initialization or state entry, and each later
 * spawn waits between the respawn bounds. A positive limit caps how many spawned objects exist at
 * once.
 */
using System;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;

public class AIActionSpawnObject : AIAction
{
	[SerializeField] private GameObject _spawnObject;
	[SerializeField] private float _spawnDelayMin;
	[SerializeField] private float _spawnDelayMax;
	[SerializeField] private float _respawnDelayMin;
	[SerializeField] private float _respawnDelayMax;
	[SerializeField] private bool _rightDirection;
	[SerializeField] private int _spawnLimit;

	private List<GameObject> _spawnedList;
	private float _nextSpawnTime;
	
	protected override void Initialization()
	{
		_spawnedList = new List<GameObject>(Mathf.Max(0, _spawnLimit));
		_nextSpawnTime = Time.time + UnityEngine.Random.Range(_spawnDelayMin, _spawnDelayMax);
	}

	public override void PerformAction()
	{
		if (Time.time < _nextSpawnTime)
			return;
             
		// The timer advances even when the limit blocks the spawn, so a freed slot is refilled
		// only at the next scheduled time.
		_nextSpawnTime = Time.time + UnityEngine.Random.Range(_respawnDelayMin, _respawnDelayMax);
		TrySpawn();
	}

	private void TrySpawn()
	{
		if (_spawnLimit > 0)
		{
			// Destroyed objects compare equal to null in Unity, so pruning them frees their slots.
			_spawnedList.RemoveAll(x => x == null);
			if (_spawnedList.Count >= _spawnLimit)
				return;
		}
		
		var obj = Instantiate(_spawnObject, transform.position, Quaternion.identity);
		_spawnedList.Add(obj);
		if (obj.GetComponent<Character>())
			obj.GetComponent<Character>().Face(_rightDirection ? Character.FacingDirections.Right : Character.FacingDirections.Left);
	}

	public override void OnEnterState()
	{
		base.OnEnterState();
		_nextSpawnTime = Time.time + UnityEngine.Random.Range(_spawnDelayMin, _spawnDelayMax);
	}
}
