/*
 * Generic base for UI elements that run their own open and close transitions. Open and Close set
 * the transition state, trigger each UIAnimation, and schedule the end callback after the longest
 * animation duration or an override. They then cascade to connected elements, raise the start
 * events and hand off to VOpen or VClose. The end callbacks set the final state and raise the end
 * events, and on close they deactivate the GameObject. Each OnNext event fires once and is then
 * cleared.
 */
using System;
using System.Linq;
using UI.Core.Animation;
using UnityEngine;

namespace UI.Core
{
    public abstract class UIElement<T> : UIElementBase where T : IUIElementProperties
    {
        public UIAnimation[]             UIAnimations;
        /// <summary>
        /// When set, DefaultOpenDuration times the transition instead of the longest animation.
        /// </summary>
        public bool                      OverrideOpenDuration;
        public bool                      OverrideCloseDuration;
        public float                     DefaultOpenDuration  = 0.5f;
        public float                     DefaultCloseDuration = 0.5f;
        public UIElementBase[]           SubElementPrefabs;
        /// <summary>
        /// Public so Unity can serialize it; assigning this field directly skips OnPropertiesSet,
        /// which only the Properties setter calls.
        /// </summary>
        public T                         _properties;
        
        public T Properties
        {
            get => _properties;
            set
            {
                _properties = value;
                OnPropertiesSet();
            }
        }

        private Coroutine _openCloseRoutine;

        protected virtual void OnPropertiesSet()
        {
        }
        
        public override event Action OnOpenStart;
        public override event Action OnCloseStart;
        public override event Action OnOpenEnd;
        public override event Action OnCloseEnd;
        public event Action           OnNextCloseStart;
        public event Action           OnNextOpenStart;
        public event Action           OnNextOpenEnd;
        public event Action           OnNextCloseEnd;

        public sealed override void Open(IUIElementProperties properties = null, bool instantly = false)
        {
            // Repeated opens are ignored, but opening during TransitionClose goes ahead and
            // cancels the pending close callback.
            if (State == UIElementState.Opened || State == UIElementState.TransitionOpen)
                return;
            
            // The list is rebuilt on every open from SubElementPrefabs below.
            ConnectedElements.Clear();
            
            gameObject.SetActive(true);
            // The cast throws if the properties are not a T. Open assigns the field directly, so
            // OnPropertiesSet does not run.
            _properties = (T)properties;

            // Stopping a pending close stops it from deactivating the object after this reopen.
            if (_openCloseRoutine != null)
            {
                StopCoroutine(_openCloseRoutine);
                _openCloseRoutine = null;
            }

            // With instantly, the state reaches Opened and the end events fire before the
            // animations start and before OnOpenStart.
            if (instantly)
                OnOpenTransitionEnd();
            else
            {
                State = UIElementState.TransitionOpen;

                // The coroutine handle is kept so a later Close or Open can stop this callback.
                _openCloseRoutine = this.After(GetOpenDuration(), OnOpenTransitionEnd);
            }
            
            foreach (var uiAnimation in UIAnimations)
            {
                uiAnimation.Trigger(UIAnimationTrigger.Open);
                if (instantly)
                    uiAnimation.EndInstantly();
            }

            foreach (var subElement in SubElementPrefabs)
            {
                // Sub-elements are opened by runtime type and explicit id, then linked both ways,
                // so closing either one closes the other.
                var opened = Get.MainUI.Open(subElement.GetType(), subElement.ExplicitID);
                opened.AddConnectedElement(this);
                AddConnectedElement(opened);
            }

            OnOpenStart?.Invoke();
            OnNextOpenStart?.Invoke();
            // One-shot: subscribers are dropped after a single open.
            OnNextOpenStart = null;

            VOpen(properties, instantly);
        }
        
        public sealed override void Close(bool instantly = false)
        {
            if (State == UIElementState.Closed || State == UIElementState.TransitionClose)
                return;
            
            if (instantly)
                OnCloseTransitionEnd();
            else
            {
                State = UIElementState.TransitionClose;
                // Stopping the pending open callback prevents it from setting the state back to
                // Opened during the close.
                if (_openCloseRoutine != null)
                {
                    StopCoroutine(_openCloseRoutine);
                    _openCloseRoutine = null;
                }
                _openCloseRoutine = this.After(GetCloseDuration(), OnCloseTransitionEnd);
            }
            
            foreach (var uiAnimation in UIAnimations)
            {
                uiAnimation.Trigger(UIAnimationTrigger.Close);
                if (instantly)
                    uiAnimation.EndInstantly();
            }

            //Close all connected elements automatically
            foreach (var connectedElement in ConnectedElements)
            {
                // Links are mutual, so each connected element calls Close back on this element;
                // the guard at the top returns because the state is already TransitionClose or
                // Closed.
                connectedElement.Close(instantly);
            }

            OnCloseStart?.Invoke();
            OnNextCloseStart?.Invoke();
            OnNextCloseStart = null;

            VClose(instantly);
        }

        protected virtual void VOpen(IUIElementProperties properties, bool instantly)
        {
        }

        protected virtual void VClose(bool instantly)
        {
        }

        private void OnOpenTransitionEnd()
        {
            State = UIElementState.Opened;
            OnOpenEnd?.Invoke();
            OnNextOpenEnd?.Invoke();
            OnNextOpenEnd = null;
        }

        private void OnCloseTransitionEnd()
        {
            State = UIElementState.Closed;
            OnCloseEnd?.Invoke();
            OnNextCloseEnd?.Invoke();
            OnNextCloseEnd = null;
            // Deactivation comes last, after listeners have run; Open reactivates the object.
            gameObject.SetActive(false);
        }

        public float GetOpenDuration()
        {
            var value = DefaultOpenDuration;
            // The longest animation decides the duration, e.g. animations of 0.3 and 0.5 s give
            // 0.5 s; with no animations the default is used.
            if (!OverrideOpenDuration && UIAnimations.Length > 0)
                value = UIAnimations.Max(uiAnimation => uiAnimation.GetInDuration());
            return value;
        }

        public float GetCloseDuration()
        {
            var value = DefaultCloseDuration;
            if (!OverrideCloseDuration && UIAnimations.Length > 0)
                value = UIAnimations.Max(uiAnimation => uiAnimation.GetOutDuration());
            return value;
        }
    }
}
