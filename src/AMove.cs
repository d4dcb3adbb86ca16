/*
 * Base for skater moves used as finite-state-machine states. Init registers the move's animation
 * clip on the skater model under a combined name. Enter and Exit only log, and the update hooks do
 * nothing. A transition is refused unless a subclass overrides PermitsTransitionTo.
 */
using UnityEngine;

[System.Serializable]
public abstract class AMove : IFSMState<ASkater>, IMFSMState<ASkater>
{
    public string name = "Untitled Move";
    public int level = 1;
    public AnimationClip animationClip;
    public AudioClip audioClip;
    public bool loop_audio = false;

    public abstract string StateID { get; }

    protected float lastTimeExecuted = 0.0f;

    protected AMove()
    {
    }

    /// <summary>
    /// Joins the state ID and the move name with a dot, e.g. StateID "Grind" and name "Rail" give
    /// "Grind.Rail"; Init uses this as the animation clip key.
    /// </summary>
    public string FullName
    {
        get { return StateID + '.' + name; }
    }

    public virtual void Init(ASkater skater)
    {

        skater.skaterModel.animation.AddClip(animationClip, FullName);
    }

    public virtual void Enter(ASkater skater)
    {
        Debug.Log("Entering " + FullName);
    }

    public virtual void Update(ASkater skater)
    {
    }

    public virtual void FixedUpdate(ASkater skater)
    {
    }

    public virtual void Exit(ASkater skater)
    {
        Debug.Log("Exiting " + FullName);
    }

    public virtual bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
    {
        return false;
    }
}
