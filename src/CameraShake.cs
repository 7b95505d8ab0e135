/*
 * Adds random camera jitter in Cinemachine's Body stage, drawing each axis uniformly within plus
 * or minus the current shake velocity. AddShake drives that velocity with a tween that follows the
 * impact curve.
 */
using System;
using Cinemachine;
using DG.Tweening;
using UnityEngine;

[ExecuteInEditMode]
[SaveDuringPlay]
[AddComponentMenu("")] // Hide in menu
public class CameraShake : CinemachineExtension
{
  public Vector3 ShakeVelocity { get; private set; }

  protected override void PostPipelineStageCallback(
      CinemachineVirtualCameraBase vcam,
      CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
  {
    if (stage == CinemachineCore.Stage.Body)
    {
      state.PositionCorrection += GetOffset();
    }
  }

  private Vector3 GetOffset()
  {
    return new Vector3(
      UnityEngine.Random.Range(-ShakeVelocity.x, ShakeVelocity.x),
      UnityEngine.Random.Range(-ShakeVelocity.y, ShakeVelocity.y),
      UnityEngine.Random.Range(-ShakeVelocity.z, ShakeVelocity.z)
    );
  }

  public void AddShake(CamShakeArgs args)
  {
    Vector3 prev = Vector3.zero;
    DOVirtual.Float(0, 1, args.Duration, value =>
    {
      // Each tween subtracts only its own last contribution before adding its new one, so
      // overlapping shakes add together and each one leaves zero behind when its curve ends at
      // zero.
      ShakeVelocity -= prev;

      var fac = args.ImpactCurve.Evaluate(value); 
      prev = args.Velocity * fac;

      ShakeVelocity += prev;
    }).SetEase(Ease.Linear).SetUpdate(UpdateType.Normal);
  }
}
