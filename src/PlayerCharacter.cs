/*
 * Moves the camera follow target on each physics step. Horizontally it leads in the facing
 * direction and further with speed, and vertically it offsets toward held up or down input after a
 * delay. Start turns the damp times into speeds so the full offset is covered in about that time.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using GameEngine.GameInput;

public class PlayerCharacter : MonoBehaviour
{
  public CorgiController Controller;
  public CharacterHorizontalMovement Movement;
  
  public Transform cameraFollowTarget;
  public float cameraHorizontalFacingOffset;
  public float cameraHorizontalSpeedOffset;
  public float cameraVerticalInputOffset;
  public float maxHorizontalDeltaDampTime;
  public float maxVerticalDeltaDampTime;
  public float verticalCameraOffsetDelay;
  public bool spriteOriginallyFacesLeft;
  public SpriteRenderer spriteRenderer;

  protected float m_CamFollowHorizontalSpeed;
  protected float m_CamFollowVerticalSpeed;
  protected float m_VerticalCameraOffsetTimer;

  protected Vector2 m_MoveVector;

  private void Start()
  {
    if (!Mathf.Approximately(maxHorizontalDeltaDampTime, 0))
    {
      float maxHorzOffset = Movement.WalkSpeed * cameraHorizontalSpeedOffset + cameraHorizontalFacingOffset;
      // Example: a walk speed of 6, a speed offset of 0.5 and a facing offset of 1 give a maximum
      // offset of 4, and a damp time of 2 turns that into 2 units per second.
      m_CamFollowHorizontalSpeed = maxHorzOffset / maxHorizontalDeltaDampTime;
    }

    if (!Mathf.Approximately(maxVerticalDeltaDampTime, 0))
    {
      float maxVertOffset = cameraVerticalInputOffset;
      m_CamFollowVerticalSpeed = maxVertOffset / maxVerticalDeltaDampTime;
    }
  }

  private void FixedUpdate()
  {
    UpdateCameraFollowTargetPosition();
  }

  protected void UpdateCameraFollowTargetPosition()
  {
    float targetCamX;
    float targetCamY = 0;
    m_MoveVector = Controller.Speed;

    // Facing comes from the sign of the speed, whatever way the sprite art faces; at zero speed this
    // counts as facing right.
    float horzDir = (Controller.Speed.x < 0f ? -1f : 1f) * cameraHorizontalFacingOffset;
    horzDir += m_MoveVector.x * cameraHorizontalSpeedOffset;

    if (Mathf.Approximately(m_CamFollowHorizontalSpeed, 0))
    {
      targetCamX = horzDir;
    }
    else
    {
      // The rate times deltaTime is used as a Lerp fraction, so each step closes a share of the
      // remaining gap instead of moving at a constant speed.
      targetCamX = Mathf.Lerp(cameraFollowTarget.localPosition.x, horzDir, m_CamFollowHorizontalSpeed*Time.deltaTime);
    }

    bool updateCamY = false;

    // Held vertical input must last verticalCameraOffsetDelay before Y follows it. Until then
    // targetCamY stays 0, so the target's Y is set to 0.
    if (!Mathf.Approximately(MonoSingleton<PlayerInput>.Instance.Vertical.Value, 0))
    {
      m_VerticalCameraOffsetTimer += Time.deltaTime;
      if (m_VerticalCameraOffsetTimer >= verticalCameraOffsetDelay)
      {
        updateCamY = true;
      }
    }
    else
    {
      updateCamY = true;
      m_VerticalCameraOffsetTimer = 0;
    }

    if (updateCamY)
    {
      float targetY = MonoSingleton<PlayerInput>.Instance.Vertical.Value * cameraVerticalInputOffset;
      if (Mathf.Approximately(m_CamFollowVerticalSpeed, 0f))
      {
        targetCamY = targetY;
      }
      else
      {
        // MoveTowards gives a constant speed; for example, an offset of 3 over 0.5 seconds moves
        // at 6 units per second.
        targetCamY = Mathf.MoveTowards(
            cameraFollowTarget.localPosition.y,
            targetY,
            m_CamFollowVerticalSpeed * Time.deltaTime);
      }
    }

    cameraFollowTarget.localPosition = new Vector2(targetCamX, targetCamY);
  }
}
