/// <summary>
/// UI pooling contract with parameterless Reset and InitPool methods that implementers provide.
/// </summary>
public interface IPoolableUIObject
{
    void Reset();

    void InitPool();
}
