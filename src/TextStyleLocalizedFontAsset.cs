/*
 * Text style that sets the font asset listed for the current language, or defaultFontAsset when
 * that language has no entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TMPro;

public class TextStyleLocalizedFontAsset : TextStyleBase
{
    [Serializable]
    public struct LanguageFontAsset
    {
        public LanguageCode languageCode;
        public TMP_FontAsset fontAsset;
    }

    public TMP_FontAsset defaultFontAsset;
    public List<LanguageFontAsset> languageFontAssets;

    [NonSerialized]
    private Dictionary<LanguageCode, LanguageFontAsset> _dict;

    public override void ApplyStyle(TMP_Text textElement)
    {
        textElement.font = GetFontAssetByLanguageCode(Language.CurrentLanguage());
    }

    private TMP_FontAsset GetFontAssetByLanguageCode(LanguageCode languageCode)
    {
        if (_dict == null)
        {
            // Built once on first use; ToDictionary throws if a language code is repeated.
            _dict = languageFontAssets.ToDictionary(x => x.languageCode);
        }
        if (!_dict.ContainsKey(languageCode))
        {
            return defaultFontAsset;
        }
        // An entry whose fontAsset is null sets a null font, not the default.
        return _dict[languageCode].fontAsset;
    }
}
