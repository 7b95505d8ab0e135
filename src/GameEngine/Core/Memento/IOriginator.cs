/*
 * Gives its state out as a memento and takes one back.
 */
namespace GameEngine.Core.Memento
{
    public interface IOriginator
    {
        IMemento GetState();
        void SetState(IMemento state);
    }
}
