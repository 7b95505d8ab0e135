/*
 * Declares the game's shared enumerations and a static Constants class of string and number
 * settings; nothing here has behavior, so every value is read by code elsewhere. Environment,
 * MajorBundleVersion, RewardType, ScreenSleepTimeout and DamageSource pin explicit values. The
 * other enums take C# default numbering from zero in declaration order, so inserting or reordering
 * members changes the integer each later member maps to.
 */
using UnityEngine;

/// <summary>
/// Values start at 1, so default(Environment), which is 0, matches no named member.
/// </summary>
public enum Environment
{
    Development = 1,
    Staging     = 2,
    Production  = 3
}

public enum Platform
{
    Android,
    IOS,
    WebGL,
    Undefined
}

/// <summary>
/// Also numbered from 1, so a zero value, such as an unset field, is none of the four members.
/// </summary>
public enum MajorBundleVersion
{
    Test        = 1,
    Dev         = 2,
    Staging     = 3,
    Production  = 4
}

/// <summary>
/// None is 0, so it is also the value of an uninitialized CurrencySource.
/// </summary>
public enum CurrencySource
{
    None,
    LevelComplete,
    LocationComplete,
    Achievement,
    MailReward,
    Bank,
    Gift,
    Advertisement,
    DailyBonus,
}

public enum CurrencyType
{
    Hard,
    Soft,
    Group
}

public enum SoftCurrencyType
{
    Coins,
    Stars,
    Artifacts,
}

public enum LoadTrigger
{
    OnEnable,
    OnAwake,
    Custom
}

public enum UnloadTrigger
{
    OnDisable,
    OnDestroy,
    Custom
}

public enum RestoreTrigger
{
    WhenLoaded,
    Custom
}

public enum AssetLoadType
{
    UnlinkedAsync,
    UnlinkedSync,
    LinkedSync
}

/// <summary>
/// Values are seconds, the unit Screen.sleepTimeout takes: Min_1 is 1 * 60 = 60 and Min_5 is 300.
/// The first two reuse Unity's SleepTimeout constants, so casting any member to int yields a value
/// Screen.sleepTimeout accepts.
/// </summary>
public enum ScreenSleepTimeout
{
    SystemSettings = SleepTimeout.SystemSetting,
    NeverSleep = SleepTimeout.NeverSleep,
    Min_1 = 1 * 60,
    Min_5 = 5 * 60
}

/// <summary>
/// Coins, Points and Lives take 0, 1 and 2. BoosterTime jumps to 10 and BoosterSpeed follows as 11,
/// leaving 3 through 9 unassigned.
/// </summary>
public enum RewardType
{
    Coins,
    Points,
    Lives,

    BoosterTime = 10,
    BoosterSpeed
}

public enum LevelType
{
    Default,

    Boss,
    Bonus,
}

/// <summary>
/// Members are numbered 0 to 4 in order, so inserting one shifts every later value.
/// </summary>
public enum LevelStatus
{
    LevelStarting,
    LevelPlaying,
    LevelPaused,
    LevelComplete,
    LevelFailed,
}

public enum BoosterId
{
    Stamina,
    Invincibility
}
/// <summary>
/// A flags enum whose members occupy bits 1 to 3 (values 2, 4 and 8), so they combine with bitwise
/// OR. For example, Touch | JumpOnHead = 10, and a mask test or HasFlag checks each member. No
/// member has value 0 or 1.
/// </summary>
[System.Flags]
public enum DamageSource
{
    Touch           = 1 << 1,
    Projectile      = 1 << 2,
    JumpOnHead      = 1 << 3
}

public enum DamageType
{
    Default,
    Kill,
    ForceKill
}

public enum AchievementStatus
{
    Initial,
    TaskInProgress,
    TaskComplete,
    Noticed,
    Rewarded,
    Completed
}
public enum AchievementType
{
    OneShot,
    Incremental,
    Composite
}

public enum AchievementId
{
    SpentTimeInGame,
    CollectStars
}

/// <summary>
/// Every member is a const, so the compiler copies its value into each place it is used, and code
/// that reads one must be rebuilt to see a change.
/// </summary>
public static class Constants 
{
    public const string GAMEEVENT_LEVEL_LOADED = "levelLoaded";
    public const string GAMEEVENT_INVENTORY_OPEN = "inventoryOpen";
    public const string GAMEEVENT_INVENTORY_CLOSE = "inventoryClose";
    public const string GAMEEVENT_RESET_PROGRESS = "resetProgress";

    /// <summary>
    /// Relative paths with no "Assets/" prefix, and none ends in a slash.
    /// </summary>
    public const string PATH_TO_PLANET_SPRITES = "PlanetSprites";
    public const string PATH_TO_MOBILE_CONTROLS = "UI/MobileControls";
    public const string PATH_TO_ACTIONS = "Actions";
    public const string PATH_TO_DIALOGUE_SPRITES = "DialogueSprites";
    public const string PATH_TO_DIALOGUE_PREFABS = "DialoguePrefabs";
    public const string PATH_TO_MAIL_ICONS = "MailIcons";
    public const string PATH_TO_MAIL_WINDOWS = "MailWindows";
    public const string PATH_TO_MAIL_SPRITES = "MailSprites";
    public const string PATH_TO_CUSTOMIZATION_SPRITES = "Customization";
    public const string PATH_TO_TEXT_STYLES = "TextStyles";
    public const string PATH_TO_TEXT_STYLES_TEMPLATES = "TextStyles/StylesTemplates";
    public const string PATH_TO_TEXT_STYLES_EUROPEAN = "TextStyles/EuropeanLanguage";
    public const string PATH_TO_TEXT_STYLES_SETTINGS = "TextStyleAtlassesSettings";
    public const string PATH_TO_UI_AUDIO_CLIPS = "Audio/UI";

    /// <summary>
    /// Except PATH_TO_ASSETS_BUNDLES_FOLDER, these start with "Assets/". Only
    /// PATH_TO_LOCATION_BUNDLES ends with a slash, so a name can be appended to it directly while
    /// the others need a separator first.
    /// </summary>
    public const string PATH_TO_SPRITES_ATLASES = "Assets/Art/Locations/Atlases";
    public const string PATH_TO_LOCATION_BUNDLES = "Assets/Prefabs/Locations/";
    public const string PATH_TO_RESOURCES_BUNDLES = "Assets/Prefabs/ResBundles";
    public const string PATH_TO_MAIN_UI_BUNDLES = "Assets/Prefabs/UIMainBundles";
    public const string PATH_TO_SETTINGS_BUNDLES = "Assets/SettingsBundles";
    public const string PATH_TO_ASSETS_BUNDLES_FOLDER = "AssetBundles";

    /// <summary>
    /// Extensions have no leading dot, so one must be added: "level" + "." + FILE_EXTENSION_JSON
    /// gives "level.json".
    /// </summary>
    public const string FILE_EXTENSION_PNG = "png";
    public const string FILE_EXTENSION_PREFAB = "prefab";
    public const string FILE_EXTENSION_XML = "xml";
    public const string FILE_EXTENSION_ASSET = "asset";
    public const string FILE_EXTENSION_MATERIAL = "mat";
    public const string FILE_EXTENSION_JSON = "json";

    public const string EDITOR_PATH_CREATE_UI_TWEEN = "UITweens/";
    
    public const string COMMON_RESOURCES_BUNDLE_NAME = "commonresources";
    public const string COMMON_SETTINGS_BUNDLE_NAME = "settings";
    public const string COMMON_SETTINGS_LANGUAGE_BUNDLE_NAME = "settings_text";
    public const string LEVEL_SETTINGS_BUNDLE_NAME = "settings_levels";

    public const string AUDIO_BUNDLE_NAME = "audio";
    /// <summary>
    /// The {0} placeholder takes one argument through string.Format, e.g.
    /// string.Format(CHARACTER_LOCATIONS_BUNDLE_NAME, 2) gives "characters_2".
    /// </summary>
    public const string CHARACTER_LOCATIONS_BUNDLE_NAME = "characters_{0}";
    public const string COMMON_LOCATIONS_BUNDLE_NAME = "common_{0}";
    public const string ADDITIVE_LANGUAGES_BUNDLE_NAME = "settings_languages";

    public const string BUNDLES_POSTFIX_HD = "";
    public const string BUNDLES_POSTFIX_SD = "sd";
    public const string BUNDLES_POSTFIX_COMMON = "common";

    public const string LOCALIZATION_SHEET_COMMON = "Common";
    public const string LOCALIZATION_SHEET_QUESTS = "Quests";
    public const string LOCALIZATION_SHEET_DIALOGUES = "Dialogues";
    public const string LOCALIZATION_SHEET_MAILS = "Mails";
    public const string LOCALIZATION_SHEET_JOURNAL = "Journal";
    public const string LOCALIZATION_SHEET_NOTIFICATIONS = "Notifications";
    public const string LOCALIZATION_SHEET_PHRASES = "Phrases";
    public const string LOCALIZATION_SHEET_FACEBOOK = "Facebook";
    public const string LOCALIZATION_SHEET_FUE = "FUE";
    public const string LOCALIZATION_SHEET_SPECIAL_OFFERS = "SpecialOffers";
    public const string LOCALIZATION_SHEET_SHOP = "Shop";
    public const string LOCALIZATION_SHEET_TOURNAMENTS = "Tournaments";
    public const string LOCALIZATION_SHEET_EVENTS = "Events";
    
    public const string START_SCENE_NAME = "StartScreen";
    public const string LOBBY_SCENE_NAME = "Lobby";
    /// <summary>
    /// Both formats hold the same text, so formatting either with 5 yields "Level5". They are still
    /// separate constants and can be changed independently.
    /// </summary>
    public const string LEVEL_SCENE_FORMAT = "Level{0}";
    public const string LEVEL_KEY_FORMAT = "Level{0}";
    
    /// <summary>
    /// Unity tag comparisons are exact string matches, so each value must equal a tag in the
    /// project's tag list, including case.
    /// </summary>
    public const string TAG_PLAYER = "Player";
    public const string TAG_ENEMY = "Enemy";
    public const string TAG_OBSTACLE = "Obstacle";
    public const string TAG_BREAKABLE = "Breakable";
    public const string TAG_WATER = "Water";
    public const string TAG_ACID = "Acid";
    
    public const string INTRO_VIDEO_NAME = "IntroVideo";
    /// <summary>
    /// Formatted with string.Format, e.g. 4 gives "Level: 4".
    /// </summary>
    public const string HUD_LEVEL_NUM_FORMAT = "Level: {0}";
    
    public const string PP = "PLACEHOLDER_KEY_";

    /// <summary>
    /// LEVELS_COUNT_IN_PLANET (3) is below LEVEL_ID_CALC_PLANET_FACTOR (10).
    /// PLANETS_COUNT_IN_PLANETSYSTEM (6) times 10 gives 60, which stays below
    /// LEVEL_ID_CALC_PLANETSYSTEM_FACTOR (100).
    /// </summary>
    public const int LEVEL_ID_CALC_PLANET_FACTOR = 10;
    public const int LEVEL_ID_CALC_PLANETSYSTEM_FACTOR = 100;
    public const int LEVELS_COUNT_IN_PLANET = 3;
    
    public const int PLANETS_COUNT_IN_PLANETSYSTEM = 6;
    public const int PLANETSYSTEMS_COUNT = 2;

    public const float ABILITY_EXPIRING_WARN_TIME = 3.0f;
    public const int ABILITY_POWERFULL_MAX_LEVEL = 2;
}
