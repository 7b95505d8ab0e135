/*
 * Base booster holding an id, an amount and a target, with an active flag that Use sets and Stop
 * clears. CreateBooster picks the stamina or invincibility subclass by id and falls back to this
 * plain type.
 */
using UnityEngine;

public class Booster : IBooster<BoosterId, ICharacter>
{
	public struct UpdateEvent
	{
		public Booster Booster;
	}

	protected bool _active;
	
	public BoosterId Id { get; private set; }
    
	public virtual ICharacter Target { get; private set; }
    
	public virtual int Amount { get; set; }
    
	public virtual bool Persist => false;

	public bool IsActive => _active;

	public Booster(BoosterId id, int amount, ICharacter target)
	{
		Id = id;
		Amount = amount;
		Target = target;
		
		// RefreshTarget is virtual and called from this constructor, so a subclass override runs
		// before that subclass's own constructor body.
		RefreshTarget(target);
	}

	public virtual bool CanUse()
	{
		return Target != null && Amount > 0;
	}

	public virtual void Use()
	{
		_active = true;
	}

	public virtual void Stop()
	{
		_active = false;
	}

	public virtual void Update()
	{
	}

	public virtual void RefreshTarget(ICharacter target)
	{
		
	}

	public static Booster CreateBooster(BoosterId id, int amount, ICharacter target)
	{
		if (id == BoosterId.Stamina)
			return new BoosterStamina(amount, target);
		if (id == BoosterId.Invincibility)
			return new BoosterInvincibility(amount, target);

		return new Booster(id, amount, target);
	}
}
