/*
 * Skater moves as state classes, each named by a StateID string that matches the names given to
 * Moves.ChangeTo, plus a serializable AMoves<T> holder per move type. Enter starts the move's
 * animation, named FullName, on skaterModel; Update and FixedUpdate watch the clip, ground contact
 * and velocity and request the next move themselves, so a jump runs jump, air, land, rolling.
 * PermitsTransitionTo answers for a target move whether leaving for it is allowed, and some moves
 * read or set shared flags on the skater or on CrashMove.
 */
using UnityEngine;
using System;

[Serializable]
public class AccelerationMove :
    AMove
{
    private float interval;

    public float minInterval = 2f;
    public float maxInterval = 8f;

    public override string StateID
    {
        get { return "acceleration"; }
    }

    public override void Init(ASkater skater)
    {
        base.Init(skater);
        // ClampForever keeps the clip on its last frame with normalizedTime running past 1, which
        // Update uses as its end signal.
        skater.skaterModel.animation[FullName].wrapMode = WrapMode.ClampForever;
    }

    void nextInterval()
    {
        // Draws uniformly from [minInterval, maxInterval]; e.g. value 0.25 with the defaults gives
        // 0.25 * 6 + 2 = 3.5 s.
        interval = UnityEngine.Random.value * (maxInterval - minInterval) + minInterval;
    }

    public override void Enter(ASkater skater)
    {
        interval = 0;
    }

    public override void Update(ASkater skater)
    {
        var state = skater.skaterModel.animation[FullName];
        // if push animation is over, change to rolling after acceleration
        if (state.normalizedTime >= 1)
            skater.Moves.ChangeTo("rolling");
        else if (skater.IsOnGround && Time.time - lastTimeExecuted > interval)
        {
            skater.skaterModel.animation.CrossFade(FullName);
            nextInterval();
            lastTimeExecuted = Time.time;
        }
    }

    /// <summary>
    /// Force is applied only while ASkater.Update sees the accelerate button held; releasing it
    /// ends the move.
    /// </summary>
    public override void FixedUpdate(ASkater skater)
    {
        base.FixedUpdate(skater);
        if (skater.Accelerates)
        {
            skater.Accelerate(this);
        }
        else {
            // player lost power while pushing
            skater.Moves.ChangeTo("rolling");
        }
    }

    /// <summary>
    /// Refuses only another acceleration, which ASkater.Update requests on every frame the button
    /// is held.
    /// </summary>
    public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
    {
        if (target is AccelerationMove)
            return false;
        return true;
    }
}

[Serializable]
public class AccelerationMoves :
    AMoves<AccelerationMove> { }

[Serializable]
public class AirMove :
    AMove
{
    public override string StateID
    {
        get { return "air"; }
    }

    public override void Enter(ASkater skater)
    {
        skater.skaterModel.animation.CrossFade(FullName);
    }

    public override void FixedUpdate(ASkater skater)
    {
        base.FixedUpdate(skater);
        if (skater.IsOnGround)
            skater.Moves.ChangeTo("land");
    }

    public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
    {
        // From the air only win, land, grind, crash or fall are accepted, so jump and acceleration
        // input do nothing mid-flight; FallMove passes as a CrashMove.
        if (target is WinMove || target is LandMove || target is GrindMove || target is CrashMove || target is FallMove)
            return true;
        return false;
    }
}

[Serializable]
public class AirMoves :
    AMoves<AirMove> { }

[Serializable]
public class CrashMove :
    AMove
{
    protected float lastCrashTime;
    /// <summary>
    /// Set on Enter and cleared once crashTimeout has passed; GrindMove also sets it after forcing
    /// a crash, and while it is true the move refuses to go to air.
    /// </summary>
    public bool force;

    public float crashTimeout = 2f;

    public override string StateID
    {
        get { return "crash"; }
    }

    public override void Enter(ASkater skater)
    {
        skater.skaterModel.animation.CrossFade(FullName);
        lastCrashTime = Time.time;
        force = true;
    }

    public override void FixedUpdate(ASkater skater)
    {
        skater.Velocity = new Vector3(0, skater.Velocity.y, skater.Velocity.z);
    }

    public override void Update(ASkater skater)
    {
        // E.g. entered at 10.0 s with the default 2 s timeout, this holds from just after 12.0 s,
        // and Respawn is then called each frame until the move changes; without a Player component
        // nothing is called.
        if (Time.time - lastCrashTime > crashTimeout)
        {
            force = false;
            Player player = skater.gameObject.GetComponent(typeof(Player)) as Player;
            if (player != null)
                player.Respawn();
        }
    }

    public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
    {
        // Fall is always accepted; air only once IsCrashed is false again and the timeout has
        // cleared force; everything else is refused.
        if(target is FallMove || (!skater.IsCrashed && target is AirMove && !force))
            return true;
        return false;
    }
}

[Serializable]
public class CrashMoves :
    AMoves<CrashMove> { }

[Serializable]
public class FallMove :
    CrashMove
{
    public override string StateID
    {
        get { return "fall"; }
    }

    /// <summary>
    /// Unlike a crash, no animation is faded in and force starts false, so leaving depends only on
    /// IsCrashed; timeout and respawn come from CrashMove.Update.
    /// </summary>
    public override void Enter(ASkater skater)
    {
        lastCrashTime = Time.time;
        force = false;
    }

    public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
    {
        if (!skater.IsCrashed && target is AirMove && !force)
            return true;
        return false;
    }
}

[Serializable]
public class FallMoves :
    AMoves<FallMove> { }

[Serializable]
public class GrindMove :
    AEffectMove
{
    public override string StateID
    {
        get { return "grind"; }
    }

    public override void Enter(ASkater skater)
    {
        skater.skaterModel.animation[FullName].wrapMode = WrapMode.Loop;
        skater.skaterModel.animation.CrossFade(FullName);
    }

    public override void FixedUpdate(ASkater skater)
    {
        if (skater.IsOnGround)
            skater.Crash();
    }

    public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
    {
        // A request for idle is refused and replaced by a crash with force set, so the crash
        // cannot be left for air before its timeout; acceleration and a second grind, which
        // ASkater.FixedUpdate requests every airborne tick while WillGrind holds, are refused too.
        if (target is IdleMove)
        {
            skater.Moves.ChangeTo("crash");
            (skater.Moves.Current as CrashMove).force = true;
            return false;
        }
        else if (target is AccelerationMove || target is GrindMove)
            return false;
        return true;
    }
}

[Serializable]
public class GrindMoves :
    AMoves<GrindMove> { }

[Serializable]
public class IdleMove :
    AMove
{
    public override string StateID
    {
        get { return "idle"; }
    }

    public override void Init(ASkater skater)
    {
        base.Init(skater);
        skater.skaterModel.animation[FullName].wrapMode = WrapMode.Loop;
    }

    public override void Enter(ASkater skater)
    {
        skater.skaterModel.animation[FullName].wrapMode = WrapMode.Loop;
        if(skater.IsOnGround && !skater.IsMoving)
            skater.skaterModel.animation.CrossFade(FullName);
    }

    public override void FixedUpdate(ASkater skater)
    {
        // Back to rolling once ASkater.FixedUpdate has marked the skater as moving and the squared
        // speed exceeds 0.2.
        if (skater.IsMoving)
        {
            if (skater.Velocity.sqrMagnitude > 0.2f)
            {
                skater.Moves.ChangeTo("rolling");
            }
        }
    }

    public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
    {
        return true;
    }
}

[Serializable]
public class IdleMoves : AMoves<IdleMove> { }

[Serializable]
public class JumpMove :
    AEffectMove
{
    public float heightFactor = 1f;
    public float addAcceleration = 2f;
    public float delay = 0.2f;

    public override string StateID
    {
        get { return "jump"; }
    }

    public override void Init(ASkater skater)
    {
        Debug.Log("JumpMove::Init");
        base.Init(skater);
        skater.skaterModel.animation[FullName].wrapMode = WrapMode.ClampForever;
    }

    public override void Enter(ASkater skater)
    {
        Debug.Log("JumpMove::Enter");
        // Jump runs as a coroutine on the skater, so its physics can span several frames while the
        // clip plays; OnSkaterJumps goes to any listening component.
        skater.StartCoroutine(skater.Jump(this));

        skater.skaterModel.animation.CrossFade(FullName);

        skater.SendMessage("OnSkaterJumps", SendMessageOptions.DontRequireReceiver);
    }

    public override void Update(ASkater skater)
    {
        Debug.Log("JumpMove::Update");
        // The move ends when the jump clip reaches its end, held there by the ClampForever mode
        // from Init.
        var state = skater.skaterModel.animation[FullName];
        // when animation is done, change to air
        if (state.normalizedTime >= 1)
            skater.Moves.ChangeTo("air");
    }

    public override void FixedUpdate(ASkater skater)
    {
        Debug.Log("JumpMove::FixedUpdate");
        if(skater.Velocity == Vector3.zero)
        {
            Debug.Log("MEEEH");
        }
    }

    public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
    {
        Debug.Log("JumpMove::PermitsTransitionTo");
        // Refuses acceleration and a second jump, so holding accelerate or pressing jump again
        // mid-jump changes nothing.
        if (target is AccelerationMove || target is JumpMove)
            return false;
        return true;
    }
}

[Serializable]
public class JumpMoves :
    AMoves<JumpMove> { }

[Serializable]
public class LandMove :
    AMove
{
    public override string StateID
    {
        get { return "land"; }
    }

    public override void Init(ASkater skater)
    {
        base.Init(skater);
        skater.skaterModel.animation[FullName].wrapMode = WrapMode.ClampForever;
    }

    public override void Enter(ASkater skater)
    {
        skater.skaterModel.animation.CrossFade(FullName);
    }

    public override void Update(ASkater skater)
    {
        var state = skater.skaterModel.animation[FullName];
        // Rolling follows once the landing clip has played to its end; PermitsTransitionTo accepts
        // any target, so input can cut it short.
        if (state.normalizedTime >= 1)
            skater.Moves.ChangeTo("rolling");
    }

    public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
    {
        return true;
    }
}

[Serializable]
public class LandMoves :
    AMoves<LandMove> { }

[Serializable]
public class RollingMove :
    AMove
{
    [Serializable]
    public class SpeedRangeContainer
    {
        public float min;
        public float max = -1f;
    }
    public SpeedRangeContainer SpeedRange;
    public bool DynamicSpeed = true;

    public float SpeedAnimationNormal = 5f;
    public float SpeedAnimationMultiplier = 1f;

    public override string StateID
    {
        get { return "rolling"; }
    }

    public override void Enter(ASkater skater)
    {
        skater.skaterModel.animation[FullName].wrapMode = WrapMode.Loop;
        if (skater.IsOnGround)
        {
            skater.skaterModel.animation.CrossFade(FullName);
        }

        skater.SendMessage("OnSkaterFinishesMove", SendMessageOptions.DontRequireReceiver);
    }

    public override void Update(ASkater skater)
    {
        if (DynamicSpeed)
        {
            // Scales playback with speed: with multiplier 1 and normal 5, Speed 10 plays at double
            // rate and Speed 0 freezes the clip; a negative Speed gives a negative rate.
            skater.skaterModel.animation[FullName].speed = SpeedAnimationMultiplier * skater.Speed / SpeedAnimationNormal;
        }
    }

    public override void FixedUpdate(ASkater skater)
    {
        base.FixedUpdate(skater);
        if (!skater.IsOnGround)
            skater.Moves.ChangeTo("air");
    }

    /// <summary>
    /// Crash, and fall as a CrashMove, is always accepted; acceleration is refused near top speed,
    /// e.g. above 6 with maxSpeed 8; any other target needs ground contact, except air, which is
    /// accepted airborne too.
    /// </summary>
    public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
    {
        if (target is CrashMove)
            return true;
        else if (target is AccelerationMove && skater.Speed > skater.maxSpeed - 2f)
            return false;

        if(skater.IsOnGround || target is AirMove)
            return true;
        return false;
    }


}

[Serializable]
public class RollingMoves :
    AMoves<RollingMove> { }

[Serializable]
public class SpecialMove :
    AMove
{
    public override string StateID
    {
        get { return "special"; }
    }
}

[Serializable]
public class SpecialMoves :
    AMoves<SpecialMove> { }

[Serializable]
public class WinMove : AMove
{
    public override string StateID
    {
        get { return "win"; }
    }

    bool animationStarted;
    public bool showCat;
    float startStateTime;
    bool done;
    FollowerCam cam;
    CamTarget camtarget;
    Vector3 oldCamPos;
    GameObject cat;

    public float winDelay = 3f;

    public override void Enter(ASkater skater)
    {
        done = false;
        animationStarted = false;
        // Expects a FollowerCam in the scene; clearing its target stops it following, and its
        // position is kept so the win view reuses its z.
        cam = UnityEngine.Object.FindObjectOfType(typeof(FollowerCam)) as FollowerCam;
        camtarget = skater.GetComponent<CamTarget>();
        cam.target = null;
        oldCamPos = cam.transform.position;
    }
    /// <summary>
    /// Hands the camera back to the skater's CamTarget and destroys any prop spawned in Update.
    /// </summary>
    public override void Exit(ASkater skater)
    {
        if (cat != null)
            GameObject.Destroy(cat);
        cam.target = camtarget;
    }

    public override void FixedUpdate(ASkater skater)
    {
        skater.Velocity = new Vector3(0, skater.Velocity.y, 0);
    }
    public override void Update(ASkater skater)
    {
        // The win clip waits until the skater is on the ground and then starts once;
        // animationStarted keeps it from restarting.
        if (!animationStarted && skater.IsOnGround)
        {
            animationStarted = true;
            skater.skaterModel.animation.CrossFade(FullName);
            skater.skaterModel.animation[FullName].wrapMode = WrapMode.ClampForever;
            startStateTime = Time.time;
            if (showCat)
            {
                cat = UnityEngine.Object.Instantiate(Resources.Load("3D/Cats/MilesPrefab")) as GameObject;
                cat.transform.position = skater.transform.position;
            }
        }
        else if (skater.skaterModel.animation[FullName].normalizedTime >= 1 && !done)
        {
            // After the clip ends, the result menu is shown once; if none is found, the search
            // repeats each frame.
            LevelResultMenu res = UnityEngine.Object.FindObjectOfType(typeof(LevelResultMenu)) as LevelResultMenu;
            if (res != null)
            {
                res.enabled = true;
                res.Show();
                done = true;
            }
        }

        // The camera aims 4 units ahead of the model along x at its saved z, while its
        // orthographic size eases toward defaultDistance / orthoDistanceScale.
        Vector3 newPos = skater.skaterModel.transform.position + new Vector3(4, 0, oldCamPos.z);
        cam.camera.orthographicSize =
            Mathf.SmoothStep(cam.camera.orthographicSize, camtarget.defaultDistance / cam.orthoDistanceScale, Time.deltaTime * Mathf.Pow(cam.stiffness, 2));
        cam.MoveToPosition(newPos);
    }

    public override bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
    {
        // The win move can only be left after the result menu has been shown.
        if (done)
            return true;
        return false;
    }
}

[Serializable]
public class WinMoves :
    AMoves<WinMove> { }
