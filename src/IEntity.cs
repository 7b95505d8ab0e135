/// <summary>
/// Base entity contract with one Despawn method; ICharacter extends it and IPortal accepts it.
/// </summary>
public interface IEntity
{
    void Despawn();
}
