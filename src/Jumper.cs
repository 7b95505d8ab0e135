/*
 * Bounce pad: each physics step it casts RaycastCount upward rays spread across Width, takes the
 * nearest hit, and if that hit sits about Height above, launches a falling CorgiController upward.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

public class Jumper : MonoBehaviour
{
    public float Height = 1f;
    public float Width = 1f;
    public float Threshold = .1f;
    public int RaycastCount = 4;
    public float JumpPlatformBoost = 20f;
    public float RaycastOffsetY = 0f;
    public LayerMask RaycastLayers;

    private Health _health;
    private RaycastHit2D[] _aboveHitsStorage;
    
    
    private void Awake()
    {
        _health = GetComponent<Health>();
        _aboveHitsStorage = new RaycastHit2D[RaycastCount];
    }

    private void FixedUpdate()
    {
        float closestDistance = float.MaxValue;
        int closestHit = 0;
        bool hasHit = false;

        var raycastStart = new Vector2(transform.position.x - (Width / 2), transform.position.y + RaycastOffsetY);
        var raycastEnd = new Vector2(raycastStart.x + Width, raycastStart.y);
        for (var i = 0; i < RaycastCount; i++)
        {
            // Rays are spaced evenly from the left edge to the right: with count 4 and Width 1, t
            // is 0, 1/3, 2/3 and 1, giving x offsets -0.5, -0.17, 0.17 and 0.5.
            var raycastAxisPos = Vector2.Lerp(raycastStart, raycastEnd, (float)i / (float)(RaycastCount - 1));
            _aboveHitsStorage[i] = MMDebug.RayCast(raycastAxisPos, transform.up, Height + Threshold, RaycastLayers, Colors.Magenta, true);
            // Check if hit is valid
            if (!_aboveHitsStorage[i]) continue;
            hasHit = true;
            // Check if it's the closest so far
            if (!(_aboveHitsStorage[i].distance < closestDistance)) continue;
            closestDistance = _aboveHitsStorage[i].distance;
            closestHit = i;
        }

        // Rays reach Height + Threshold, so with the defaults a hit counts only between 0.9 and
        // 1.1 units up.
        if (hasHit && Mathf.Abs(closestDistance - Height) <= Threshold)
        {
            ProcessCollider(_aboveHitsStorage[closestHit].collider);
        }
    }

    public virtual void ProcessCollider(Collider2D collider)
    {
        var characterColliding = collider.GetComponent<CorgiController>();
        if (characterColliding == null) return;
        // Only a character moving down at 0.1 or faster is launched, so one already rising is not
        // boosted again.
        if (characterColliding.Speed.y > -0.1f) return;
        _health.RecoveringStart(.2f);
        // From v = sqrt(2gh), the launch speed reaches a height of JumpPlatformBoost units; a
        // boost of 20 with gravity -30 gives sqrt(1200), about 34.6.
        characterColliding.SetVerticalForce(Mathf.Sqrt(2 * JumpPlatformBoost * -characterColliding.Parameters.Gravity));
    }
}
