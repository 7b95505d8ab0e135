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
    /// The ability is only looked up here, so RefreshTarget must run before Use.
    /// </summary>
    public override void RefreshTarget(ICharacter target)
    {
        base.RefreshTarget(target);
        _ability = target.gameObject.GetComponent<CharacterHardy>();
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
