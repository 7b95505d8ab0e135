/// <summary>
/// An asset that can be loaded ahead of use and unloaded again. Store keeps what the target shows;
/// Restore puts the loaded asset into it.
/// </summary>
public interface IPreloadable
{
    bool CanLoad();
    bool Preload(bool restore);
    void Unload();
    bool IsLoaded();
    void Store();
    void Restore();
}
