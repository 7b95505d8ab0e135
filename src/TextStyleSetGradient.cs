/*
 * Text style that assigns the configured color gradient preset to a text.
 */
using TMPro;

using UnityEngine;
public class TextStyleSetGradient : TextStyleBase
{
    [SerializeField]
    private TMP_ColorGradient _GradientStyle;

    public override void ApplyStyle(TMP_Text textElement)
    {
        textElement.colorGradientPreset = _GradientStyle;
    }
}
