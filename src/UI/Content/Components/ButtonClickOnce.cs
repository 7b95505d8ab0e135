/*
 * Makes a button unclickable after its first click, and by default clickable again each time the
 * object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Content.Components
{
    public class ButtonClickOnce : MonoBehaviour
    {
        public Button Button;
        public bool InteractableAgainAfterEnable = true;
        private void Reset()
        {
            // Editor reset fills Button from the same object.
            Button = GetComponent<Button>();
        }

        private void Awake()
        {
            Button.onClick.AddListener(() =>
            {
                Button.interactable = false;
            });
        }

        private void OnEnable()
        {
            if (InteractableAgainAfterEnable)
            {
                Button.interactable = true;
            }
        }
    }
}
