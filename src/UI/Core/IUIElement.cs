using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI.Core
{
    /// <summary>
    /// What layers and linked elements see of a panel or dialogue.
    /// </summary>
    public interface IUIElement
    {
        event Action OnOpenStart;
        event Action OnCloseStart;

        GameObject gameObject { get; }
        List<IUIElement> ConnectedElements { get; }
        bool OpenedInitially { get; }
        bool PreventAutoClose { get; }
        string ExplicitID { get; }

        void Open(IUIElementProperties properties = null, bool instantly = false);
        void Close(bool instantly = false);
        void AddConnectedElement(IUIElement e);
    }
}
