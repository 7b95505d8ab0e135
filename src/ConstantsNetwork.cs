/// <summary>
/// Holds network endpoint names and limits, and builds bundle and API URLs from the general
/// settings. The bundle type and platform parts of these URLs are fixed to Android.
/// </summary>
public static class ConstantsNetwork
{
	public const string BUNDLE_LIST_PATH_FORMAT = "bundles/{0}/{1}";

	public const string BUNDLE_LIST_PATH_FORMAT_V2 = "{0}/{1}/{2}/list.json";

	public const string BUNDLE_FULLNAME_FORMAT = "{0}/{1}/{2}/{3}.v{4}.bundle";

	/// <summary>
	/// The first three placeholders are joined with no separator, so any slashes between them must
	/// come from the values passed in.
	/// </summary>
	public const string GS_BUNDLE_FULLNAME_FORMAT = "{0}{1}{2}/gv{3}/v{4}/{5}.bundle";

	public const string BUNDLES_PATH = "bundles/";

	public const string GS_DEV_BUNDLES_PATH = "bundles/";

	public const string GS_STAGE_BUNDLES_PATH = "v2-bundles/";

	public const string VERSIONS = "versions";

	public const string ADVERTISING = "advertising";

	public const string EVENTS = "events";

	public const string INVITATIONS = "invitations";

	public const string FB_NOTIFICATIONS = "notifications.enqueue";

	public const string LINK_LOGIN = "link.login";

	public const string LINK_SERVICE = "link.service";

	public const string TRACK_EVENT = "track";

	public const string TRACK_DEPOSIT = "track.deposit";

	public const string TRACK_OFFLINE = "track.offline";

	public const string GIFTS_INCOMING = "gifts.list";

	public const string GIFTS_SEND = "gifts.send";

	public const string GIFTS_ACCEPT = "gifts.accept";

	public const string TOURNAMENTS_GET_TOURNAMENTS = "tournament.list";

	public const string TOURNAMENT_LEADER_BOARD = "tournament.lb";

	public const string TOURNAMENT_SCORE = "tournament.score";

	public const string TOURNAMENT_SCORE_BY_ID = "tournament.score_by_id";

	public const string TOURNAMENT_FINISH = "tournament.finish";

	public const string RANCHO_TOURNAMENTS_SCOREBOARD = "tournaments.scoreboard";

	public const string RANCHO_TOURNAMENTS_STATUS = "tournaments.status";

	public const string RANCHO_TOURNAMENTS_UPDATE_SCORE = "tournaments.update";

	public const string RANCHO_TOURNAMENTS_CLEAN_COMPLETED_TOURNAMENTS = "tournaments.clean";

	public const int AUTO_CHECKER_DEFAULT_INTERVAL = 20;

	public const int MAX_SERVER_TIME_SPAN = 40;

	public const string FACEBOOK_AUTH = "Facebook";

	public const string BEARER_AUTH = "Bearer";

	public const string SESSION_AUTH = "Session";

	public const string TIMEOUT_ERROR = "Timeout error";

	public const float CHECK_TIMEOUT_TIME = 60f;

	public const int MIN_FRAME_COUNT = 5;

	public const int CACHE_DOWNLOAD_RESPONCE_CODE = -200;

	public const float API_REQUEST_TIMEOUT_TIME = 30f;

	public const int API_REQUEST_MIN_FRAME_COUNT = 4;

	/// <summary>
	/// This is an expression-bodied property, so every read calls
	/// ResourceManager.GetGeneralSettings again and no copy is kept here.
	/// </summary>
	private static GeneralSettings _generalSettings => ResourceManager.GetGeneralSettings();

	public static string GetBundleDownloadURL(string name, int mbv, int version)
	{
		// The parts go in the order base URL, bundle type, mbv, name, version; for example base
		// "u", name "ui", mbv 3 and version 7 give "u/android/3/ui.v7.bundle".
		return string.Format(BUNDLE_FULLNAME_FORMAT, GetBundlesLoadURL(), GetBundleType(), mbv, name, version);
	}

	public static string GetApiReqURL()
	{
		// The fixed "/api" suffix is added directly to the base URL, so base "h" gives "h/api".
		return _generalSettings.GetBaseURL() + GetApiReq();
	}

	public static string GetBaseURL()
	{
		return _generalSettings.GetBaseURL();
	}

	public static string GetServerBundleListFullQuery()
	{
		// This uses the same pattern as BUNDLE_LIST_PATH_FORMAT_V2, with the major bundle version
		// from settings as the third part; for example base "u" and version 2 give
		// "u/android/2/list.json".
		return string.Format("{0}/{1}/{2}/list.json", GetBundlesLoadURL(), GetBundleType(), _generalSettings.MajorBundleVersionInt);
	}

	private static string GetBundlesLoadURL()
	{
		return _generalSettings.BundlesLoadUrl;
	}

	private static string GetApiReq()
	{
		return "/api";
	}

	private static string GetBundleType()
	{
		return "android";
	}

	public static string GetPlatformType()
	{
		return "android";
	}

	public static Platform GetPlatform()
	{
		return Platform.Android;
	}
}
