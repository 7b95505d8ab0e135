/*
 * Plays an assigned clip at the world origin on the UI audio group when the button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Content.Components
{
    public class UIClickSound : MonoBehaviour
    {
        public AudioClip Clip;
        public Button Button;

        private void Awake()
        {
            Button.onClick.AddListener(PlaySound);
        }

        private void Reset()
        {
            // Editor reset fills Button from the same object.
            Button = GetComponent<Button>();
        }

        public void PlaySound()
        {
            global::Core.Sound.SoundManager.Instance.PlaySound(Clip, Vector3.zero, global::Core.Sound.AudioGroup.UI);
        }
    }
}
