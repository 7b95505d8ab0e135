/*
 * Text style that turns the vertex color gradient of a text on or off according to _value.
 */
using TMPro;

using UnityEngine;
public class TextStyleEnableGradient : TextStyleBase
{
    [SerializeField]
    private bool _value = false;

    public override void ApplyStyle(TMP_Text textElement)
    {
        textElement.enableVertexGradient = _value;
    }
}
