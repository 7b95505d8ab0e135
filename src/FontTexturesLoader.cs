/*
 * A ScriptableObject that maps groups of language codes to TextMeshPro font assets and attaches a
 * fallback font loaded by path on demand. It also keeps one instantiated copy per source material,
 * keyed by instance ID.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class FontTexturesLoader : ScriptableObject
{
	[Serializable]
	private struct LanguageFont
	{
		public LanguageCode[] langCodes;

		public TMP_FontAsset fontAsset;

		public string textureName;

		public string fallbackFontName;

		public void LoadFontTexture()
		{
			// The fallback is added only while the asset has no fallbacks at all, so repeated
			// calls never stack duplicates.
			if (!string.IsNullOrEmpty(fallbackFontName) && fontAsset.fallbackFontAssets.Count == 0)
			{
				fontAsset.fallbackFontAssets.Add(LoadFallbackFontAsset());
			}
		}

		private TMP_FontAsset LoadFallbackFontAsset()
		{
			return ResourceManager.GetResource<TMP_FontAsset>($"Fonts/{fallbackFontName}");
		}
	}

	[SerializeField]
	private LanguageFont[] _languageFonts;

	private Dictionary<int, Material> _editorMaterials = new Dictionary<int, Material>();

	/// <summary>
	/// Holds the index of the last entry whose texture was loaded, and -1 before any load; the same
	/// entry is not loaded twice in a row.
	/// </summary>
	private int _prevId = -1;

	public static void TryLoadFontTextures(LanguageCode langCode)
	{
	}

	public Material GetEditorMaterial(Material material)
	{
		int instanceID = material.GetInstanceID();
		// The first call for a material clones it and later calls return that same clone, so edits
		// to the clone persist between calls.
		if (!_editorMaterials.ContainsKey(instanceID))
		{
			_editorMaterials.Add(instanceID, UnityEngine.Object.Instantiate(material));
		}
		return _editorMaterials[instanceID];
	}

	private void LoadFontTextures(LanguageCode langCode)
	{
		for (int i = 0; i < _languageFonts.Length; i++)
		{
			for (int j = 0; j < _languageFonts[i].langCodes.Length; j++)
			{
				if (_languageFonts[i].langCodes[j] == langCode)
				{
					if (_prevId != i)
					{
						_languageFonts[i].LoadFontTexture();
						_prevId = i;
					}
					return;
				}
			}
		}
	}
}
