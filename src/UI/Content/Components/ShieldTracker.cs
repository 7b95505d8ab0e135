/*
 * Draws the invincibility booster as a row of lightning icons plus a shield icon, and redraws on
 * booster update events received while enabled.
 */
using GameEngine.Events;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Content.Components
{
	public class ShieldTracker : UIObject<Booster>, EventListener<Booster.UpdateEvent>
	{
		[SerializeField] private Image[] _lightnings;
		[SerializeField] private Image _shield;

		private void OnEnable()
		{
			EventRegister.EventStartListening(this);
		}
		
		private void OnDisable()
		{
			EventRegister.EventStopListening(this);
		}

		protected override void OnOriginSet()
		{
			base.OnOriginSet();
			
			UpdateState();
		}

		private void UpdateState()
		{
			for (int i = 0; i < _lightnings.Length; i++)
			{
				// Icon i shows while Amount is greater than i, or always while the booster is
				// active; with Amount 2 and four icons, only the first two show.
				_lightnings[i].enabled = Origin.Amount > i || Origin.IsActive;
			}

			_shield.enabled = Origin.IsActive;
		}

		public void OnEvent(Booster.UpdateEvent evt)
		{
			if (evt.Booster.Id == BoosterId.Invincibility)
			{
				// A different invincibility booster becomes the new Origin; an update to the
				// current one redraws directly.
				if (Origin != evt.Booster)
				{
					Origin = evt.Booster;
				}
				else
				{
					UpdateState();
				}
			}
		}
	}
}
