/*
 * Repeatedly instantiates a prefab at this point, facing characters left or right, and exposes its
 * position and direction as a spawn point; a positive limit caps how many spawned objects may
 * exist at once.
 */
using System.Collections;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;

public class Spawn : MonoBehaviour, ISpawnPoint
{
    [SerializeField] private GameObject _spawnObject;
    [SerializeField] private bool _rightDirection;
    [SerializeField] private float _spawnDelay;
    [SerializeField] private int _spawnLimit;

    private List<GameObject> _spawnedList;
    
    public Vector3 Direction => _rightDirection ? Vector3.right : Vector3.left;

    public Vector3 Position => transform.position;

    private void Awake()
    {
        _spawnedList = new List<GameObject>(Mathf.Max(0, _spawnLimit));
        StartCoroutine(CheckSpawn());
    }

    private IEnumerator CheckSpawn()
    {
        WaitForSeconds wait = new WaitForSeconds(_spawnDelay);
        while (true)
        {
            yield return wait;
            if (_spawnLimit > 0)
            {
                // Destroyed objects compare equal to null in Unity, so this drops them and frees
                // their slots.
                _spawnedList.RemoveAll(x => x == null);
                if (_spawnedList.Count >= _spawnLimit) continue;
            }
            var newObj = Instantiate(_spawnObject, gameObject.transform.position, Quaternion.identity);
            _spawnedList.Add(newObj);
            if (newObj.GetComponent<Character>()) newObj.GetComponent<Character>().Face(_rightDirection ? Character.FacingDirections.Right : Character.FacingDirections.Left);
            // A second wait follows each spawn: with a delay of 1, spawns come at most every 2
            // seconds, while a check that finds the limit reached retries after 1.
            yield return wait;
        }
    }
} 
