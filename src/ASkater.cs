/*
 * Base skater behaviour that reads the accelerate and jump buttons each frame, asks the Moves
 * state machine for moves by string ID, and passes Update and FixedUpdate on to the current move,
 * which may ask for further moves itself. Awake calls Init, which runs Setup once to initialize
 * the moves, prepare two additive lean layers and subscribe to state changes. Each state change
 * switches the effect parts on by chance for effect moves and off otherwise. FixedUpdate derives
 * the moving flag and Speed from Velocity and drops to idle after a short standstill, while
 * subclasses supply physics, balancing and grind detection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Skater;

public abstract class ASkater : MonoBehaviour
{
    public GameObject skaterModel;
    public GameObject frontWheels;
    public GameObject backWheels;
    
    public AnimationClip leanForwardClip;
    public AnimationClip leanBackwardClip;

    public SkaterFSM Moves;

    /// <summary>
    /// When false, Update and FixedUpdate skip input and the current move's steps, except for a
    /// WinMove.
    /// </summary>
    [HideInInspector]
    public bool controllable = true;

    // Stats:
    public int level = 1;
    /// <summary>
    /// RollingMove refuses acceleration above maxSpeed - 2, e.g. above 6 with the default 8.
    /// </summary>
    public float maxSpeed = 8;
    public float accelerationPower = 20;
    public float boardFriction = 10;
    public float dexterity = 3;
    public float minJumpPower = 1f;
    public float maxJumpPower = 8f;

    // buttons:
    public string accelerateButton = "Accelerate";
    public string jumpButton = "Jump";

    public List<GameObject> effectParts = new List<GameObject>();

    public abstract float DistanceToGround { get; }
	
	[SerializeField]
	private float speed;
	
	[SerializeField]
	protected bool isOnGround;
	
	[SerializeField]
	protected bool isMoving;
	
	[SerializeField]
	protected bool isCrashed;
	
	[SerializeField]
	protected bool accelerates;
	
	[SerializeField]
	protected bool jumps;
	
	/// <summary>
	/// Makes Init run Setup at most once, so calling Init before Awake does not subscribe
	/// OnStateChange twice.
	/// </summary>
	private bool initialized = false;
	
	private bool effectsEnabled = true;
	
	private AnimationState leanForwardState;
	private AnimationState leanBackwardState;
	
	public float Speed
	{
		get { return speed; }
		set { speed = value; }
	}
	
	public bool IsOnGround
	{
		get { return isOnGround; }
	}
	
	public bool IsMoving
	{
		get { return isMoving; }
		// Only changes while on the ground, so in the air the flag keeps its last value.
		set 
		{ 
			if (IsOnGround && isMoving != value)
				isMoving = value;
		}
	}
		
	public bool IsCrashed
	{
		get { return isCrashed; }
	}
	
	public bool Accelerates
	{
		get { return accelerates; }
	}	
	
	public bool Jumps
	{
		get { return jumps; }
	}
	
	public bool EffectsEnabled
	{
		get { return effectsEnabled; }
		set 
		{
			if (value != effectsEnabled)
			{
				foreach (GameObject go in effectParts)
				{
					go.active = value;
				}
				effectsEnabled = value;
			}
		}
	}

    public abstract Vector3 Velocity { get; set; }

    public abstract bool WillGrind { get; }

    /// <summary>
    /// Time of the last physics tick with speed above 1; FixedUpdate waits 0.5 s past it before
    /// going idle.
    /// </summary>
    private float lastTimeMoved;

    void DoLeaning()
    {
        leanForwardState.enabled = leanBackwardState.enabled = true;
        // Maps z from 0..360 to -180..180 and scales by 3/180, so ±60° gives ±1; e.g. z = 330
        // gives -30 and time -0.5, which sets the backward lean to half and the forward lean to 0,
        // and past 60° the clamps hold the full pose.
        float time = 3*((transform.rotation.eulerAngles.z + 180) % 360 - 180) / 180;
        time.ToString().updateStats("Lean");
        leanForwardState.normalizedTime = Mathf.Clamp(time, 0, 1);
        leanBackwardState.normalizedTime = Mathf.Clamp(-time, 0, 1);
    }

    void StopLeaning()
    {
        leanForwardState.enabled = leanBackwardState.enabled = false;
    }

    /// <summary>
    /// ClampForever holds the pose set by normalizedTime, and additive blending on layer 10 lays
    /// the lean over the playing move animation.
    /// </summary>
    void InitLean(ref AnimationState lean)
    {
        lean.wrapMode = WrapMode.ClampForever;
        lean.blendMode = AnimationBlendMode.Additive;
        lean.layer = 10;
        lean.weight = 1f;
        lean.enabled = true;
    }

    private void OnStateChange(object sender, EventArgs e)
    {
        var state = (e as FSMStateChangeEventArgs<IFSMState<ASkater>>).next as AMove;
        if (state is AEffectMove)
        {
            // Rolls once per entry; with chance 0.5 the parts show on about half the entries, and
            // with 0 never.
            EffectsEnabled = UnityEngine.Random.value < ((AEffectMove)state).chance;
        }
        else
        {
            EffectsEnabled = false;
        }
        SendMessage("OnMoveChange", state, SendMessageOptions.DontRequireReceiver);
    }
    
    public virtual void Crash()
    {
        Moves.ChangeTo("crash");
        isCrashed = true;
        StopLeaning();
    }
    
    public virtual void Fall()
    {
        Moves.ChangeTo("fall");
        isCrashed = true;
        StopLeaning();
    }
    
    public virtual void Reset()
    {
        // Cleared before asking for air, since CrashMove and FallMove only accept air once
        // IsCrashed is false.
        isCrashed = false;
        transform.rotation = Quaternion.identity;
        Moves.ChangeTo("air");
    }
	
	protected abstract void InAirBalancing();

    public abstract void Accelerate(AccelerationMove move);
    public abstract IEnumerator Jump(JumpMove move);

    /// <summary>
    /// Moves.Init runs first; skaterModel must have an animation holding both lean clips, or the
    /// lookups fail.
    /// </summary>
    protected virtual void Setup()
    {
        Moves.Init(this);
        leanForwardState = skaterModel.animation[leanForwardClip.name];
        leanBackwardState = skaterModel.animation[leanBackwardClip.name];

        InitLean(ref leanForwardState);
        InitLean(ref leanBackwardState);

        Moves.StateChange += OnStateChange;
    }
	
	public void Init()
	{
		if (initialized)
			return;
		Setup();
		initialized = true;
		
	}
	
	public void Awake()
	{	
		Init();
	}
	
	/// <summary>
	/// The ifs store the button states behind Accelerates and Jumps; acceleration is requested
	/// every frame the button is held, a jump only on the press frame.
	/// </summary>
	public virtual void Update()
	{
        if (controllable)
        {
            if (accelerates = InputManager.Instance.GetButton(accelerateButton))
            {
                Moves.ChangeTo("acceleration");
            }

            if (jumps = InputManager.Instance.GetButtonDown(jumpButton))
            {
                Debug.Log("ASkater::Update(): changing state to jump");
                Moves.ChangeTo("jump");
            }

            if (Moves.Current != null)
            {
                Moves.Current.Update(this);
            }
        }
        if (Moves.Current != null && Moves.Current is WinMove)
            Moves.Current.Update(this);

        // Leaning follows the board's tilt only while rolling on the ground; every other case
        // switches the lean layers off.
        if (IsOnGround && Moves.Current != null && Moves.Current is RollingMove)
        {
            DoLeaning();
        }
        else {
            StopLeaning();
        }

        if (Moves.Current != null)
            ((AMove)Moves.Current).FullName.updateStats("Current State");
        (IsOnGround ? "Yes" : "No").updateStats("Is On Ground");
        (IsMoving ? "Yes" : "No").updateStats("Is Moving");
        Velocity.ToString().updateStats("Velocity");
        transform.rotation.eulerAngles.ToString().updateStats("Rotation");
	}
	
	public virtual void FixedUpdate()
	{		
        // A squared speed of 1 or less counts as stopped, e.g. velocity (0.8, 0.5, 0) gives 0.89;
        // during a crash the skater counts as stopped at any speed.
        if(Moves.Current is CrashMove || Velocity.sqrMagnitude <= 1)
        {
            if(IsMoving && Time.time - lastTimeMoved > 0.5)
            {
                IsMoving = false;
                Velocity = new Vector3(0, Velocity.y, Velocity.z);
                Speed = 0;
                Moves.ChangeTo("idle");
            }
        }
        else {
            IsMoving = true;
            lastTimeMoved = Time.time;
            Speed = Velocity.x;
        }

        // As in Update, the win move keeps its step after control is taken away, so the won skater
        // stays where it won.
        if ((controllable && Moves.Current != null) || Moves.Current is WinMove)
        {
            Moves.Current.FixedUpdate(this);
        }
        // While airborne, subclasses balance the skater each tick, and a grind is requested
        // whenever WillGrind holds and no crash is running.
        if (!IsOnGround)
        {
            InAirBalancing();

            if (WillGrind && !(Moves.Current is CrashMove))
                Moves.ChangeTo("grind");
        }
	}
}
