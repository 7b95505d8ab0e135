/*
 * Text style that applies a list of other styles, chosen by the current language. Languages with
 * no entry get defaultTextStyles. The lookup table is built from languageTextStyles on first use
 * and kept afterwards, so later edits of the list do not reach it.
 */
using System;
using System.Collections.Generic;

using TMPro;

public class TextStyleLocalized : TextStyleBase
{
    [Serializable]
    public struct LanguageTextStyles
    {
        public LanguageCode languageCode;
        public TextStyleBase[] textStyles;
    }

    public TextStyleBase[] defaultTextStyles;
    public List<LanguageTextStyles> languageTextStyles;

    [NonSerialized]
    private Dictionary<LanguageCode, LanguageTextStyles> _dict;

    public override void ApplyStyle(TMP_Text textElement)
    {
        var textStyles = GetTextStylesByLanguageCode(Language.CurrentLanguage());
        for (var i = 0; i < textStyles.Length; i++)
        {
            // Null entries in a style list are skipped.
            if (textStyles[i] == null)
            {
                continue;
            }
            textStyles[i].ApplyStyle(textElement);
        }
    }

    private TextStyleBase[] GetTextStylesByLanguageCode(LanguageCode languageCode)
    {
        if (_dict == null)
        {
            _dict = new Dictionary<LanguageCode, LanguageTextStyles>();
            // Dictionary.Add throws on a repeated key, so each language code may appear only once
            // in languageTextStyles.
            for (var i = 0; i < languageTextStyles.Count; i++)
            {
                var ts = languageTextStyles[i];
                _dict.Add(ts.languageCode, ts);
            }
        }
        // For example, with entries for just two languages, any third language gets
        // defaultTextStyles.
        if (!_dict.ContainsKey(languageCode))
        {
            return defaultTextStyles;
        }

        return _dict[languageCode].textStyles;
    }
}
