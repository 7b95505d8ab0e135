/*
 * A memento whose Restore does nothing. It serves as the state for pool pops that carry no real
 * state.
 */
using UnityEngine;

namespace GameEngine.Core.Memento
{
    public class DummyMemento : IMemento
    {
        private static DummyMemento _instance;
        public static DummyMemento Instance
        {
            get
            {
                // Created lazily on first access and then shared.
                if (_instance == null)
                {
                    _instance = new DummyMemento();
                }

                return _instance;
            }
        }

        public void Restore(IOriginator originator) { }
    }
}
