/*
 * Drives the SpriteRenderer's alpha from _alphaCurve over _duration and keeps the RGB colour. A
 * non-looping fade holds at the curve's end value. A looping fade wraps elapsed time back into
 * range.
 */
using UnityEngine;

public class SpriteFader : MonoBehaviour
{
    [SerializeField] private AnimationCurve _alphaCurve;
    [SerializeField] private float _duration;
    [SerializeField] private bool _loop;

    private SpriteRenderer _sr;
    private float _elapsed;

    /// <summary>
    /// Unity also calls a method with this name in the editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        _elapsed = 0f;
    }

    void Awake()
    {
        _sr = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // Once a non-looping fade has finished, this component stops touching the colour.
        if (!_loop && _elapsed >= _duration)
            return;

        _elapsed += Time.deltaTime;

        if (_elapsed > _duration)
        {
            if (_loop)
                _elapsed %= _duration;
            else 
                _elapsed = _duration;
        }

        _sr.color = new Color(_sr.color.r, _sr.color.g, _sr.color.b, _alphaCurve.Evaluate(_elapsed / _duration));
    }
}
