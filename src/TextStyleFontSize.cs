/*
 * Text style that sets the font size of a text to fontSize.
 */
using TMPro;

public class TextStyleFontSize : TextStyleBase
{
    public int fontSize;

    public override void ApplyStyle(TMP_Text textElement)
    {
        textElement.fontSize = fontSize;
    }
}
