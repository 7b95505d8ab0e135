/*
 * Grants timed invincibility by spending booster amount and driving the character's invincibility
 * component every frame. Use deducts the configured cost, starts or extends an end time, and marks
 * the booster active. Update pushes the remaining time to the component, permits the ability until
 * that time passes, and then calls Stop. Use and Stop both raise an UpdateEvent carrying this
 * booster.
 */
using GameEngine.Events;
using UnityEngine;

public class BoosterInvincibility : Booster
{
    private CharacterInvincibility _ability;
    private float _endTime;
    
    public BoosterInvincibility(int amount, ICharacter target) : base(BoosterId.Invincibility, amount, target)
    {
        _ability = target.gameObject.GetComponent<CharacterInvincibility>();
    }

    public override void RefreshTarget(ICharacter target)
    {
        base.RefreshTarget(target);
        _ability = target.gameObject.GetComponent<CharacterInvincibility>();
    }

    public override void Use()
    {
        if (Amount >= ResourceManager.GetGameSettings().BoosterInvincibilityUsableAmount)
        {
            Amount -= ResourceManager.GetGameSettings().BoosterInvincibilityUsableAmount;
            
            // While a run is still going, the duration is added to the existing end. For example,
            // with the end at 12, now at 10 and a duration of 5, the new end is 17, not 15.
            if (Time.time < _endTime)
                _endTime += ResourceManager.GetGameSettings().BoosterInvincibilityDuration;
            else
                _endTime = Time.time + ResourceManager.GetGameSettings().BoosterInvincibilityDuration;
            
            _active = true;
        }
        
        // Raised even when the amount was too low to spend.
        EventManager.TriggerEvent(new UpdateEvent {Booster = this});
    }

    public override void Update()
    {
        if (!_active)
            return;
        
        // On the frame the end passes, this value can be negative before Stop runs.
        _ability.SetAbilityTimeLeft(_endTime - Time.time);
        _ability.AbilityPermitted = Time.time < _endTime;

        if (!_ability.AbilityPermitted)
            Stop();
    }

    public override void Stop()
    {
        base.Stop();
        EventManager.TriggerEvent(new UpdateEvent {Booster = this});
    }
}
