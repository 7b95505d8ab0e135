/*
 * Plays the configured landing shake on the assigned camera shake when called.
 */
using UnityEngine;

public class CameraShakeCaller : MonoBehaviour
{
	[SerializeField] public CameraShake Shake;
	[SerializeField] public CamShakeArgs Landing;

	public void ShakeFromLanding()
	{
		Shake.AddShake(Landing);
	}
}
