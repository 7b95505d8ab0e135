/*
 * Marks this object's RectTransform for a layout rebuild every frame, in edit mode as well.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LayoutGroupUpdater : MonoBehaviour
{
    private RectTransform _rectTransform;

    void Start()
    {
        _rectTransform = this.transform as RectTransform;
    }

    void Update()
    {
        LayoutRebuilder.MarkLayoutForRebuild(_rectTransform);
    }
}
