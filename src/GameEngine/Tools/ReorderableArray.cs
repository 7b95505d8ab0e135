using System;
using System.Collections.Generic;

namespace GameEngine.Tools
{
    /// <summary>
    /// A list the inspector can show and reorder; subclass it with a concrete T to serialize it.
    /// </summary>
    [Serializable]
    public class ReorderableArray<T>
    {
        public List<T> array = new List<T>();
    }
}
