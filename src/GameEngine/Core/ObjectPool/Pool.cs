/*
 * Hands out reusable objects. It takes stored ones from the front of a list and asks the creator
 * for new ones when the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using GameEngine.Core.Memento;

namespace GameEngine.Core.ObjectPool
{
    public class Pool : IPool
    {
        private ICreator _creator;
        private List<IPoolObject> _itemList;

        public Pool(ICreator creator)
        {
            _creator = creator;
            _itemList = new List<IPoolObject>();
        }

        public IPoolObject Pop()
        {
            return Pop(DummyMemento.Instance);
        }

        public IPoolObject Pop(IMemento state)
        {
            IPoolObject item;

            if (_itemList.Count > 0)
            {
                item = _itemList[0];
                _itemList.RemoveAt(0);
                // Only recycled items get OnPoolExit. Freshly created ones receive just SetState.
                item.SetState(state);
                item.OnPoolExit();
            }
            else
            {
                item = _creator.Create();
                item.SetState(state);
            }

            // Records the pool the item was popped from.
            item.LastPool = this;

            return item;
        }

        public T Pop<T>(IMemento state) where T : IPoolObject
        {
            // The cast throws if the item does not implement T.
            return (T)Pop(state);
        }

        public void Push(IPoolObject item)
        {
            item.OnPoolEnter();
            // There is no check for duplicates, so an item pushed twice is stored twice.
            _itemList.Add(item);
        }

        public void Clear()
        {
            // Iterating backwards keeps RemoveAt from shifting entries that have not yet been
            // visited.
            for (int i = _itemList.Count - 1; 0 <= i; i--)
            {
                _itemList[i].Destroy();
                _itemList.RemoveAt(i);
            }
        }
    }
}
