/*
 * Lists the player's saved promocodes. Each enable spawns one view per stored code under Root, and
 * each disable destroys them all, so the list is rebuilt from the current save data every time.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace UI.Content.Components.Gameplay
{
    public class PromocodesGroup : MonoBehaviour
    {
        public PromocodeView ItemPrefab;
        public RectTransform Root;

        private List<PromocodeView> _items = new List<PromocodeView>();
        
        private void OnEnable()
        {
            foreach (ProgressData.Promocode promocode in UserDataController.Instance.SaveUserData.Progress.Promocodes)
            {
                PromocodeView item = Instantiate(ItemPrefab, Root);
                item.Text.text = promocode.Code;
                
                _items.Add(item);
            }
        }

        private void OnDisable()
        {
            foreach (PromocodeView item in _items)
            {
                Destroy(item.gameObject);
            }
            
            // Clearing the list keeps the next disable from destroying views that are already
            // gone.
            _items.Clear();
        }
    }
}
