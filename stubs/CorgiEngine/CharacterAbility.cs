// Stand-in for the platformer kit (Corgi Engine): the base of every character ability.
using GameEngine.GameInput;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Events;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Driven by its Character: Initialization and InitializeAnimatorParameters once, then each frame
    /// HandleInput (player characters only), ProcessAbility and UpdateAnimator. The Invoke* calls raise
    /// the matching game AbilityEvents.
    /// </summary>
    public class CharacterAbility : MonoBehaviour
    {
        /// <summary>The inspector's permission checkbox, the value behind AbilityPermitted.</summary>
        public bool Permitted = true;
        public AbilityEvents AbilityEvents = new AbilityEvents
        {
            AbilityStartEvent = new UnityEvent(), AbilityStopEvent = new UnityEvent(),
            AbilityUsedEvent = new UnityEvent(), AbilityStopUsedEvent = new UnityEvent()
        };

        public virtual bool AbilityPermitted { get => Permitted; set => Permitted = value; }
        public bool AbilityInitialized { get; private set; }

        protected Character _character;
        protected Health _health;
        protected CorgiController _controller;
        protected MMStateMachine<CharacterStates.CharacterConditions> _condition;
        protected Animator _animator;
        /// <summary>The game's input; null for AI characters.</summary>
        protected PlayerInput _inputManager;

        internal void InitializeOnce()
        {
            if (AbilityInitialized) return;
            AbilityInitialized = true;
            Initialization();
            InitializeAnimatorParameters();
        }

        internal void HandleInputOnce() { if (_inputManager != null) HandleInput(); }

        protected virtual void Initialization()
        {
            _character = GetComponentInParent<Character>();
            _controller = GetComponentInParent<CorgiController>();
            _health = GetComponentInParent<Health>();
            if (_character != null)
            {
                _animator = _character.CharacterAnimator;
                _condition = _character.ConditionState;
                if (_character.CharacterType == Character.CharacterTypes.Player) _inputManager = PlayerInput.Instance;
            }
            else
            {
                _condition = new MMStateMachine<CharacterStates.CharacterConditions>();
            }
        }

        protected virtual void InitializeAnimatorParameters() { }
        protected virtual void HandleInput() { }
        public virtual void ProcessAbility() { }
        public virtual void UpdateAnimator() { }
        /// <summary>Called when the character revives.</summary>
        public virtual void Reset() { }

        /// <summary>Registers the parameter with the character when its animator has it.</summary>
        protected virtual void RegisterAnimatorParameter(string parameterName, AnimatorControllerParameterType parameterType)
        {
            if (_character == null) return;
            MMAnimator.AddAnimatorParamaterIfExists(_animator, parameterName, parameterType, _character._animatorParameters);
        }

        protected virtual void InvokeAbilityStart() { AbilityEvents?.AbilityStartEvent?.Invoke(); }
        protected virtual void InvokeAbilityStop() { AbilityEvents?.AbilityStopEvent?.Invoke(); }
        protected virtual void InvokeAbilityUsed() { AbilityEvents?.AbilityUsedEvent?.Invoke(); }
        protected virtual void InvokeAbilityStopUsed() { AbilityEvents?.AbilityStopUsedEvent?.Invoke(); }
    }
}
