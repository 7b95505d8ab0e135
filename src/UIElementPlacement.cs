/*
 * Holds an inspector-set list of RectTransforms named positions.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIElementPlacement : MonoBehaviour
{
    public RectTransform[] positions;
}
