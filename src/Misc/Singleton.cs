namespace Misc
{
    /// <summary>
    /// The MonoSingleton contract (Instance, HasInstance, Init) under the Misc namespace.
    /// </summary>
    public class Singleton<T> : MonoSingleton<T> where T : Singleton<T>
    {
    }
}
