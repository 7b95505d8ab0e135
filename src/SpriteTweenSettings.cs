/*
 * Asset describing one tween step: for each channel a toggle, a curve over normalized time and a
 * target, plus a random start-delay range and a duration in seconds.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "SO/SpriteTweenSettings")]
public class SpriteTweenSettings : ScriptableObject
{
    public bool TweenPosition;
    public AnimationCurve PositionCurve;
    public Vector3 PositionTarget;

    public bool TweenRotation;
    public AnimationCurve RotationCurve;
    public Vector3 RotationTarget;

    public bool TweenScale;
    public AnimationCurve ScaleCurve;
    public Vector3 ScaleTarget;

    public bool TweenAlpha;
    public AnimationCurve AlphaCurve;
    public float AlphaTarget;

    public float DelayMin;
    public float DelayMax;
    
    public float Duration;
}
