/*
 * Text style that sets the text's color to the configured color.
 */
using TMPro;

using UnityEngine;
using UnityEngine.UI;

public class TextStyleColor : TextStyleBase
{
    public Color color;

    public override void ApplyStyle(TMP_Text textElement)
    {
        textElement.color = color;
    }
}
