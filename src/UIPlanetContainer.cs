/*
 * Planet container keyed by planet Id; Fill destroys all current elements before creating new
 * ones.
 */
using System.Collections.Generic;
using Planet = LevelController.Planet;

public class UIPlanetContainer : UIContainer<UIPlanet, Planet>
{
    public void Fill(IEnumerable<Planet> planets)
    {
        Clear();
        Init(planets);
    }

    protected override string GetKey(Planet origin)
    {
        return origin.Id;
    }
}
