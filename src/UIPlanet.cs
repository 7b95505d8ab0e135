/*
 * UI element for a planet. When its origin is set, it destroys any previous view and instantiates
 * the planet's ViewPrefab under itself with the same origin. A missing origin, settings or prefab
 * is logged first.
 */
using UnityEngine;

public class UIPlanet : UIObject<LevelController.Planet>
{
    private UIPlanetView _view;

    protected override void OnOriginSet()
    {
        base.OnOriginSet();
        if (_view != null)
        {
            // Destroy is deferred to the end of the frame, so the old view coexists briefly with
            // the new one.
            Destroy(_view.gameObject);
        }

        if (Origin == null)
        {
            Debug.LogError("Origin null");
        }
        else if (Origin.Settings == null)
        {
            Debug.LogError("Origin.Settings null");
        }
        else if (Origin.Settings.ViewPrefab == null)
        {
            Debug.LogError("Origin.Settings.ViewPrefab null");
        }

        if (this.transform == null)
        {
            Debug.LogError("transform null");
        }

        _view = Instantiate(Origin.Settings.ViewPrefab, this.transform, false);
        _view.Origin = Origin;
    }
}
