using GameEngine.Core.Memento;

namespace GameEngine.Core.ObjectPool
{
    public interface IPoolObject : IOriginator
    {
        /// <summary>
        /// The pool that last handed the object out; it goes back there.
        /// </summary>
        IPool LastPool { get; set; }

        void OnPoolEnter();
        void OnPoolExit();
        void Destroy();
    }
}
