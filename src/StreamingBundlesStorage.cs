/*
 * BundlesStorage for the bundle list shipped in StreamingAssets: bundle file names ignore both
 * version numbers, and the list is read through WWW, busy-waiting until done and returning null on
 * error.
 */
using UnityEngine;

public class StreamingBundlesStorage : BundlesStorage
{
	public StreamingBundlesStorage(string bundleListFolder, int bundleVersion)
		: base(bundleListFolder, bundleVersion)
	{
		
	}

	protected override string GetBundleFileName(string name, int mbv, int version)
	{
		return string.Format(SAVE_PATH_FORMAT, Path, name);
	}

	public override byte[] GetDataFromFile()
	{
		var www = new UnityEngine.WWW(GetFilePath());
		while (!www.isDone) { }

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogErrorFormat("[ANDROID] Load bundles json Error: {0}", www.error);
			return null;
		}

		return www.bytes;
	}
}
