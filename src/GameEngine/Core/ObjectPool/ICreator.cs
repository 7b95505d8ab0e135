/*
 * Declares a factory method that makes a pool object.
 */
namespace GameEngine.Core.ObjectPool
{
    public interface ICreator
    {
        IPoolObject Create();
    }
}
