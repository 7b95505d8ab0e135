/// <summary>
/// Playable animation contract with a read-only Duration plus Play, Pause and Stop controls.
/// </summary>
public interface IAnimation
{
    float Duration { get; }
    void Play();
    void Pause();
    void Stop();
}
