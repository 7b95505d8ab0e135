/*
 * Holds a set of images for a toggle; no behavior is defined here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Content.Components
{
    public class UICustomToggle : MonoBehaviour
    {
        public Image[] Images;
    }
}
