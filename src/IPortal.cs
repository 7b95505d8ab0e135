/// <summary>
/// Portal contract with Enter and Exit methods, each taking an IEntity argument.
/// </summary>
public interface IPortal
{
    void Enter(IEntity ent);
    void Exit(IEntity ent);
}
