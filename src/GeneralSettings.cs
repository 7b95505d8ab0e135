/*
 * Serves as a settings asset, edited in the Unity inspector, that holds debug, app, build, server
 * and test options. Most members are plain accessors over serialized fields. A few setters also
 * push the value into the engine, and the bundle URL and bundle version number are derived from
 * the stored fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GeneralSettings : ScriptableObject
{
	private const int BUNDLE_VERSION_ITERATION = 10;

	[Header("Debug Settings")]
	[SerializeField] private bool _logsEnabled;

	[Header("App Settings")]
	[SerializeField] private int _cacheExpirationDelay;
	[SerializeField] private ScreenSleepTimeout _screenSleepTimeout;
	
	[Header("Build Settings")]
	[SerializeField] private Environment _environment;
	[SerializeField] private MajorBundleVersion _majorBundleVersion;
	[SerializeField] private int _bundleVersion;
	[SerializeField] private int _androidVersionCode;
	[SerializeField] private int _iosBuildNumber;
	[SerializeField] private int _webglBuildNumber;
	
	[Header("Server Settings")]
	[SerializeField] private bool _disableServerInEditMode = false;
	[SerializeField] private string _serverBaseUrl;
	[SerializeField] private string _analyticsUrl;
	[SerializeField] private string _firebaseDbUrl;
	
	[Header("Test Settings")]
	[SerializeField] private bool _disableAssetBundlesInEditMode = true;
	[SerializeField] private bool _loadBundlesFromStreamingAssets = true;
	
	[SerializeField] private bool _cheatsEnabled;
	[SerializeField] private int _overrideLevel;
	[SerializeField] private bool _clearIosKeychain;
	
	public Environment Environment => _environment;
	public MajorBundleVersion MajorBundleVersion => _majorBundleVersion;

	/// <summary>
	/// Combines the enum with BundleVersion: an enum int value of 2 and BundleVersion 3 give 2 + 3
	/// * 10 = 32. The results stay distinct only while the enum's int value is below 10.
	/// </summary>
	public int MajorBundleVersionInt => (int)_majorBundleVersion + BundleVersion * BUNDLE_VERSION_ITERATION;
	
	public string ServerBaseUrl
	{
		get => _serverBaseUrl;
		set => _serverBaseUrl = value;
	}
	
	public string BundlesLoadUrl => _serverBaseUrl;
	public int BundleVersion { get => _bundleVersion; set => _bundleVersion = value; }
	public int BuildNumber => _androidVersionCode;
	
	public bool DisableAssetBundlesInEditMode => _disableAssetBundlesInEditMode;
	/// <summary>
	/// Setting this also switches the Unity logger on or off immediately.
	/// </summary>
	public bool LogsEnabled { get => _logsEnabled; set { _logsEnabled = value; Debug.unityLogger.logEnabled = value; } }
	public int CacheExpirationDelay { get => _cacheExpirationDelay; set => _cacheExpirationDelay = value; }
	/// <summary>
	/// Setting this also applies the value to Screen.sleepTimeout as an int.
	/// </summary>
	public ScreenSleepTimeout ScreenSleepTimeout { get => _screenSleepTimeout; set { Screen.sleepTimeout = (int)value; _screenSleepTimeout = value; } }
	public bool ClearIosKeychain => _clearIosKeychain;
	public bool IsCheatsEnabled { get => _cheatsEnabled; set => _cheatsEnabled = value; }
	public int OverrideLevel => _overrideLevel;
	
	public bool disableServerInEditMode
	{
		get => _disableServerInEditMode;
		set => _disableServerInEditMode = value;
	}

	public bool disableAssetBundlesInEditMode
	{
		get => _disableAssetBundlesInEditMode;
		set => _disableAssetBundlesInEditMode = value;
	}

	public bool loadBundlesFromStreamingAssets
	{
		get => _loadBundlesFromStreamingAssets;
		set => _loadBundlesFromStreamingAssets = value;
	}

	public string FirebaseDbUrl => _firebaseDbUrl;

	/// <summary>
	/// Runs in the editor when the asset is loaded or edited, keeping the logger in line with the
	/// serialized flag.
	/// </summary>
	private void OnValidate()
	{
		Debug.unityLogger.logEnabled = LogsEnabled;
	}

	public string GetBaseURL()
	{
		return ServerBaseUrl;
	}

	public string GetBundleLoadURL()
	{
		// With streaming-assets loading on, bundles come from a file URL to the local
		// StreamingAssets folder, ending in a slash; otherwise they come from the server base URL.
		if (_loadBundlesFromStreamingAssets)
			return "file://" + Application.streamingAssetsPath + "/";
		else
			return ServerBaseUrl;
	}

	public int GetBuildNumber()
	{
		return _androidVersionCode;
	}

	[ContextMenu("Update Player Settings")]
	public void UpdateSettings()
	{
	}
}
