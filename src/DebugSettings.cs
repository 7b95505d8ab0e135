/*
 * An asset of debug toggles created from the Settings/DebugSettings menu. Each flag is set in the
 * inspector and exposed through a read-only property, so other code can read the flags but not
 * change them.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Settings/DebugSettings")]
public class DebugSettings : ScriptableObject
{
  [SerializeField] private bool _debugMode;
  [SerializeField] private bool _debugBuild;
  [SerializeField] private bool _debugLogin;
  [SerializeField] private bool _debugApiRequests;
  [SerializeField] private bool _debugIAP;
  [SerializeField] private bool _debugBundleLoading;

  public bool DebugBuild => _debugBuild;
  public bool DebugMode => _debugMode;
  public bool DebugLogin => _debugLogin;
  public bool DebugApiRequests => _debugApiRequests;
  public bool DebugIAP => _debugIAP;
  public bool DebugBundleLoading => _debugBundleLoading;
}
