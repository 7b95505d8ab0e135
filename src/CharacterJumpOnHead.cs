/*
 * Damages an enemy or breakable that the character lands on from above, then bounces the character
 * off it. A trigger contact counts only when the character is in the normal state, was falling
 * fast and mostly straight down, and sits above the target and close to it horizontally.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;

public class CharacterJumpOnHead : CharacterAbility
{
  [SerializeField] private Damage _damage;

  [SerializeField] private float _minHeightOffset = 0.2f;
  [SerializeField] private float _maxHorzOffset = 1.5f;
  [SerializeField] private float _minDownSpeed = -4f;
  [SerializeField] private float _maxDownAngle = 60f;
  [SerializeField] private float _upForceOnHit = 8f;

  private RaycastHit2D[] _hitStorage;
  private Collider2D _lastCollider;
  
  protected override void Initialization()
  {
    base.Initialization();
  }

  private bool EvaluateAbilityConditions()
  {
    return AbilityPermitted && _condition.CurrentState == CharacterStates.CharacterConditions.Normal;
  }

  protected void OnTriggerEnter2D(Collider2D col)
  {
    if (!EvaluateAbilityConditions())
    {
      return;
    }

    if (!col.CompareTag("Enemy") && !col.CompareTag("Breakable"))
    {
      return;
    }

    var speed = _controller.PrevSpeed;
    // This uses the previous frame's speed. Example: a speed of (3, -5) passes, because -5 is
    // below -4 and its angle from straight down is about 31 degrees, which is under 60.
    if (speed.y > _minDownSpeed || Vector2.Angle(Vector2.down, speed) >= _maxDownAngle)
    {
      return;
    }

    var myPos = transform.position;
    var targetPos = col.transform.position;
    if (Mathf.Abs(myPos.x - targetPos.x) > _maxHorzOffset || myPos.y - targetPos.y < _minHeightOffset)
    {
      return;
    }

    var damageable = col.GetComponent<IDamageable>();
    if (damageable == null)
    {
      return;
    }

    // Apply bounce force
    float bounceForce = col.sharedMaterial == null ? _upForceOnHit : _upForceOnHit * col.sharedMaterial.bounciness;

    // Determine hit effect
    if (damageable.TakeDamage(_damage, this.gameObject, targetPos)) // Enemy has take hit
    {
      // The bounce happens only when TakeDamage reports a handled hit. A material with bounciness
      // 0.5 and the default force of 8 gives a bounce of 4.
      _controller.SetVerticalForce(bounceForce);
    }
  }

  protected override void InitializeAnimatorParameters()
  {
  }

  public override void UpdateAnimator()
  {
  }
}
