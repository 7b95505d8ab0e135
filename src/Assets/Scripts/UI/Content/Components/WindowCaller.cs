/*
 * Opens or closes a window on the main UI, identified by the prefab's runtime type and ExplicitID.
 * Does nothing while Get.MainUI is null.
 */
using UI.Core;
using UnityEngine;

namespace Assets.Scripts.UI.Content.Components
{
    public class WindowCaller : MonoBehaviour
    {
        public UIElementBase TargetWindowPrefab;

        public void OpenTargetWindow()
        {
            Get.MainUI?.Open(TargetWindowPrefab.GetType(), TargetWindowPrefab.ExplicitID);
        }
        public void CloseTargetWindow()
        {
            Get.MainUI?.TryClose(TargetWindowPrefab.GetType(), TargetWindowPrefab.ExplicitID);
        }
    }
}
