/*
 * Hands out pool objects, optionally restored from a memento, and takes them back.
 */
using GameEngine.Core.Memento;

namespace GameEngine.Core.ObjectPool
{
    public interface IPool
    {
        IPoolObject Pop();
        IPoolObject Pop(IMemento state);
        T Pop<T>(IMemento state) where T : IPoolObject;
        void Push(IPoolObject item);
    }
}
