// Stand-in for the platformer kit (Corgi Engine): the character, its states and its per-frame ability loop.
using System.Collections.Generic;
using GameEngine.Events;
using GameEngine.GameInput;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class CharacterStates
    {
        public enum CharacterConditions { Normal, ControlledMovement, Frozen, Paused, Dead }
    }

    /// <summary>
    /// A player or AI entity. Set up from BaseEntity's Init (its Awake), then again in Start for
    /// components added after Awake. Each frame (unless dead) a player reads the input, then every
    /// enabled ability handles input (players only), processes, and updates the animator.
    /// When its Health dies it turns Dead, stops its AI brain, and a player raises LevelEvent PlayerDeath.
    /// </summary>
    public class Character : BaseEntity, ICharacter
    {
        public enum CharacterTypes { Player, AI }
        public enum FacingDirections { Left, Right }

        public CharacterTypes CharacterType = CharacterTypes.AI;
        /// <summary>Falls back to the Animator on this object.</summary>
        public Animator CharacterAnimator;
        /// <summary>The visual part; flipped when the character turns (the character's own transform when unset).</summary>
        public GameObject CharacterModel;
        public bool IsFacingRight = true;

        public MMStateMachine<CharacterStates.CharacterConditions> ConditionState { get; } =
            new MMStateMachine<CharacterStates.CharacterConditions>(CharacterStates.CharacterConditions.Normal);
        /// <summary>Animator parameters the abilities registered (those the animator really has).</summary>
        public List<string> _animatorParameters { get; set; } = new List<string>();

        protected CorgiController _controller;
        protected Health _health;
        protected List<CharacterAbility> _abilities = new List<CharacterAbility>();
        protected CharacterStates.CharacterConditions _conditionBeforeFreeze;

        protected override void Init()
        {
            base.Init();
            if (CharacterAnimator == null) CharacterAnimator = GetComponent<Animator>();
            SetUp();
        }

        protected virtual void Start() { SetUp(); }

        /// <summary>Hooks the health and initializes the abilities not yet initialized; safe to repeat.</summary>
        protected virtual void SetUp()
        {
            if (_controller == null) _controller = GetComponent<CorgiController>();
            if (_health == null)
            {
                _health = GetComponent<Health>();
                if (_health != null)
                {
                    _health.OnDeath += OnHealthDeath;
                    _health.OnRevive += OnHealthRevive;
                }
            }
            foreach (CharacterAbility ability in GetComponents<CharacterAbility>())
            {
                if (_abilities.Contains(ability)) continue;
                _abilities.Add(ability);
                ability.InitializeOnce();
            }
        }

        protected virtual void Update()
        {
            if (ConditionState.CurrentState == CharacterStates.CharacterConditions.Dead) return;
            bool player = CharacterType == CharacterTypes.Player;
            if (player) PlayerInput.Instance.GetInputs();

            CharacterAbility[] abilities = _abilities.ToArray();
            if (player)
                foreach (CharacterAbility a in abilities) if (Active(a)) a.HandleInputOnce();
            foreach (CharacterAbility a in abilities) if (Active(a)) a.ProcessAbility();
            foreach (CharacterAbility a in abilities) if (Active(a)) a.UpdateAnimator();
        }

        private static bool Active(CharacterAbility a) => a != null && a.enabled;

        protected virtual void OnHealthDeath()
        {
            ConditionState.ChangeState(CharacterStates.CharacterConditions.Dead);
            AIBrain brain = GetComponent<AIBrain>();
            if (brain != null) brain.BrainActive = false;
            if (CharacterType == CharacterTypes.Player)
                EventManager.TriggerEvent(new LevelEvent(LevelEvent.EventTypes.PlayerDeath));
        }

        protected virtual void OnHealthRevive()
        {
            ConditionState.ChangeState(CharacterStates.CharacterConditions.Normal);
            foreach (CharacterAbility a in _abilities) if (a != null) a.Reset();
        }

        /// <summary>Turns the character around: the facing flag and the model's horizontal scale.</summary>
        public virtual void Flip(bool IgnoreFlipOnDirectionChange = false)
        {
            IsFacingRight = !IsFacingRight;
            Transform model = CharacterModel != null ? CharacterModel.transform : transform;
            Vector3 scale = model.localScale;
            model.localScale = new Vector3(-scale.x, scale.y, scale.z);
        }

        public virtual void Face(FacingDirections direction)
        {
            if ((direction == FacingDirections.Right) != IsFacingRight) Flip();
        }

        /// <summary>Holds the character still: no gravity, no speed, condition Frozen.</summary>
        public virtual void Freeze()
        {
            if (ConditionState.CurrentState == CharacterStates.CharacterConditions.Frozen) return;
            if (_controller != null)
            {
                _controller.GravityActive(false);
                _controller.SetForce(Vector2.zero);
            }
            _conditionBeforeFreeze = ConditionState.CurrentState;
            ConditionState.ChangeState(CharacterStates.CharacterConditions.Frozen);
        }

        public virtual void UnFreeze()
        {
            if (ConditionState.CurrentState != CharacterStates.CharacterConditions.Frozen) return;
            if (_controller != null) _controller.GravityActive(true);
            ConditionState.ChangeState(_conditionBeforeFreeze);
        }
    }
}
