using System.Collections.Generic;
using System.Linq;
using Misc;
using UI.Core.Elements;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Core.Layers
{
    /// <summary>
    /// Stacks dialogues above a shared blocker. The newest dialogue is on top, and tapping the
    /// blocker closes it.
    /// </summary>
    public class UIDialogueLayer : UILayer<IUIDialogue>
    {
        public ImageFader Blocker;
        public Button     BlockerBtn;
        public Canvas     BlockerCanvas;

        /// <summary>
        /// Lock stacks keep the blocker shown with no dialogue open. They are reset to zero on
        /// every enable.
        /// </summary>
        public                  int  DisableBlockerFadeStacks { get; private set; }
        public bool BlockerActive { get; private set; }

        List<IUIDialogue> _activeDialogues = new();
        int               _blockerLockStacks;

        public override void VInit()
        {
            base.VInit();

            //Setup blocker
            Blocker.gameObject.SetActive(true);
            Blocker.FadeImmediate(false);
            // The blocker starts hidden and lets clicks through until a dialogue opens.
            Blocker.Images.First().raycastTarget = false;

            BlockerBtn.onClick.AddListener(() =>
            {
                HandleBlockerClick();
            });

            //Register dialog open and close events
            foreach (var element in _elements)
            {
                // The element is captured per loop iteration, so each handler gets its own
                // element.
                element.OnOpenStart += () => HandleOpeningElement(element);
                element.OnCloseStart += () => HandleClosingElement(element);
            }
        }

        void OnEnable()
        {
            _blockerLockStacks = 0;
        }

        public void LockBlocker()
        {
            _blockerLockStacks++;
        }

        public void UnlockBlocker()
        {
            _blockerLockStacks--;
            // Clamped, so extra unlocks cannot leave a negative count that would need more locks
            // later.
            if (_blockerLockStacks < 0)
                _blockerLockStacks = 0;

            if (_blockerLockStacks == 0 && _activeDialogues.Count == 0)
            {
                SetBlocker(false);
            }
        }

        void HandleOpeningElement(IUIElement element)
        {
            // The list order is the open order, and the last entry is the topmost dialogue.
            _activeDialogues.Add((IUIDialogue)element);

            //Active blocker if not already active
            SetBlocker(true);

            //Put blocker to the second last position in hierarchy
            Blocker.transform.SetAsLastSibling();

            //Put connected to element last, so they're on top
            foreach (var connectedElement in element.ConnectedElements)
            {
                // Sibling order sets draw order. The final order is blocker, then connected
                // elements, then the dialogue, so the dialogue is on top.
                connectedElement.gameObject.transform.SetAsLastSibling();
            }

            //Put new dialogue to last position
            element.gameObject.transform.SetAsLastSibling();
        }

        void HandleClosingElement(IUIElement element)
        {
            _activeDialogues.Remove((IUIDialogue)element);

            if (_activeDialogues.Count == 0)
            {
                if (_blockerLockStacks == 0)
                {
                    SetBlocker(false);
                }
                return;
            }

            //Bring next dialog on top
            _activeDialogues.Last().gameObject.transform.SetAsLastSibling();
        }

        void HandleBlockerClick()
        {
            if (_activeDialogues.Count == 0) return;

            //Close latest dialog, that is not waiting for user input
            var toClose = _activeDialogues.Last();

            // Dialogues with PreventAutoClose ignore blocker taps and are not skipped over.
            if (!toClose.PreventAutoClose)
                toClose.Close();
        }

        void SetBlocker(bool active)
        {
            //Fade blocker and allow raycast for clicks
            Blocker.Fade(active);
            // Raycasts follow the active state, so a hidden blocker never eats clicks.
            Blocker.Images.First().raycastTarget = active;

            if (active)
            {
                BlockerActive = true;
            }
            else
            {
                //Delay the deactivation for one frame, otherwise it won't be executed!
                //A dialogue opened meanwhile keeps it active
                this.NextFixedUpdate(() => { BlockerActive = _activeDialogues.Count > 0; });
            }
        }
    }
}
