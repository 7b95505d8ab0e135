/*
 * A single-slot holder that parents one MonoBehaviour under its own transform. Insert fills the
 * empty slot, and Extract empties it and returns the occupant. Each of them runs the virtual hook
 * for subclasses first and then raises the public event.
 */
using UnityEngine;
using System;

namespace GameEngine.Core
{
    public class Container<T> : MonoBehaviour, IContainer<T> where T : MonoBehaviour
    {
        public event Action<T> OnInsertEvent;
        public event Action<T> OnExtractEvent;
        public T Content { get; private set; }

        public void Insert(T content)
        {
            // Null input and a full slot both throw, so a full container must be emptied with
            // Extract before it takes new content.
            if (content != null)
            {
                if (Content == null)
                {
                    Content = content;
                    Content.transform.SetParent(transform);
                    // Places the content at this container's own origin.
                    Content.transform.localPosition = Vector3.zero;
                    OnInsertHandler(Content);
                    SafeCall(OnInsertEvent, Content);
                }
                else
                {
                    throw new Exception("Container is full.");
                }
            }
            else
            {
                throw new NullReferenceException();
            }
        }

        public T Extract()
        {
            // The slot is cleared before the hook and the event run. Listeners already see the
            // container as empty.
            T content = Content;
            Content = default;

            if (content != null)
            {
                // Detaching moves the content back to the scene root. When the container is empty,
                // nothing else runs and default is returned.
                content.transform.SetParent(null);
                OnExtractHandler(content);
                SafeCall(OnExtractEvent, content);
            }

            return content;
        }

        protected virtual void OnInsertHandler(T content) { }

        protected virtual void OnExtractHandler(T content) { }

        private void OnDestroy()
        {
            Content = default;
        }

        private void SafeCall(Action<T> action, T arg)
        {
            if (action != null) action(arg);
        }
    }
}
