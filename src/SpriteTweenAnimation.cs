/*
 * Plays a list of SpriteTweenSettings on a sprite's transform and alpha in one coroutine, tween
 * after tween, optionally looping. Each tween takes the current local position, rotation, scale
 * and alpha as its start, so position, rotation and scale targets are offsets from where the
 * previous tween ended, while alpha targets an absolute value.
 */
using System.Collections;
using UnityEngine;

public class SpriteTweenAnimation : BaseAnimation
{
    [SerializeField] private SpriteRenderer _spriteRenderer;
    [SerializeField] private SpriteTweenSettings[] _tweens;
    [SerializeField] private float _delayScale;
    [SerializeField] private float _durationScale;
    [SerializeField] private bool _loop;

    private int _currTweenIndex;
    private SpriteTweenSettings _currTween;
    private Coroutine _currAnimRoutine;
    private Transform _currTransform;
    private Vector3 _fromPos, _toPos;
    private Quaternion _fromRot, _toRot;
    private Vector3 _fromScale, _toScale;
    private float _fromAlpha, _toAlpha;
    private bool _pause;
    
    public override void Pause()
    {
        _pause = true;
    }

    public override void Play()
    {
        _pause = false;
        // After Pause the routine is still running, so Play only clears the flag and the routine
        // resumes where it stopped.
        if (_currAnimRoutine == null)
            _currAnimRoutine = StartCoroutine(AnimationRoutine());
    }

    public override void Stop()
    {
        _currTweenIndex = 0;
        StopCoroutine(_currAnimRoutine);
        _currAnimRoutine = null;
    }
    
    /// <summary>
    /// Disabling stops the coroutine, so its handle is cleared and the next Play starts it again.
    /// </summary>
    private void OnDisable()
    {
        _currAnimRoutine = null;
    }

    private IEnumerator AnimationRoutine()
    {
        if (_spriteRenderer == null)
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }

        // Tweens move the renderer's own transform when a renderer exists, otherwise this object's
        // transform.
        _currTransform = _spriteRenderer != null ? _spriteRenderer.transform : transform;
        
        while (_currTweenIndex < _tweens.Length)
        {
            if (_pause)
            {
                yield return null;
                continue;
            }
            
            _currTween = _tweens[_currTweenIndex];
        
            _fromPos = _currTransform.localPosition;
            _toPos = _fromPos + _currTween.PositionTarget;
            _fromRot = _currTransform.localRotation;
            // The Euler offset is multiplied onto the start rotation; for example, a start of 30
            // degrees about Z and a target of (0,0,90) end at 120 degrees.
            _toRot = _fromRot * Quaternion.Euler(_currTween.RotationTarget);
            _fromScale = _currTransform.localScale;
            _toScale = _fromScale + _currTween.ScaleTarget;
            _fromAlpha = _spriteRenderer != null ? _spriteRenderer.color.a : 0f;
            _toAlpha = _currTween.AlphaTarget;

            // The delay is drawn between the scaled bounds, and Pause does not hold it back, since
            // WaitForSeconds ignores the flag.
            yield return new WaitForSeconds(Random.Range(_currTween.DelayMin * _delayScale, _currTween.DelayMax * _delayScale));

            var elapsed = 0f;
            // A zero duration or zero _durationScale skips the inner loop, leaving the start
            // values unchanged.
            var duration = _currTween.Duration * _durationScale;
            while (elapsed < duration)
            {
                if (_pause)
                {
                    yield return null;
                    continue;
                }
                
                elapsed += Time.deltaTime;
                // Clamping feeds 1 to the curves on the last frame when elapsed overshoots; for
                // example, duration 0.5 and elapsed 0.52 give f = 1.
                var f = Mathf.Clamp01(elapsed / duration);
                
                if (_currTween.TweenPosition)
                    _currTransform.localPosition = Vector3.LerpUnclamped(_fromPos, _fromPos + _currTween.PositionTarget, _currTween.PositionCurve.Evaluate(f));

                if (_currTween.TweenRotation)
                    _currTransform.localRotation = Quaternion.LerpUnclamped(_fromRot, _toRot, _currTween.RotationCurve.Evaluate(f));

                if (_currTween.TweenScale)
                    _currTransform.localScale = Vector3.LerpUnclamped(_fromScale, _toScale, _currTween.ScaleCurve.Evaluate(f));

                if (_currTween.TweenAlpha && _spriteRenderer != null)
                {
                    var color = _spriteRenderer.color;
                    color.a = Mathf.Lerp(_fromAlpha, _toAlpha, _currTween.AlphaCurve.Evaluate(f));
                    _spriteRenderer.color = color;
                }

                yield return null;
            }

            _currTweenIndex++;
            // With looping the index wraps to 0, so the outer loop never ends and the routine runs
            // until Stop or disable.
            if (_loop && _currTweenIndex >= _tweens.Length)
                _currTweenIndex = 0;
        }

        // As in Stop, so the next Play begins at the first tween.
        _currTweenIndex = 0;
        _currAnimRoutine = null;
    }
}
