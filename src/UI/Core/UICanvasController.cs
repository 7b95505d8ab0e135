using System;
using UI.Core.Elements;
using UI.Core.Layers;
using UnityEngine;

namespace UI.Core
{
    /// <summary>
    /// Entry point of the main UI: opens and closes panels and dialogues through the layer that
    /// holds them.
    /// </summary>
    public class UICanvasController : MonoBehaviour
    {
        public UIPanelLayer    PanelLayer;
        public UIDialogueLayer DialogueLayer;

        /// <summary>
        /// Both layers build their elements in Awake, so other objects can open them from Start.
        /// </summary>
        void Awake()
        {
            PanelLayer.Init();
            DialogueLayer.Init();
        }

        public T OpenPanel<T>() where T : IUIPanel
        {
            return PanelLayer.Open<T>();
        }

        public T OpenDialogue<T>() where T : IUIDialogue
        {
            return DialogueLayer.Open<T>();
        }

        /// <summary>
        /// Null when neither layer holds an element of the type.
        /// </summary>
        public IUIElement Open(Type type, string explicitId = null)
        {
            return PanelLayer.Open(type, explicitId) ?? DialogueLayer.Open(type, explicitId);
        }

        public IUIElement TryClose(Type type, string explicitId = null)
        {
            return PanelLayer.Close(type, explicitId) ?? DialogueLayer.Close(type, explicitId);
        }
    }
}
