using System;
using UnityEngine;

[Serializable]
public class CamShakeArgs
{
  public Vector3 Velocity = Vector2.one;
  public float Duration = 0.5f;
	/// <summary>
	/// Curve rises from 0 to 1 and back to 0, so a shake fades in and out, and its share returns to
	/// zero when the tween finishes.
	/// </summary>
	public AnimationCurve ImpactCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
  [Range(0f, 100f)]
  public float amplitude = 1.0f;

  [Range(0.00001f, 0.99999f)]
  public float frequency = 0.98f;

  [Range(1, 4)]
  public int octaves = 2;

  [Range(0.00001f, 5.0f)]
  public float persistance = 0.2f;

  [Range(0.00001f, 100f)]
  public float lacunarity = 20f;

  [Range(0.00001f, 0.99999f)]
  public float burstFrequency = 0.5f;

  [Range(0, 5)]
  public int burstContrast = 2;
}
