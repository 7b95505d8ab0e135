/*
 * Opens or closes UI elements from a scene object. Each listed prefab is looked up in MainUI by
 * its runtime type and explicit id, optionally when this object is enabled or disabled. The
 * prefabs serve only as keys; nothing is instantiated here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.Core.Utilities
{
    public class UICaller : MonoBehaviour
    {
        public bool                  OpenOnEnable;
        public bool                  CloseOnDisable;
        public List<UIElementBase> TargetWindowPrefabs;

        public void OpenTargets()
        {
            foreach (var prefab in TargetWindowPrefabs)
            {
                // The null-conditional skips the call when MainUI is null.
                Get.MainUI?.Open(prefab.GetType(), prefab.ExplicitID);
            }
        }

        public void CloseTargets()
        {
            foreach (var prefab in TargetWindowPrefabs)
            {
              Get.MainUI?.TryClose(prefab.GetType(), prefab.ExplicitID);
            }
        }

        private void OnEnable()
        {
            if (OpenOnEnable)
                OpenTargets();
        }

        private void OnDisable()
        {
            if (CloseOnDisable)
                CloseTargets();
        }
    }
}
