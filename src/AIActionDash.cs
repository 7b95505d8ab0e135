/*
 * AI action that performs one dash at a time once its cooldown has passed. It turns the character
 * toward the player, waits the configured delay, sets the next allowed dash time and then starts
 * the dash. PerformAction may be polled every frame, and the stored coroutine handle keeps a
 * second dash from starting while one is pending.
 */
using System.Collections;
using DG.Tweening;
using MoreMountains.CorgiEngine;
using UnityEngine;

public class AIActionDash : AIAction
{
	[SerializeField] private float _actionCooldown;
	[SerializeField] private float _actionDelay;
	private float _nextDashTime;
	private CharacterDash _characterDash;
	private Character _character;
	private Coroutine _dashCoroutine;

	protected override void Initialization()
	{
		_characterDash = gameObject.GetComponent<CharacterDash>();
		_character = gameObject.GetComponent<Character>();
	}
	
	public override void PerformAction()
	{
		if (Time.time >= _nextDashTime)
		{
			if (_dashCoroutine == null)
				_dashCoroutine = StartCoroutine(Dash());
		}
	}

	private IEnumerator Dash()
	{
		Debug.Log("Dash()");
		bool needFacingRight = (GameController.Instance.GetPlayer().transform.position - transform.position).x >= 0;
		// The delay is measured from here, so frames spent turning around count toward it.
		var dashTime = Time.time + _actionDelay;

		while (_character.IsFacingRight != needFacingRight)
		{
			_character.Flip(true);
			yield return null;
		}
		
		while (Time.time < dashTime)
			yield return null;

		// The cooldown counts from the moment the dash starts, not from when the action was first
		// performed.
		_nextDashTime = Time.time + _actionCooldown;
		_characterDash.StartDash();
		
		yield return null;

		_dashCoroutine = null;
	}

	/// <summary>
	/// Disabling stops the coroutine, so its handle is cleared for the next dash.
	/// </summary>
	private void OnDisable()
	{
		_dashCoroutine = null;
	}

	public override void OnEnterState()
	{
		base.OnEnterState();
	}
}
