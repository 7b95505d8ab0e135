/*
 * Non-generic MonoBehaviour base shared by all UI elements, so layers can store and drive them
 * without knowing their property type. It holds the inspector flags that layers read, the
 * connected-element list and the current state. Awake forces the Closed state and deactivates the
 * object before VAwake. The Unity callbacks forward to the V hooks, and OnDestroy raises
 * OnRelease.
 */
using System;
using System.Collections.Generic;
using Misc;
using UnityEngine;

namespace UI.Core
{
    public abstract class UIElementBase : MonoBehaviour, IUIElement, IMonoBehaviour, IReleaseTracker
    {
        #region Inspector

        [SerializeField] protected bool   _openedInitially;
        [SerializeField] protected bool   _preventAutoClose;
        /// <summary>
        /// A layer treats "default" like no id and resolves the element only by type.
        /// </summary>
        [SerializeField] protected string _explicitID = "default";

        #endregion

        #region Accessors

        /// <summary>
        /// Holds links in both directions; UIElement clears it on each Open and closes every entry
        /// on Close.
        /// </summary>
        public List<IUIElement> ConnectedElements { get; } = new();
        public event Action OnRelease;

        public UIElementState State { get; protected set; }
        public bool   OpenedInitially => _openedInitially;
        public bool   PreventAutoClose => _preventAutoClose;
        public string ExplicitID => _explicitID;

        #endregion

        #region Events

        public abstract event Action OnOpenStart;

        public abstract event Action OnCloseStart;

        public abstract event Action OnOpenEnd;

        public abstract event Action OnCloseEnd;

        #endregion

        #region Unity

        /// <summary>
        /// Context-menu entries let an element be opened or closed from the inspector while
        /// testing.
        /// </summary>
        [ContextMenu(nameof(Open))]
        void ContextOpen()
        {
            Open();
        }

        [ContextMenu(nameof(Close))]
        void ContextClose()
        {
            Close();
        }

        void Awake()
        {
            State = UIElementState.Closed;
            // Every element starts hidden; the layer reopens the ones flagged OpenedInitially.
            // Because the object is inactive, Start runs only after its first activation.
            gameObject.SetActive(false);
            VAwake();
        }

        void Start()
        {
            VStart();
        }

        void OnDestroy()
        {
            // OnRelease is raised before the subclass hook, so listeners see the element before
            // any subclass cleanup.
            OnRelease?.Invoke();
            VOnDestroy();
        }

        #endregion

        #region Api

        public abstract void Open(IUIElementProperties properties = null, bool instantly = false);
        public abstract void Close(bool instantly = false);

        #endregion

        #region Functionality

        protected virtual void VAwake()
        {
        }

        protected virtual void VStart()
        {
        }

        protected virtual void VOnDestroy()
        {
        }

        #endregion
        
        public void AddConnectedElement(IUIElement e)
        {
            ConnectedElements.Add(e);
        }
    }
}
