// Stand-in for the platformer kit (Corgi Engine): the kit's own abilities that the game reaches.
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    /// <summary>Walking; the game only reads its speed.</summary>
    public class CharacterHorizontalMovement : CharacterAbility
    {
        /// <summary>Walking speed in units per second.</summary>
        public float WalkSpeed = 6f;
    }

    /// <summary>
    /// A straight horizontal dash in the facing direction, without gravity: DashDistance covered at
    /// DashDistance / DashDuration units per second, the last step cut to land on the distance.
    /// Players start it with the Dash button, AI through StartDash.
    /// </summary>
    public class CharacterDash : CharacterAbility
    {
        public float DashDistance = 3f;
        public float DashDuration = 0.2f;

        public bool Dashing { get; protected set; }
        protected float _dashStartX;
        protected float _dashStartTime;

        protected override void HandleInput()
        {
            if (_inputManager.Dash.Down) StartDash();
        }

        public virtual void StartDash()
        {
            if (!AbilityPermitted || Dashing || _controller == null
                || _condition.CurrentState != CharacterStates.CharacterConditions.Normal) return;
            Dashing = true;
            _dashStartX = transform.position.x;
            _dashStartTime = Time.time;
            _controller.GravityActive(false);
            PushDash();
            InvokeAbilityStart();
        }

        public override void ProcessAbility()
        {
            if (!Dashing) return;
            // Stops once the distance is covered, on any change of condition, or when something holds
            // it back well past its duration.
            if (DashDistance - Mathf.Abs(transform.position.x - _dashStartX) <= 0.0001f
                || _condition.CurrentState != CharacterStates.CharacterConditions.Normal
                || Time.time > _dashStartTime + 2f * DashDuration) StopDash();
            else PushDash();
        }

        protected virtual void PushDash()
        {
            float direction = _character == null || _character.IsFacingRight ? 1f : -1f;
            float speed = DashDistance / Mathf.Max(DashDuration, 0.0001f);
            float remaining = DashDistance - Mathf.Abs(transform.position.x - _dashStartX);
            if (Time.deltaTime > 0f) speed = Mathf.Min(speed, remaining / Time.deltaTime);
            _controller.SetForce(new Vector2(direction * speed, 0f));
        }

        public virtual void StopDash()
        {
            if (!Dashing) return;
            Dashing = false;
            _controller.SetHorizontalForce(0f);
            _controller.GravityActive(true);
            InvokeAbilityStop();
        }

        public override void Reset() { StopDash(); }
    }

    /// <summary>
    /// Swimming while inside water (the game's Water trigger calls EnterWater/ExitWater); in water the
    /// Swim button gives an upward stroke of SwimForce.
    /// </summary>
    public class CharacterSwim : CharacterAbility
    {
        public float SwimForce = 5f;

        public bool InWater { get; protected set; }
        protected bool _stroke;

        public virtual void EnterWater()
        {
            if (InWater) return;
            InWater = true;
            InvokeAbilityStart();
        }

        public virtual void ExitWater()
        {
            if (!InWater) return;
            InWater = false;
            _stroke = false;
            InvokeAbilityStop();
        }

        protected override void HandleInput()
        {
            if (InWater && _inputManager.Swim.Down) _stroke = true;
        }

        public override void ProcessAbility()
        {
            if (!_stroke) return;
            _stroke = false;
            if (!AbilityPermitted || _controller == null
                || _condition.CurrentState != CharacterStates.CharacterConditions.Normal) return;
            _controller.SetVerticalForce(SwimForce);
            InvokeAbilityUsed();
        }
    }
}
