/*
 * Text style that sets a font asset and an optional material on a text. A fallback font, loaded by
 * name through ResourceManager and cached, is used in place of fontAsset when one is needed and
 * could be loaded. When a material is given, its main texture is pointed at the chosen font's
 * atlas.
 */
using TMPro;

using UnityEngine;

public class TextStyleFontAsset : TextStyleBase
{
    public TMP_FontAsset fontAsset;
    public Material material;
    public string fallbackFont;

    private TMP_FontAsset fallbackFontAsset;
    private Material _editorMaterial;

    public override void ApplyStyle(TMP_Text textElement)
    {
        // IsFontBundlesLoaded returns false, so needFallback is true on every call whatever
        // fontAsset holds.
        var needFallback = !IsFontBundlesLoaded() || fontAsset == null;
        // The fallback loads at most once while it succeeds; a failed load leaves the field null
        // and is tried again on the next call.
        if (fallbackFontAsset == null && !string.IsNullOrEmpty(fallbackFont) && needFallback)
        {
            fallbackFontAsset = LoadFallbackFontAsset();
        }

        // When no fallback is loaded, the configured fontAsset is used, even if it is null.
        if (needFallback && fallbackFontAsset!=null)
        {
            ApplyFont(textElement, fallbackFontAsset, material);
        }
        else
        {
            ApplyFont(textElement, fontAsset, material);
        }
    }

    private void ApplyFont(TMP_Text textElement, TMP_FontAsset pFontAsset, Material pMat)
    {
        textElement.font = pFontAsset;
        // A null material leaves the text's current material as it is.
        if (pMat != null)
        {
            textElement.fontMaterial = pMat;
            // Edits the referenced material itself, so every text using this style gets the new
            // atlas. Without a font asset the material keeps its atlas.
            if (pFontAsset != null && pMat.mainTexture != pFontAsset.atlas)
            {
                pMat.mainTexture = pFontAsset.atlas;
            }
        }
    }

    private bool IsFontBundlesLoaded()
    {
        return false;
    }

    private TMP_FontAsset LoadFallbackFontAsset()
    {
        return ResourceManager.GetResource<TMP_FontAsset>(string.Format("Fonts/{0}", fallbackFont));
    }
}
