/*
 * Polls a fixed set of named buttons and two axes from the cross-platform input manager whenever
 * GetInputs is called, and stores the results on InputButton and InputAxis objects for other code
 * to read between polls. Init builds the list that SetButtonActive resets from, and OnEnable
 * spawns the on-screen mobile control rig that LockInput, UnlockInput and SetButtonActive work on.
 * LockInput stops polling and zeroes the polled states. UnlockInput resumes polling and shows the
 * rig again.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections.Generic;

namespace GameEngine.GameInput
{
public class PlayerInput : MonoSingleton<PlayerInput> {

    private const string PAUSE_INPUT_NAME = "Cancel";
    private const string INTERACT_INPUT_NAME = "Fire3";
    public const string MELEEATTACK_INPUT_NAME = "Fire2";
    public const string RANGEDATTACK_INPUT_NAME = "Fire1";
    private const string JUMP_INPUT_NAME = "Jump";
    private const string DASH_INPUT_NAME = "Dash";
    private const string RUN_INPUT_NAME = "Run";
    /// <summary>
    /// Swim and Fly reuse the Jump and Dash input names, so after each GetInputs call their states
    /// match those buttons exactly.
    /// </summary>
    private const string SWIM_INPUT_NAME = "Jump";
    private const string FLY_INPUT_NAME = "Dash";
    private const string HORIZONTAL_INPUT_NAME = "Horizontal";
    private const string VERTICAL_INPUT_NAME = "Vertical";

    public bool HaveControl
    {
        get
        {
            return m_HaveControl;
        }
    }

    // Variables
    public Vector2			        Threshold       = new Vector2(0.1f, 0.4f);

    // Input buttons
    public InputButton              Pause           = new InputButton(PAUSE_INPUT_NAME);
    public InputButton              Interact        = new InputButton(INTERACT_INPUT_NAME);
    public InputButton		        MeleeAttack     = new InputButton(MELEEATTACK_INPUT_NAME);
    public InputButton              RangedAttack    = new InputButton(RANGEDATTACK_INPUT_NAME);
    public InputButton              Jump            = new InputButton(JUMP_INPUT_NAME);
    public InputButton				Dash	        = new InputButton(DASH_INPUT_NAME);
    public InputButton              Run             = new InputButton(RUN_INPUT_NAME);
    public InputButton				Swim	        = new InputButton(SWIM_INPUT_NAME);				// Essentially the same as the "Jump" input button
    public InputButton				Fly		        = new InputButton(FLY_INPUT_NAME);				// Essentially the same as the "Dash" input button
    public InputButton				Shoot	        = new InputButton(DASH_INPUT_NAME);
    public InputButton				ShootAxis	    = new InputButton(DASH_INPUT_NAME);
    public InputButton				Reload	        = new InputButton(DASH_INPUT_NAME);

    // Input axes
    public InputAxis				Horizontal	    = new InputAxis(HORIZONTAL_INPUT_NAME);		        // 1: If pressing the right key/stick (or held down)		-1: if pressing the left key/stick (or held down)
    public InputAxis				Vertical	    = new InputAxis(VERTICAL_INPUT_NAME);		        // 1: If pressing the Up key/stick (or held down)		-1: if pressing the Down key/stick (or held down)


    // Debugger
    protected bool m_DebugMenuIsOpen = false;

    // Locking input
    protected bool _locked = false;

    // Private members
    private MobileControlRig                                _mobileControls;
    /// <summary>
    /// Holds only the seven buttons added in Init, so SetButtonActive can only reset a button whose
    /// input name matches one of these.
    /// </summary>
    private List<InputButton>                               _buttons;

    protected bool                                          m_HaveControl = true;

    protected override void Init()
    {
        base.Init();
        // Built here rather than in a field initializer, because C# field initializers cannot
        // refer to other instance fields such as Pause.
        _buttons = new List<InputButton>()
        {
            Pause,
            Interact,
            MeleeAttack,
            RangedAttack,
            Jump,
            Dash,
            Run,
        };
    }

    private void OnEnable()
    {

        if(_mobileControls == null)
        {
            // The null check means the rig is created only once, and later enables keep the
            // existing instance. The lock, unlock and SetButtonActive methods all need this rig to
            // exist first.
            _mobileControls = Instantiate(ResourceManager.GetResource<MobileControlRig>("UI/MobileControls"));
        }
        
    }

    public void GetInputs()
    {

        // While locked, the states set by LockInput's resets stay in place, so every polled button
        // reads Off and both axes read zero.
        if (_locked)
            return;

        // Input buttons
        Pause.Get();
        Interact.Get();
        MeleeAttack.Get();
        RangedAttack.Get();
        Jump.Get();
        Dash.Get();
        Run.Get();
        Swim.Get();
        Fly.Get();
        Horizontal.Get();
        Vertical.Get();
        // F12 is read straight from Unity's Input rather than the cross-platform manager, and
        // because of the early return it only toggles the debug flag while input is unlocked.
        if (Input.GetKeyDown(KeyCode.F12))
        {
            m_DebugMenuIsOpen = !m_DebugMenuIsOpen;
        }
    }

    public void LockInput(bool full = false)
    {
        _locked = true;

        // Only a full lock hides the rig and stops it receiving touches. A partial lock leaves the
        // on-screen controls visible but ignores them.
        if(full)
        {
            CanvasGroup group = _mobileControls.GetComponent<CanvasGroup>();
            group.interactable = false;
            group.blocksRaycasts = false;
            group.alpha = 0;
        }

        Pause.Reset();
        Interact.Reset();
        MeleeAttack.Reset();
        RangedAttack.Reset();
        Jump.Reset();
        Dash.Reset();
        Run.Reset();
        Swim.Reset();
        Fly.Reset();
        Horizontal.Reset();
        Vertical.Reset();
    }

    /// <summary>
    /// Always makes the rig visible and interactive, even after a partial lock. It does not poll,
    /// so values stay zero until the next GetInputs call.
    /// </summary>
    public void UnlockInput()
    {
        _locked = false;

        CanvasGroup group = _mobileControls.GetComponent<CanvasGroup>();
        group.interactable = true;
        group.blocksRaycasts = true;
        group.alpha = 1;
    }

    public void SetButtonActive(string btnName, bool active)
    {
        // Passing true includes inactive children, so a button hidden earlier can be found and
        // shown again.
        foreach(ButtonHandler button in _mobileControls.GetComponentsInChildren<ButtonHandler>(true))
        {
            if(button.Name == btnName)
            {
                button.gameObject.SetActive(active);
                // Showing a button stops at the first matching handler. Hiding one also resets the
                // matching InputButton so it does not stay pressed. In that case btnName must
                // match an InputKey in _buttons, because Find's result is used without a check.
                if (active)
                    break;

                _buttons.Find(x => x.InputKey == btnName).Reset();
                return;
            }
        }
    }

    /////////////////////////////////////////////
    // Inner classes
    public class InputButton
    {
        // Properties
        // Status properties
        public bool                     Down            { get; private set; }           // Just pressed
        public bool                     Up              { get; private set; }           // Just released
        public bool                     Press           { get; private set; }           // Pressed and not released
        /// <summary>
        /// Up is not considered here, so on a frame that only reports a release, Off is true and On
        /// is false.
        /// </summary>
        public bool                     Off             {  get { return !Down && !Press; } }
        public bool                     On              { get { return Down || Press; } }

        public string                   InputKey        { get { return _inputKey; } }

        // Private members
        private string                  _inputKey;

        // Constructors
        public InputButton(string inputKey)
        {
            _inputKey = inputKey;
        }

        // Functions
        public void Get()
        {
            // Each call overwrites all three states for the current frame, so a press seen only in
            // a skipped frame is lost.
            Down = CrossPlatformInputManager.GetButtonDown(_inputKey);
            Up = CrossPlatformInputManager.GetButtonUp(_inputKey);
            Press = CrossPlatformInputManager.GetButton(_inputKey);
        }

        public void Reset()
        {
            Up = Press = Down = false;
        }
    }	// InputButton

    public class InputAxis
    {
        public float                    Value           { get; private set; }
        /// <summary>
        /// Any magnitude above Mathf.Epsilon counts as input, so a value of 0.05 returns true.
        /// Threshold is not applied here.
        /// </summary>
        public bool                     ReceivingInput  {  get { return Mathf.Abs(Value) > Mathf.Epsilon; } }
        
        // Private members
        private string                  _inputKey;

        // Constructors
        public InputAxis(string inputKey)
        {
            _inputKey = inputKey;
        }

        // Functions
        public void Get()
        {
            Value = CrossPlatformInputManager.GetAxis(_inputKey);
        }

        public void Reset()
        {
            Value = 0;
        }
    }   // InputAxis
}
}
