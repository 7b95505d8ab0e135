/*
 * Singleton controller that, once initialised, keeps its object alive across scene loads.
 */
using UnityEngine;

public class DesktopCheatsController : MonoSingleton<DesktopCheatsController>
{
    protected override void Init()
    {
        base.Init();
        DontDestroyOnLoad(this);
    }

    private void Update()
    {
    }
}
