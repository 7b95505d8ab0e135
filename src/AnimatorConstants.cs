/*
 * Caches Animator names as integer IDs, grouped into PlayerParams and WeaponParams. Each value is
 * computed once by Animator.StringToHash when its nested class is first initialized. Callers can
 * then pass the int to Animator methods instead of hashing a string on every call. A hash only
 * works if the same name exists in the Animator Controller it is used with. A misspelled or
 * renamed name still produces an ordinary-looking int that matches nothing.
 */
using UnityEngine;

public static class AnimatorConstants
{
    /// <summary>
    /// Fields are static readonly rather than const because StringToHash is a method call, which
    /// has to run at runtime during type initialization.
    /// </summary>
    public static class PlayerParams
    {
        /// <summary>
        /// Hashing is case-sensitive, so "xSpeed" and "XSpeed" give different IDs. Each string has
        /// to match the controller's name exactly, character for character.
        /// </summary>
        public static readonly int Attack = Animator.StringToHash("Attack");
        public static readonly int Grounded = Animator.StringToHash("Grounded");
        public static readonly int Alive = Animator.StringToHash("Alive");
        public static readonly int xSpeed = Animator.StringToHash("xSpeed");
        public static readonly int ySpeed = Animator.StringToHash("ySpeed");
        public static readonly int CollidingLeft = Animator.StringToHash("CollidingLeft");
        public static readonly int CollidingRight = Animator.StringToHash("CollidingRight");
        public static readonly int CollidingBelow = Animator.StringToHash("CollidingBelow");
        public static readonly int CollidingAbove = Animator.StringToHash("CollidingAbove");
        public static readonly int Idle = Animator.StringToHash("Idle");
        public static readonly int FacingRight = Animator.StringToHash("FacingRight");
        public static readonly int Death = Animator.StringToHash("Death");
        public static readonly int Damage = Animator.StringToHash("Damage");
        public static readonly int Crouching = Animator.StringToHash("Crouching");
        public static readonly int Crawling = Animator.StringToHash("Crawling");
        public static readonly int Dashing = Animator.StringToHash("Dashing");
        public static readonly int Speed = Animator.StringToHash("Speed");
        public static readonly int Walking = Animator.StringToHash("Walking");
        public static readonly int Running = Animator.StringToHash("Running");
        public static readonly int Jumping = Animator.StringToHash("Jumping");
        public static readonly int DoubleJumping = Animator.StringToHash("DoubleJumping");
        public static readonly int Swimming = Animator.StringToHash("Swimming");
        public static readonly int SwimmingIdle = Animator.StringToHash("SwimmingIdle");
        public static readonly int HitTheGround = Animator.StringToHash("HitTheGround");
        public static readonly int LadderClimbing = Animator.StringToHash("LadderClimbing");
        public static readonly int LadderClimbingSpeedX = Animator.StringToHash("LadderClimbingSpeedX");
        public static readonly int LadderClimbingSpeedY = Animator.StringToHash("LadderClimbingSpeedY");
        public static readonly int WallClinging = Animator.StringToHash("WallClinging");
        public static readonly int WallJumping = Animator.StringToHash("WallJumping");

        public static readonly int PowerLevel = Animator.StringToHash("PowerLevel");
        public static readonly int Stance = Animator.StringToHash("Stance");
        public static readonly int StanceChange = Animator.StringToHash("StanceChange");
    }

    /// <summary>
    /// Idle here hashes the same string as PlayerParams.Idle, so the two fields hold equal ints
    /// even though they live in different groups.
    /// </summary>
    public static class WeaponParams
    {
        public static readonly int Idle = Animator.StringToHash("Idle");
        public static readonly int Start = Animator.StringToHash("Start");
        public static readonly int DelayBeforeUse = Animator.StringToHash("DelayBeforeUse");
        public static readonly int SingleUse = Animator.StringToHash("SingleUse");
        public static readonly int Use = Animator.StringToHash("Use");
        public static readonly int DelayBetweenUses = Animator.StringToHash("DelayBetweenUses");
        public static readonly int Stop = Animator.StringToHash("Stop");
        public static readonly int ReloadStart = Animator.StringToHash("ReloadStart");
        public static readonly int Reload = Animator.StringToHash("Reload");
        public static readonly int ReloadStop = Animator.StringToHash("ReloadStop");

        public static readonly int WeaponAngle = Animator.StringToHash("WeaponAngle");
        public static readonly int WeaponAngleRelative = Animator.StringToHash("WeaponAngleRelative");
    }
}
