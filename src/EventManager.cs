//Sample Usage: 
//
//EventManager.OnSetRPM += EventManager_OnSetRPM;
//void EventManager_OnSetRPM(EngineStatus status)
//{
//}
//
//EventManager.FireSetRPM(status);

using UnityEngine;

/// <summary>
/// Static hub of C# events. Code raises an event through its internal Fire method, and every
/// subscriber receives it synchronously, in subscription order, on the caller's thread.
/// Subscriptions are static and outlive scenes, so a MonoBehaviour that adds a handler should
/// remove it when disabled or destroyed. Otherwise the event keeps a reference to it.
/// </summary>
public static class EventManager
{
    /// <summary>
    /// OnAddPoints and OnPoints share the same int signature but are separate events, so a handler
    /// on one never receives the other.
    /// </summary>
    public delegate void AddPointsHandler(int points);
    public static event AddPointsHandler OnAddPoints;
	
	
	public delegate void SetRPMHandler(EngineStatus status);
    public static event SetRPMHandler OnSetRPM;
	
    public delegate void FinishedHandler();
    public static event FinishedHandler OnFinished;
	
	public delegate void ClearedGateHandler(int gateCleared);
    public static event ClearedGateHandler OnClearedGate;
	
    /// <summary>
    /// Vector3 is a struct, so each handler receives its own copy of the spawn position.
    /// </summary>
    public delegate void SetSpawnHandler(Vector3 position);
    public static event SetSpawnHandler OnSetSpawn;

    public delegate void BrakingHandler();
    public static event BrakingHandler OnBraking;

    public delegate void ThrottleHandler(float value);
    public static event ThrottleHandler OnThrottle;

    public delegate void ReverseHandler();
    public static event ReverseHandler OnReverse;

    public delegate void RolloverHandler();
    public static event RolloverHandler OnRollover;

    public delegate void WheelsInContactHandler(int wheelsInContact);
    public static event WheelsInContactHandler OnWheelsInContact;

    public delegate void StartedHandler();
    public static event StartedHandler OnStarted;

    public delegate void EngineStartHandler();
    public static event EngineStartHandler OnEngineStart;

    public delegate void WinchHandler(bool attached);
    public static event WinchHandler OnWinch;

    public delegate void WinchReelHandler(bool reelIn);
    public static event WinchReelHandler OnWinchReel;
	
	public delegate void PointsHandler(int points);
    public static event PointsHandler OnPoints;
	
    public delegate void ResetHandler();
    public static event ResetHandler OnReset;

    public delegate void NextTrackHandler();
    public static event NextTrackHandler OnNextTrack;
	
    public delegate void PreviousTrackHandler();
    public static event PreviousTrackHandler OnPreviousTrack;
	
    public delegate void RestartTrackHandler();
    public static event RestartTrackHandler OnRestartTrack;
	
    public delegate void ResetHudHandler();
    public static event ResetHudHandler OnResetHud;
	
    /// <summary>
    /// Raised by FireHideTurnAround, which forwards shouldHide unchanged to every handler.
    /// </summary>
    public delegate void TurnAroundShowHandler(bool shouldHide);
    public static event TurnAroundShowHandler OnTurnAround;

    /// <summary>
    /// The handler type is IsTurnedAroundHandler, but the event is OnResetPressed, raised by
    /// FireResetPressed; subscribe with a method that takes no arguments.
    /// </summary>
    public delegate void IsTurnedAroundHandler();
    public static event IsTurnedAroundHandler OnResetPressed;

    public delegate void TimeHandler(float time);
    public static event TimeHandler OnTime;

    public delegate void TutorialHandler(int tipNumber);
    public static event TutorialHandler OnTutorial;

	public delegate void DamageHandler(int damage);
    public static event DamageHandler OnDamage;

	public delegate void SceneLoadedHandler();
    public static event SceneLoadedHandler OnSceneLoaded;

	public delegate void RaceBeginHandler();
    public static event RaceBeginHandler OnRaceBegin;
	
	/// <summary>
	/// Each Fire method checks for null first because an event with no subscribers is null, and
	/// invoking it would throw; with no listeners, the call does nothing. An exception thrown by a
	/// handler propagates to the caller and skips the handlers after it.
	/// </summary>
	internal static void FireAddPoints(int points)
	{
		if (OnAddPoints != null)
		{
			OnAddPoints(points);
		}
	}
	
    /// <summary>
    /// The Fire methods are internal, so only code in the same assembly can raise these events,
    /// while subscribing stays public.
    /// </summary>
    internal static void FireSetRPM(EngineStatus status)
    {
        if (OnSetRPM != null)
        {
            OnSetRPM(status);
        }
    }

    internal static void FireFinished()
    {
        if (OnFinished != null)
        {
            OnFinished();
        }
    }
	
	internal static void FireClearedGate(int gateCleared)
    {
        if (OnClearedGate != null)
        {
            OnClearedGate(gateCleared);
        }
    }

    internal static void FireSetSpawn(Vector3 position)
    {
        if (OnSetSpawn != null)
        {
            OnSetSpawn(position);
        }
    }

    internal static void FireBraking()
    {
        if (OnBraking != null)
        {
            OnBraking();
        }
    }

    internal static void FireThrottle(float value)
    {
        if (OnThrottle != null)
        {
            OnThrottle(value);
        }
    }

    internal static void FireReverse()
    {
        if (OnReverse != null)
        {
            OnReverse();
        }
    }

    internal static void FireRollover()
    {
        if (OnRollover != null)
        {
            OnRollover();
        }
    }

    /// <summary>
    /// The count is forwarded without any range check, so handlers see whatever value the caller
    /// computed.
    /// </summary>
    internal static void FireWheelsInContact(int wheelInContact)
    {
        if (OnWheelsInContact != null)
        {
            OnWheelsInContact(wheelInContact);
        }
    }

    internal static void FireStarted()
    {
        if (OnStarted != null)
        {
            OnStarted();
        }
    }

    /// <summary>
    /// VehicleSelect.SpawnVehicle calls this after each menu vehicle is created.
    /// </summary>
    internal static void FireEngineStart()
    {
        if (OnEngineStart != null)
        {
            OnEngineStart();
        }
    }

    internal static void FireWinch(bool attached)
    {
        if (OnWinch != null)
        {
            OnWinch(attached);
        }
    }

    internal static void FireWinchReel(bool reelIn)
    {
        if (OnWinchReel != null)
        {
            OnWinchReel(reelIn);
        }
    }
	

    internal static void FirePoints(int points)
    {
        if (OnPoints != null)
        {
            OnPoints(points);
        }
    }
	
    internal static void FireReset()
    {
        if (OnReset != null)
        {
            OnReset();
        }
    }

    internal static void FireNextTrack()
    {
        if (OnNextTrack != null)
        {
            OnNextTrack();
        }
    }
	
    internal static void FirePreviousTrack()
    {
        if (OnPreviousTrack != null)
        {
            OnPreviousTrack();
        }
    }
	
    internal static void FireRestartTrack()
    {
        if (OnRestartTrack != null)
        {
            OnRestartTrack();
        }
    }
	
    internal static void FireResetHud()
    {
        if (OnResetHud != null)
        {
            OnResetHud();
        }
    }
	
    /// <summary>
    /// Despite its name, this raises OnTurnAround.
    /// </summary>
    internal static void FireHideTurnAround(bool shouldHide)
    {
        if (OnTurnAround != null)
        {
            OnTurnAround(shouldHide);
        }
    }

    internal static void FireResetPressed()
    {
        if (OnResetPressed != null)
        {
            OnResetPressed();
        }
    }

    internal static void FireTime(float time)
    {
        if (OnTime != null)
        {
            OnTime(time);
        }
    }

    internal static void FireTutorial(int tipNumber)
    {
        if (OnTutorial != null)
        {
            OnTutorial(tipNumber);
        }
    }

    /// <summary>
    /// damage reaches handlers exactly as given, with no clamping or sign check.
    /// </summary>
    internal static void FireDamage(int damage)
    {
        if (OnDamage != null)
        {
            OnDamage(damage);
        }
    }

    internal static void FireSceneLoaded()
    {
        if (OnSceneLoaded != null)
        {
            OnSceneLoaded();
        }
    }

    internal static void FireRaceBegin()
    {
        if (OnRaceBegin != null)
        {
            OnRaceBegin();
        }
    }
}
