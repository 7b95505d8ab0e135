namespace GameEngine.Core.Memento
{
    /// <summary>
    /// A saved state that writes itself back into its originator.
    /// </summary>
    public interface IMemento
    {
        void Restore(IOriginator originator);
    }
}
