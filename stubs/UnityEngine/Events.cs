// Stand-in for the game engine (Unity): UnityEngine.Events (UnityEvent, UnityAction), persistent and run-time listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // A persistent call is what the editor wires and saves: a target object and a method name.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    // Persistent calls are serialized (a copy calls the copied targets); listeners added at run time
    // are not, so a copy starts without them.
    // Invoke calls the listeners present when it starts; changes during the call apply next time.
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<UnityAction> _calls;
        List<UnityAction> Calls => _calls ??= new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) Calls.Add(call); }
        public void RemoveListener(UnityAction call) { int i = Calls.LastIndexOf(call); if (i >= 0) Calls.RemoveAt(i); }
        // Host side: wires a listener as the editor would, saved with the scene or prefab.
        public void AddPersistentListener(Object target, string methodName) => m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });

        public void Invoke()
        {
            foreach (var p in m_PersistentCalls.ToArray())
                if (p.target != null)
                    p.target.GetType().GetMethod(p.methodName, Type.EmptyTypes)?.Invoke(p.target, null);
            foreach (var c in Calls.ToArray()) c();
        }
    }
}
