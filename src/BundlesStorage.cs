/*
 * Keeps an in-memory table of bundle parameters keyed by bundle name: version, CRC, size, and a
 * derived full version and file name. The table is moved to and from a JSON file named after the
 * major bundle version. LoadFromFile reads the file through the overridable GetDataFromFile and
 * hands the text to Deserialize, which replaces the table. Serialize and SaveToFile write it back
 * in the flat layout that Deserialize tries first. Derived classes can change how file data, file
 * names and bundle membership are found through the virtual members.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SimpleJSON;
using UnityEngine;

public class BundlesStorage {	
    
	public const string BUNDLES_FILENAME_FORMAT = "bundles_gv{0}.json";
	public const string SAVE_PATH_FORMAT = "{0}/{1}";
	private const int BUNDLE_VERSION_OFFSET = 10000; //формирование номера версии бандла игры (fullbundleversion)
	public string Path { get; protected set; }
	public int MajorBundleVersion { get; protected set; }
	public Dictionary<string, BundleParams> Bundles
	{
		get
		{
			return _bundles;
		}
	}
	protected Dictionary<string, BundleParams> _bundles = new Dictionary<string, BundleParams>();

	public BundlesStorage(string bundleListFolder, int bundleVersion)
	{
		Path = bundleListFolder;
		MajorBundleVersion = bundleVersion;
	}

	/// <summary>
	/// Inserts or overwrites the entry for name, recomputing full version and file name from the
	/// current MajorBundleVersion; the value is read, changed and written back under the same key.
	/// </summary>
	public void AddBundleParams(string name, int ver, uint crc, int fileSize)
	{
		if (!_bundles.ContainsKey(name))
		{
			_bundles.Add(name, default(BundleParams));
		}

		BundleParams bp = _bundles[name];
		
		bp.name = name;
		bp.version = ver;
		bp.fileSize = fileSize;
		bp.crc = crc;
		
		bp.fullVersion = GetFullBundleVersion(bp.version);
		bp.fileName = GetBundleFileName(bp.name, MajorBundleVersion, bp.version);
		_bundles[name] = bp;
	}

	/// <summary>
	/// Unlike the other overload, an existing entry with the same name is kept and the new one
	/// ignored.
	/// </summary>
	public void AddBundleParams(BundleParams bp)
	{
		if (!_bundles.ContainsKey(bp.name))
		{
			_bundles.Add(bp.name, bp);
		}
	}

	public void RemoveBundleParams(string bpName)
	{
		if (_bundles.ContainsKey(bpName))
		{
			_bundles.Remove(bpName);
		}
	}

	/// <summary>
	/// Throws KeyNotFoundException for an unknown name; EqualCRC checks membership first.
	/// </summary>
	public BundleParams GetBundleParams(string bundleName)
	{
		return _bundles[bundleName];
	}

	public virtual bool IsContainsBundle(string bundleName)
	{
		return _bundles.ContainsKey(bundleName);
	}

	public bool EqualCRC(string bundleName, uint crc)
	{
		if (!IsContainsBundle(bundleName))
		{
			return false;
		}

		return GetBundleParams(bundleName).crc == crc;
	}

	public void Clear()
	{
		_bundles.Clear();
	}

	public bool IsLoaded()
	{
		return _bundles.Count > 0;
	}

	/// <summary>
	/// With Path "cache" and major version 3 this gives "cache/bundles_gv3.json".
	/// </summary>
	public string GetFilePath()
	{
		string filename = String.Format(BUNDLES_FILENAME_FORMAT, MajorBundleVersion);
		return String.Format(SAVE_PATH_FORMAT, Path, filename);
	}

	public virtual byte[] GetDataFromFile()
	{
		string path = GetFilePath();
		if (!File.Exists(path))
		{
			Debug.LogErrorFormat("Bundles {1} file not exists, at path {0}", path, MajorBundleVersion);
			return null;
		}
		return File.ReadAllBytes(path);
	}


	/// <summary>
	/// Files of zero or one byte count as not loaded and leave the current table unchanged.
	/// </summary>
	public virtual bool LoadFromFile()
	{
		byte[] results = GetDataFromFile();
		if (results != null && results.Length > 1)
		{
			string resultsString = Encoding.UTF8.GetString(results);
			return Deserialize(resultsString);
		}
		return false;
	}

	public bool Deserialize(string resultString)
	{
		// Cleared first, so a failed parse leaves the table empty or only partly filled.
		Clear();

		JSONNode node = JSONClass.Parse(resultString);
		int loadedBundlesCount = 0;

		try
		{
			// First pass reads the flat layout Serialize writes, where each key is a bundle with
			// v, hash and size. Any exception, such as a hash that does not parse as an unsigned
			// 32-bit number, falls through to the older layout; entries added before it stay, and
			// AddBundleParams keeps them over later ones with the same name.
			foreach(KeyValuePair<string, JSONNode> kvp in node.AsObject)
			{
				BundleParams bp = new BundleParams();
				bp.name = kvp.Key;
				bp.version = kvp.Value["v"].AsInt;
				bp.fileSize = kvp.Value["size"].AsInt;
				bp.crc = UInt32.Parse(kvp.Value["hash"].Value);
				bp.fullVersion = GetFullBundleVersion(bp.version);
				bp.fileName = GetBundleFileName(bp.name, MajorBundleVersion, bp.version);

				loadedBundlesCount++;
				AddBundleParams(bp);
			}

			// A flat object with no bundles returns false here without trying the older layout.
			return loadedBundlesCount > 0;
		}
		catch (Exception e)
		{
			Debug.LogFormat("Exception reading bundles json {0}. Continue using old method", e.Message);
			loadedBundlesCount = 0;
		}

		try
		{
			//first obj
			foreach (KeyValuePair<string, JSONNode> kvp in node.AsObject["data"].AsObject)
			{

				//bundle
				BundleParams bp = new BundleParams();

				bp.name = kvp.Key;
				var bundleNode = kvp.Value;

				// An object node reads as 0 through AsInt, so it takes the per-field form with v,
				// fs and crc; a plain number is the version alone, leaving size and CRC at their
				// defaults.
				if (bundleNode.AsInt == 0)
				{
					//NEW
					bp.version = bundleNode["v"].AsInt;
					bp.fileSize = bundleNode["fs"].AsInt;
					bp.crc = UInt32.Parse(bundleNode["crc"]);
				}
				else
				{
					bp.version = kvp.Value.AsInt;
				}

				bp.fullVersion = GetFullBundleVersion(bp.version);
				bp.fileName = GetBundleFileName(bp.name, MajorBundleVersion, bp.version);

				loadedBundlesCount++;

				AddBundleParams(bp);

			}
		}
		catch (Exception e)
		{
			Debug.LogFormat("Exception reading bundles json {0}", e.Message);
			return false;
		}

		if (loadedBundlesCount == 0)
		{
			Debug.LogError("Deserialize bundles json, no bundles info");
			return false;
		}
		return true;
	}

	/// <summary>
	/// Writes only version, CRC as a decimal string, and size; full version and file name are
	/// recomputed when read back.
	/// </summary>
	public string Serialize()
	{
		JSONClass json = new JSONClass();
		foreach (BundleParams bundle in _bundles.Values)
		{
			JSONClass bundleValue = new JSONClass();
			bundleValue["v"].AsInt = bundle.version;
			bundleValue["hash"] = bundle.crc.ToString();
			bundleValue["size"].AsInt = bundle.fileSize;
			
			json.Add(bundle.name, bundleValue);
		}

		return json.ToString();
	}

	/// <summary>
	/// Writes the given text, not the table; empty text returns false. The directory is created if
	/// needed and an existing file is overwritten.
	/// </summary>
	public bool SaveToFile(string responce)
	{
		byte[] results = Encoding.UTF8.GetBytes(responce);
		if (results.Length < 1)
		{
			return false;
		}

		string filename = String.Format(BUNDLES_FILENAME_FORMAT, MajorBundleVersion);
		
		Directory.CreateDirectory(Path);

		using (FileStream fileStream = File.Create(string.Format(SAVE_PATH_FORMAT, Path, filename)))
			fileStream.Write(results, 0, results.Length);

		return true;
	}

	/// <summary>
	/// The base supplies an empty name; a derived storage can build one from bundle name, major
	/// version and bundle version.
	/// </summary>
	protected virtual string GetBundleFileName(string name, int mbv, int version)
	{
		return "";
	}

	/// <summary>
	/// Major version 3 and bundle version 12 give 3 * 10000 + 12 = 30012.
	/// </summary>
	int GetFullBundleVersion(int version)
	{
		return MajorBundleVersion * BUNDLE_VERSION_OFFSET + version;
	}
}
