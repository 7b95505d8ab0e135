/*
 * Chooses HD or SD bundle graphics from device memory and maps bundle names to their SD
 * counterparts. Under SD, names matching one of the sprite or animation patterns are cut to the
 * matched text plus "sd"; other names, and all names under HD, pass through unchanged. Results are
 * memoized per name.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AssetBundleVariants
{
	public enum AssetBundlesVariant
	{
		GraphicsHD = 0,
		GraphicsSD = 1
	}

	private static System.Text.RegularExpressions.Regex _ignorePostfixRegex = new System.Text.RegularExpressions.Regex("location_");
	private static System.Text.RegularExpressions.Regex _locBundleRegex = new System.Text.RegularExpressions.Regex("loc[0-9]+_(?:rep|def)_sprites_");
	private static System.Text.RegularExpressions.Regex _locBuildingAnimsBundleRegex = new System.Text.RegularExpressions.Regex("loc[0-9]+_building_anims_");
	private static System.Text.RegularExpressions.Regex _decorBundleRegex = new System.Text.RegularExpressions.Regex("decor_sprites_");

	private static AssetBundlesVariant _variant;
	private static Dictionary<string, string> _bundleVariants = new Dictionary<string, string>();

	public static AssetBundlesVariant Variant
	{
		get
		{
			return _variant;
		}
	}

	public static bool IsHDVariant
	{
		get
		{
			return _variant == AssetBundlesVariant.GraphicsHD;
		}
	}

	public static bool IsSDVariant
	{
		get
		{
			return _variant == AssetBundlesVariant.GraphicsSD;
		}
	}

	/// <summary>
	/// Memory under 2000 MB selects SD; a reported size of 0 or less is treated as unknown and gets
	/// HD, like larger devices.
	/// </summary>
	public static AssetBundlesVariant CalculateAssetBundleVariant()
	{
		var memoryMb = SystemInfo.systemMemorySize;

		if (memoryMb < 2000 && memoryMb > 0)
			_variant = AssetBundlesVariant.GraphicsSD;
		else
			_variant = AssetBundlesVariant.GraphicsHD;

		return _variant;
	}

	public static string GetBundleVariantName(string bundleName)
	{
		string variantBundleName;
		// The cache keeps the name computed under whatever variant was set at the first lookup, so
		// the variant must be calculated before any lookup.
		if (!_bundleVariants.TryGetValue(bundleName, out variantBundleName))
		{
			variantBundleName = AppendVariantName(bundleName);
			_bundleVariants.Add(bundleName, variantBundleName);
		}

		return variantBundleName;
	}

	private static string AppendVariantName(string bundleName)
	{
		if(_variant != AssetBundlesVariant.GraphicsSD)
		{
			return bundleName;
		}

		// Checked first, so names containing "location_" are never renamed even if another pattern
		// also matches.
		if (_ignorePostfixRegex.IsMatch(bundleName))
		{
			return bundleName;
		} else if (_locBundleRegex.IsMatch(bundleName)) {
			string variantSufix = ((_variant == AssetBundlesVariant.GraphicsSD) ? "sd" : "");
			// The match is unanchored and only the matched text is kept: "loc3_rep_sprites_hd"
			// becomes "loc3_rep_sprites_sd", and text before or after the match is dropped.
			return _locBundleRegex.Match(bundleName).Value + variantSufix;
		}
		else if (_locBuildingAnimsBundleRegex.IsMatch(bundleName))
		{
			string variantSufix = ((_variant == AssetBundlesVariant.GraphicsSD) ? "sd" : "");
			return _locBuildingAnimsBundleRegex.Match(bundleName).Value + variantSufix;
		} else if(_decorBundleRegex.IsMatch(bundleName))
		{
			string variantSufix = ((_variant == AssetBundlesVariant.GraphicsSD) ? "sd" : "");
			return _decorBundleRegex.Match(bundleName).Value + variantSufix;
		}

		return bundleName;
	}
}
