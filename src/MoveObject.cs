/*
 * Moves its object in a straight world-space line each frame, adds acceleration to the speed, and
 * calls Despawn once the object is farther than _maxDistance from where it started. The start
 * point and direction are captured on the first Movement call. Subclasses can override Movement or
 * Despawn.
 */
using UnityEngine;

public class MoveObject : MonoBehaviour
{
	[SerializeField]
	protected Vector3 _startDirection = Vector3.right;
	[SerializeField]
	protected float _speed = 40;
	[SerializeField]
	protected float _maxDistance = 20;
	[SerializeField]
	protected float _acceleration = 0f;

	protected Vector3 _movement;
	protected Vector3 _direction;
	protected Vector3 _startPoint;
	protected bool _started = false;


	void Update()
	{
		Movement();
	}

	protected virtual void Movement()
	{
		if (!_started)
		{
			_startPoint = transform.position;
			_direction = _startDirection;
			_started = true;
		}
		
		// _speed is in tenths of a unit per second: 40 moves 4 units per second along
		// _startDirection, scaled by the direction's length if it is not normalised.
		_movement = _direction * (_speed / 10f) * Time.deltaTime;
		transform.Translate(_movement, Space.World);
		_speed += _acceleration * Time.deltaTime;

		// A _maxDistance of zero or less turns the range check off. Comparing squared distances
		// avoids a square root.
		if (_maxDistance > 0)
		{
			if ((transform.position - _startPoint).sqrMagnitude > _maxDistance * _maxDistance)
			{
				Despawn();
			}
		}
	}

	protected virtual void Despawn()
	{
		Destroy(gameObject);
	}
}
