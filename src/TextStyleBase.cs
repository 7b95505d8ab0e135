/*
 * Base for text style assets, each applying its change to a given TMP_Text.
 */
using TMPro;

using UnityEngine;

public abstract class TextStyleBase : ScriptableObject
{
    public abstract void ApplyStyle(TMP_Text textElement);
}
