/*
 * Shows a planet's state. The flag is active only when every level is complete. Both images use
 * InactiveColor for a locked planet and white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlanetView : UIObject<LevelController.Planet>
{
    public Color InactiveColor = Color.gray;
    public Image PlanetImage;
    public Image PlanetNameImage;
    public GameObject Flag;

    protected override void OnOriginSet()
    {
        // TrueForAll returns true for an empty list, so a planet with no levels shows the flag.
        var complete = this.Origin.Levels.TrueForAll(level => level.State == LevelController.State.Complete);
        Flag.SetActive(complete);
        var color = (this.Origin.State == LevelController.State.Locked) ? InactiveColor : Color.white;
        if (PlanetImage)
        {
            this.PlanetImage.color = color;
        }
        if (PlanetNameImage)
        {
            PlanetNameImage.color = color;
        }
    }
}
