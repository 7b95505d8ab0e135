// Stand-in for the platformer kit (Corgi Engine): the character controller, plain but moving for real.
using System;
using UnityEngine;

/// <summary>The controller's physics settings. Global, as the game's ControllerPhysicsVolume2D names it
/// without the kit's namespace.</summary>
[Serializable]
public class ControllerParameters
{
    /// <summary>Vertical acceleration in units per second squared (negative pulls down).</summary>
    public float Gravity = -30f;
}

namespace MoreMountains.CorgiEngine
{

    /// <summary>
    /// Keeps a speed and moves its transform by it once a frame (in LateUpdate, after the character's
    /// abilities ran). Gravity adds to the vertical speed while active and airborne. With collisions on
    /// and a PlatformMask set, a downward ray from the pivot (the feet) lands it on a platform.
    /// </summary>
    public class CorgiController : MonoBehaviour
    {
        public ControllerParameters DefaultParameters = new ControllerParameters();
        /// <summary>Layers the character stands on; none means it never lands.</summary>
        public LayerMask PlatformMask;

        public ControllerParameters Parameters => _overrideParameters ?? DefaultParameters;
        public Vector2 Speed => _speed;
        /// <summary>The speed the last frame's move used, before gravity or landing changed it.</summary>
        public Vector2 PrevSpeed { get; protected set; }

        protected Vector2 _speed;
        protected ControllerParameters _overrideParameters;
        protected bool _gravityActive = true;
        protected bool _collisionsOn = true;
        protected bool _grounded;
        protected const float GroundSkin = 0.05f;

        public virtual void SetForce(Vector2 force) { _speed = force; _grounded &= force.y <= 0f; }
        public virtual void SetHorizontalForce(float x) { _speed.x = x; }
        public virtual void SetVerticalForce(float y) { _speed.y = y; _grounded &= y <= 0f; }
        public virtual void GravityActive(bool state) { _gravityActive = state; }
        public virtual void CollisionsOn() { _collisionsOn = true; }
        public virtual void CollisionsOff() { _collisionsOn = false; _grounded = false; }
        public virtual void ResetOverrideParameters() { _overrideParameters = null; }

        protected virtual void LateUpdate()
        {
            float dt = Time.deltaTime;
            PrevSpeed = _speed;
            if (_gravityActive && !_grounded) _speed.y += Parameters.Gravity * dt;

            Vector2 step = _speed * dt;
            _grounded = false;
            if (_collisionsOn && step.y <= 0f && PlatformMask.value != 0)
            {
                RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, GroundSkin - step.y, PlatformMask);
                if (hit)
                {
                    step.y = -hit.distance;
                    // The landing frame keeps the fall it made (so a pad below sees it falling); 0 once grounded.
                    _speed.y = dt > 0f ? step.y / dt : 0f;
                    _grounded = true;
                }
            }
            transform.position += new Vector3(step.x, step.y, 0f);
        }
    }
}
