using System;

namespace GameEngine.Core
{
    public interface IContainer<T>
    {
        event Action<T> OnInsertEvent;
        event Action<T> OnExtractEvent;
        T Content { get; }

        void Insert(T content);
        T Extract();
    }
}
