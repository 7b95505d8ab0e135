/// <summary>
/// Persist is true, so its level-ups are permanent rather than timed.
/// </summary>
public class BoosterStamina : Booster
{
    private CharacterHardy _ability;
    public override bool Persist => true;
    
    public BoosterStamina(int amount, ICharacter target) : base(BoosterId.Stamina, amount, target)
    {
    }

    /// <summary>
    /// The ability is only looked up here, so RefreshTarget must run before Use. A new target gets
    /// the levels that the previous one still had.
    /// </summary>
    public override void RefreshTarget(ICharacter target)
    {
        base.RefreshTarget(target);
        CharacterHardy previous = _ability;
        _ability = target.gameObject.GetComponent<CharacterHardy>();

        if (previous is object && previous != _ability)
            for (int i = 0; i < previous.Level; i++)
                _ability.UpAbilityLevel();
    }

    public override void Use()
    {
        if (Amount >= ResourceManager.GetGameSettings().BoosterStarUsableAmount)
        {
            Amount -= ResourceManager.GetGameSettings().BoosterStarUsableAmount;
            // Each paid use raises the ability level by one.
            _ability.UpAbilityLevel();
            _active = true;
        }
    }
}
