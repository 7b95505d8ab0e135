/// <summary>
/// Something that shows localized content and refreshes it when the language changes.
/// </summary>
public interface ILocalize
{
    void OnLanguageSwitch();
}
