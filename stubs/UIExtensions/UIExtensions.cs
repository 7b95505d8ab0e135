// Stand-in for the Unity UI Extensions (UnityEngine.UI.Extensions): page snapping scroll view and shine effect (plain).
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class ScrollSnap : MonoBehaviour, IBeginDragHandler
    {
        public delegate void PageSnapChange(int page);
        public event PageSnapChange onPageChange;
        public event Action onBeginDrag;
        int page;

        public int CurrentPage() => page;

        // Moves to the page and reports it.
        public void ChangePage(int page)
        {
            this.page = page;
            onPageChange?.Invoke(page);
        }

        public void OnBeginDrag(PointerEventData eventData) => onBeginDrag?.Invoke();
    }

    public class ShineEffector : MonoBehaviour
    {
        public float YOffset { get; set; }
    }
}
