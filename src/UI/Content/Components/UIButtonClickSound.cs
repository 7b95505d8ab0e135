/*
 * Plays the shared button click sound from game settings on the UI audio group whenever the button
 * is clicked.
 */
using Core.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Content.Components
{
    public class UIButtonClickSound : MonoBehaviour
    {
        public Button Button;

        private void Awake()
        {
            Button.onClick.AddListener(PlaySound);
        }

        private void Reset()
        {
            // Editor reset takes the first Button on this object or its children.
            Button = GetComponentInChildren<Button>();
        }

        public void PlaySound()
        {
            SoundManager.Instance.PlaySound(ResourceManager.GetGameSettings().Audio.ButonClick, Vector3.zero, AudioGroup.UI);
        }
    }
}
