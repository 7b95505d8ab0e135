using System;
using UnityEngine;

/// <summary>
/// Localized strings from the text asset Resources/Localization/&lt;sheet&gt;: tab-separated lines,
/// the first one "key" and one language code per column (for example "key&lt;TAB&gt;EN"), each
/// following line a key and its strings in the same columns.
/// </summary>
public static class Language
{
    private static readonly LanguageCode _currentLanguage = LanguageCode.EN;

    public static LanguageCode CurrentLanguage()
    {
        return _currentLanguage;
    }

    /// <summary>
    /// The key itself when the sheet, the key, the language column or its string is missing or
    /// empty.
    /// </summary>
    public static string Get(string key, string sheet)
    {
        var asset = Resources.Load<TextAsset>("Localization/" + sheet);
        if (string.IsNullOrEmpty(key) || asset == null)
            return key;

        string[] lines = asset.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        if (lines.Length == 0)
            return key;

        int column = Array.IndexOf(lines[0].Split('\t'), _currentLanguage.ToString());

        for (int i = 1; i < lines.Length && column > 0; i++)
        {
            string[] cells = lines[i].Split('\t');

            if (cells[0] == key)
                return column < cells.Length && cells[column].Length > 0 ? cells[column] : key;
        }

        return key;
    }
}
