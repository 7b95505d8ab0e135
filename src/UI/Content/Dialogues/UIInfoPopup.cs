/*
 * Simple popup with a title and a button caption that closes when its button is accepted.
 */
using TMPro;
using UI.Core;
using UnityEngine;

namespace UI.Content.Dialogues
{
    public class UIInfoPopup : UIBaseDialogue
    {
        public TMP_Text titleTextElement;
        public TMP_Text buttonTextElement;

        public void SetText(string titleText, string buttonText)
        {
            // Null or empty strings, and unassigned elements, leave whatever text is already
            // shown.
            if (titleTextElement && !string.IsNullOrEmpty(titleText))
            {
                titleTextElement.text = titleText;
            }

            if (buttonTextElement && !string.IsNullOrEmpty(buttonText))
            {
                buttonTextElement.text = buttonText;
            }
        }
        
        public void OnAcceptButtonClick()
        {
            Close();
        }
    }
}
