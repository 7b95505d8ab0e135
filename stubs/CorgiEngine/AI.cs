// Stand-in for the platformer kit (Corgi Engine): the AI brain and its actions.
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// One state made of the AIActions on this object. While active, each frame it performs every
    /// enabled action; on the first active frame it first gives each action Initialization and
    /// OnEnterState. The character turns it off when it dies.
    /// </summary>
    public class AIBrain : MonoBehaviour
    {
        public bool BrainActive = true;

        protected List<AIAction> _actions;

        protected virtual void Update()
        {
            if (!BrainActive) return;
            if (_actions == null)
            {
                _actions = new List<AIAction>(GetComponents<AIAction>());
                foreach (AIAction action in _actions) action.InitializeOnce();
                foreach (AIAction action in _actions) action.OnEnterState();
            }
            foreach (AIAction action in _actions.ToArray())
                if (action != null && action.enabled) action.PerformAction();
        }
    }

    public abstract class AIAction : MonoBehaviour
    {
        private bool _initialized;

        internal void InitializeOnce()
        {
            if (_initialized) return;
            _initialized = true;
            Initialization();
        }

        protected virtual void Initialization() { }
        public abstract void PerformAction();
        public virtual void OnEnterState() { }
    }
}
