/*
 * Holds the text element that shows one promocode entry.
 */
using TMPro;
using UnityEngine;

namespace UI.Content.Components.Gameplay
{
    public class PromocodeView : MonoBehaviour
    {
        public TMP_Text Text;
    }
}
