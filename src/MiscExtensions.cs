using UnityEngine;

public static class MiscExtensions
{
    public static Color SetAlpha(this Color color, float alpha)
    {
        color.a = alpha;
        return color;
    }

    /// <summary>
    /// Stopping and then playing again restarts the system from its beginning.
    /// </summary>
    public static void SetPlaying(this ParticleSystem ps, bool playing)
    {
        if (playing)
            ps.Play();
        else
            ps.Stop();
    }

    /// <summary>
    /// Wraps the text in a rich-text colour tag, for example "a".SetColorTag("red") gives
    /// "&lt;color=red&gt;a&lt;/color&gt;".
    /// </summary>
    public static string SetColorTag(this string text, string color)
    {
        return $"<color={color}>{text}</color>";
    }

    public static float ClampBottom(this float value, float min) => Mathf.Max(value, min);
}
