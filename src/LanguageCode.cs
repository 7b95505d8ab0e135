/// <summary>
/// Each name must match a column header of the localization sheets.
/// </summary>
public enum LanguageCode
{
    EN,
}
