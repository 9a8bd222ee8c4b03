/*
 * Runs the race screen as a state machine built around one vehicle holder and one loaded track.
 * ChangeState first tears down the state being left, queuing its panels in gameObjectsToDisable
 * for the next Update, then sets up the new state. Restart, Next and Previous record a track
 * increment and a restart flag, then re-enter Begin 0.1 seconds later. Begin calls SpawnLevel to
 * move through the tracks, reload the track when needed and spawn a tuned vehicle. EventManager's
 * finish event moves the machine to Finished, and UnPaused re-enters the last non-pause state kept
 * in currentState.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameState : MonoBehaviour {

	// Make it easy to locate the different states from the inspector
	public GameObject Begin;
	public GameObject Countdown;
    public GameObject Paused;
    public GameObject FinishedTimeTrials;
    public GameObject FinishedCareer;
    public GameObject Hud;
    public GameObject Controls;
    public GameObject MenuRecover;
    public GameObject LoaderCamera;
    public GameObject loading;
    private List<string> tracks = new List<string>();
    private List<GameObject> gameObjectsToDisable = new List<GameObject>();
    private List<GameObject> gameObjectsToEnable = new List<GameObject>();

    private GameObject vehicleHolder;
    private GameObject activeVehicle;
    private Vector3 beginPosition;
    private string selectedLevel;
    private GameObject activeLevel;
    private int selectedTrackIndex;
    /// <summary>
    /// Holds the last state passed to ChangeState, including Paused and UnPaused; its cleanup
    /// branch runs on the next change.
    /// </summary>
    private State state;
    /// <summary>
    /// Only Begin, Countdown, Running, Finished, Restart, Next and Previous set this, so UnPaused
    /// always returns to one of them.
    /// </summary>
    private State currentState;
    /// <summary>
    /// Skips the cleanup on the first ChangeState, when no earlier state has been set up.
    /// </summary>
    private bool firstRun = true;
    /// <summary>
    /// When true, the next Begin keeps the loaded track and only respawns the vehicle; SpawnLevel
    /// clears it after use.
    /// </summary>
    private bool thisIsARestart;
    private RigidbodyConstraints vehicleHolderConstraints;
    /// <summary>
    /// Track step used by the next Begin: 0 for Restart, 1 for Next, -1 for Previous. It starts at
    /// 0 and keeps its last value until one of those states sets it again.
    /// </summary>
    private int levelIncrement;

	private void OnEnable()
	{
		// The handler is removed again in OnDisable, so the machine only reacts to a race finish
		// while this object is enabled.
		EventManager.OnFinished += OnFinishedListener;
	}

	private void OnDisable()
	{
		EventManager.OnFinished -= OnFinishedListener;
	}

	// Use this for initialization
	void Start ()
    {
        // The holder must exist under this exact name, and its position here becomes the spawn
        // point that SpawnVehicle returns to.
        vehicleHolder = GameObject.Find("Vehicle Holder");
        vehicleHolderConstraints = vehicleHolder.rigidbody.constraints;
        beginPosition = vehicleHolder.transform.position;
        GameManager.inMenu = false;
        // With levelIncrement 0 and thisIsARestart false, this first Begin loads the currently
        // selected track.
        ChangeState(State.Begin);
	}

    IEnumerator Stream()
    {
        Application.LoadLevelAdditive("KOV1");
        AsyncOperation async = Application.LoadLevelAdditiveAsync("KOV2");
        yield return async;
        async = Application.LoadLevelAdditiveAsync("KOV3");
        yield return async;
        async = Application.LoadLevelAdditiveAsync("KOV4");
        yield return async;
    }

    private void Update()
    {
        if (gameObjectsToDisable.Count > 0)
        {
            // Queued panels are deactivated here on the next Update rather than inside
            // ChangeState, and the queue is then emptied so each one is handled once.
            for (int i = 0; i < gameObjectsToDisable.Count; i++)
            {
				NGUITools.SetActive(gameObjectsToDisable[i], false);
            }
            gameObjectsToDisable.Clear();
        }
    }

	void SpawnVehicle()
	{
        // Unlike RepairVehicle, a fresh spawn always moves the holder back to its starting
        // position first.
        vehicleHolder.transform.position = beginPosition;
        // Loads the model named after the selected vehicle from Resources/Models, turns it 180
        // degrees about Y, ties it to the holder's rigidbody through its ConfigurableJoint and
        // parents it to the holder.
        activeVehicle = Instantiate(Resources.Load("Models/" + VehicleManager.SelectedVehicle.ToString()), beginPosition, Quaternion.Euler(0f, 180f, 0f)) as GameObject;
        activeVehicle.GetComponent<ConfigurableJoint>().connectedBody = vehicleHolder.rigidbody;
        activeVehicle.transform.parent = vehicleHolder.transform;
        VehicleManager.CurrentVehicle = activeVehicle;
        TuningValues tuning = SaveManager.GetTuning(GameManager.SelectedLevel, GameManager.SelectedTrack, VehicleManager.SelectedVehicle);
        TuneVehicle(activeVehicle.GetComponent<PlayerCar1>(), tuning);
	}

    /// <summary>
    /// Replaces the vehicle where the holder now stands, lifted above the highest ground found
    /// beneath it, then fires FireAddPoints with 60 and restarts the engine.
    /// </summary>
    public void RepairVehicle()
    {
        Destroy(activeVehicle);
        LayerMask mask = LayerMaskExtensions.Create(0);
        RaycastHit hit;
        // Stays 0 when no ray hits, so the holder is still raised by 1 unit.
        float minY = 0;
        // Nine rays are cast straight down from 101 units above a 3 by 3 grid around the holder (x
        // -1, 0, 1; z -4, -2, 0). 101 minus the hit distance gives the ground height relative to
        // the holder, and the highest height wins; a hit at distance 99 gives minY 2. Only the z
        // -4 rays ignore hits tagged beginStopper.
        if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(0f, 101f, -4f), -Vector3.up, out hit, 1000f, mask) && !hit.collider.gameObject.tag.Equals("beginStopper"))
        {
            minY = 101f - hit.distance;
        }
        if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(0f, 101f, -2f), -Vector3.up, out hit, 1000f, mask))
        {
            minY = Mathf.Max(101f - hit.distance, minY);
        }
        if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(0f, 101f, 0f), -Vector3.up, out hit, 1000f, mask))
        {
            minY = Mathf.Max(101f - hit.distance, minY);
        }
        if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(-1f, 101f, -4f), -Vector3.up, out hit, 1000f, mask) && !hit.collider.gameObject.tag.Equals("beginStopper"))
        {
            minY = Mathf.Max(101f - hit.distance, minY);
        }
        if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(-1f, 101f, -2f), -Vector3.up, out hit, 1000f, mask))
        {
            minY = Mathf.Max(101f - hit.distance, minY);
        }
        if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(-1f, 101f, 0f), -Vector3.up, out hit, 1000f, mask))
        {
            minY = Mathf.Max(101f - hit.distance, minY);
        }
        if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(1f, 101f, -4f), -Vector3.up, out hit, 1000f, mask) && !hit.collider.gameObject.tag.Equals("beginStopper"))
        {
            minY = Mathf.Max(101f - hit.distance, minY);
        }
        if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(1f, 101f, -2f), -Vector3.up, out hit, 1000f, mask))
        {
            minY = Mathf.Max(101f - hit.distance, minY);
        }
        if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(1f, 101f, 0f), -Vector3.up, out hit, 1000f, mask))
        {
            minY = Mathf.Max(101f - hit.distance, minY);
        }
        // The holder moves 2 units along -z unless a beginStopper lies within 4 units in that
        // direction, in which case it keeps its z.
        int z = -2;
        if (Physics.Raycast(vehicleHolder.transform.position, Vector3.back, out hit, 4f, mask) && hit.collider.gameObject.tag.Equals("beginStopper"))
        {
            z = 0;
        }
        // With minY 2 from the example, the holder rises by 3 units and the new vehicle spawns
        // there.
        vehicleHolder.transform.position += new Vector3(0f, 1f + minY, z);
        activeVehicle = Instantiate(Resources.Load("Models/" + VehicleManager.SelectedVehicle.ToString()), vehicleHolder.transform.position, Quaternion.Euler(0f, 180f, 0f)) as GameObject;
        activeVehicle.GetComponent<ConfigurableJoint>().connectedBody = vehicleHolder.rigidbody;
        activeVehicle.transform.parent = vehicleHolder.transform;
        VehicleManager.CurrentVehicle = activeVehicle;
        TuningValues tuning = SaveManager.GetTuning(GameManager.SelectedLevel, GameManager.SelectedTrack, VehicleManager.SelectedVehicle);
        TuneVehicle(activeVehicle.GetComponent<PlayerCar1>(), tuning);
        EventManager.FireAddPoints(60);
        EventManager.FireEngineStart();
    }

    /// <summary>
    /// Splits each axle's saved stiffness and damping evenly over that axle's suspension joints.
    /// The angular Z limit gets the share times the Tuning multipliers, and the linear limit gets
    /// the plain share; front stiffness 200 over 2 joints gives 100 and 100 * stiffnessMultiplier.
    /// An empty wheel list skips its loop, so no division by its count takes place.
    /// </summary>
    private void TuneVehicle(PlayerCar1 vehicle, TuningValues values)
    {
        float frontStiffness = values.frontStiffness;
        float rearStiffness = values.rearStiffness;
        float frontDampening = values.frontDampening;
        float rearDampening = values.rearDampening;
        List<GameObject> frontWheels = vehicle.frontSusp;
        List<GameObject> rearWheels = vehicle.rearSusp;
        foreach (GameObject susp in frontWheels)
        {
            // The shared VehicleManager.front and rear values are left holding the unmultiplied
            // share after a non-empty loop.
            VehicleManager.front.spring = frontStiffness / frontWheels.Count * Tuning.stiffnessMultiplier;
            VehicleManager.front.damper = frontDampening / frontWheels.Count * Tuning.dampeningMultiplier;
            ConfigurableJoint configuration = susp.GetComponent<ConfigurableJoint>();
            configuration.angularZLimit = VehicleManager.front;
            VehicleManager.front.spring = frontStiffness / frontWheels.Count;
            VehicleManager.front.damper = frontDampening / frontWheels.Count;
            configuration.linearLimit = VehicleManager.front;
        }
        foreach (GameObject susp in rearWheels)
        {
            VehicleManager.rear.spring = rearStiffness / rearWheels.Count * Tuning.stiffnessMultiplier;
            VehicleManager.rear.damper = rearDampening / rearWheels.Count * Tuning.dampeningMultiplier;
            ConfigurableJoint configuration = susp.GetComponent<ConfigurableJoint>();
            configuration.angularZLimit = VehicleManager.rear;
            VehicleManager.rear.spring = rearStiffness / rearWheels.Count;
            VehicleManager.rear.damper = rearDampening / rearWheels.Count;
            configuration.linearLimit = VehicleManager.rear;
        }
    }

	/// <summary>
	/// A restart only replaces the vehicle. Otherwise the old track's children are destroyed, the
	/// selection moves by increment, and the new track loads after a short delay while the vehicle
	/// spawns at once.
	/// </summary>
	void SpawnLevel(int increment, bool isRestart)
	{
        Destroy(activeVehicle);
        if(!isRestart)
        {
            if(activeLevel)
            {
                foreach (Transform child in activeLevel.transform)
                {
                    Destroy(child.gameObject);
                }
            }
            IncrementLevel(increment);
			selectedLevel = GameManager.GetSelectedTrackName(false);
			Destroy(activeLevel);
			StartCoroutine(LoadLevel());
        }
        SpawnVehicle();
        // Cleared here so the next Begin reloads the track unless a Restart sets the flag again.
        thisIsARestart = false;
    }

    IEnumerator LoadLevel()
    {
        // Waits 0.05 seconds of scaled time, then creates a new ActiveLevel object and
        // instantiates the track prefab named by selectedLevel from Resources/VALMELIA.
        yield return new WaitForSeconds(0.05f);
		activeLevel = new GameObject("ActiveLevel");
		Instantiate(Resources.Load("VALMELIA/" + selectedLevel));
    } 

	IEnumerator TurnOffLoading()
	{
		yield return new WaitForSeconds(1f);
		loading.SetActive(false);
	}

    /// <summary>
    /// Moves the selected track by increment under the rules of the current game mode, carrying
    /// over into the neighbouring level when the track runs past either end.
    /// </summary>
    void IncrementLevel(int increment)
    {
        GameManager.SelectedTrack += increment;
        if (GameManager.SelectedGameMode == GameModes.TimeTrials)
        {
            // Below track 1 the selection steps to the previous level's last track. Levels are
            // treated as running from 1 up to the number of Levels names, so a level below 1 wraps
            // to the last one.
            if(GameManager.SelectedTrack < 1)
            {
                GameManager.SelectedLevel--;

				// this is the lowest level
				if((int)GameManager.SelectedLevel < 1)
				{
					GameManager.SelectedLevel = (Levels)Enum.GetNames(typeof(Levels)).Length;
				}

                GameManager.SelectedTrack = GameManager.GetLevelLength();
            }
            else if (GameManager.SelectedTrack > GameManager.GetLevelLength())
            {
                // Past the last track the selection goes to track 1 of the next level, and after
                // the last level it wraps to Stampede.
                GameManager.SelectedTrack = 1;
                GameManager.SelectedLevel++;
                if((int)GameManager.SelectedLevel > Enum.GetNames(typeof(Levels)).Length)
                {
                    GameManager.SelectedLevel = Levels.Stampede;
                }
            }
			// A locked level is skipped by repeating the same step from the new position.
			if(!LevelManager.IsLevelUnlocked())
			{
				IncrementLevel(increment);
			}
        }
        else if (GameManager.SelectedGameMode == GameModes.Career)
        {
            // Career only moves forward past the end of a level, and because the track was just
            // reset to 1, arriving at KOH always lands on track 4.
            if (GameManager.SelectedTrack > GameManager.GetLevelLength())
            {
                GameManager.SelectedTrack = 1;
                GameManager.SelectedLevel++;
                if ((int)GameManager.SelectedLevel > Enum.GetNames(typeof(Levels)).Length)
                {
                    GameManager.SelectedLevel = Levels.Stampede;
                }

                if (GameManager.SelectedLevel == Levels.KOH)
                {
                    switch (GameManager.SelectedTrack)
                    {
                        case 1 :
                            GameManager.SelectedTrack = 4;
                            break;
                        case 2 :
                            GameManager.SelectedTrack = 5;
                            break;
                        case 3 :
                            GameManager.SelectedTrack = 6;
                            break;
                        default :
                            break;
                    }
                }
            }
        }
    }
		
	private void OnFinishedListener()
	{
		ChangeState(State.Finished);
	}

	public void ChangeState(State newState)
	{
		// Clean up some state before we transistion to the new state
        if (!firstRun)
        {
            switch (state)
            {
                case State.Begin:
                    // The Begin panel stays up when Begin leads into Next, Previous or Restart,
                    // since those return to Begin shortly; the loader camera is turned off on
                    // every exit from Begin.
                    if (newState == State.Next || newState == State.Previous || newState == State.Restart)
                    {
                    }
                    else
                    {
                        gameObjectsToDisable.Add(Begin);
                    }
                    LoaderCamera.SetActive(false);
                    break;

                case State.Countdown:
                    gameObjectsToDisable.Add(this.Countdown);
                    break;

                case State.Running:
                    gameObjectsToDisable.Add(this.Controls);
                    gameObjectsToDisable.Add(MenuRecover);
                    gameObjectsToDisable.Add(Hud);
                    break;

                case State.Finished:
                    gameObjectsToDisable.Add(FinishedCareer);
                    gameObjectsToDisable.Add(FinishedTimeTrials);
                    
					// Leaving the results fires the next-track event, whichever state follows.
					EventManager.FireNextTrack();
                    break;

                case State.End:
                    break;
                case State.Restart:
                    break;
                case State.Next:
                    break;
                case State.Previous:
                    break;
                case State.Reset:
                    break;
                case State.Paused:
                    gameObjectsToDisable.Add(Paused);
					// Leaving Paused clears IsPaused and lets time run again before the next state
					// is set up.
					GameManager.IsPaused = false;
                    Time.timeScale = 1f;
                    break;
                default:
                    break;
            }
        }
        else
        {
            firstRun = false;
        }

        // this is the state we are currently changing to
        state = newState;

        switch (state)
        {
            case State.Begin:

                currentState = state;
                NGUITools.SetActive(Begin, true);
                // Uses the increment and restart flag left by the state that led here; both are 0
                // and false on the first run.
                SpawnLevel(levelIncrement, thisIsARestart);
                EventManager.FireRaceBegin();
				LoaderCamera.SetActive(true);
				GameManager.IsPaused = true;
				if(GameManager.SelectedGameMode == GameModes.TimeTrials)
				{
					SaveManager.SetLastLevelAndTruckPlayed(GameManager.SelectedLevel, GameManager.SelectedTrack, VehicleManager.SelectedVehicle, VehicleManager.SelectedSkin);
				}
				LevelManager.UnlockLevel();
                PlayerPrefs.Save();
                // Assets are unloaded one frame later, after the deferred Destroy calls from
                // SpawnLevel have taken effect.
                StartCoroutine(DelayUnloadAssets());
                GC.Collect();
                // Locks the holder's z position and all its rotation for the race.
                vehicleHolder.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
                break;

            case State.Countdown:
                currentState = state;
                EventManager.FireResetHud();
                NGUITools.SetActive(this.Controls, true);
				NGUITools.SetActive(Hud, true);
                NGUITools.SetActive(this.Countdown, true);
                break;

            case State.Running:
                currentState = state;
                NGUITools.SetActive(MenuRecover, true);
                NGUITools.SetActive(this.Controls, true);
				NGUITools.SetActive(Hud, true);
                AchievementManager.MonitorSingleRaceAchievements();
                break;

            case State.Finished:
                currentState = state;
                // The result panels appear 2 seconds later through DelayedFinish.
                StartCoroutine(DelayedFinish());
                break;

            case State.End:
                Destroy(activeLevel);
                Destroy(activeVehicle);
                break;

            case State.Restart:
                loading.SetActive(true);
                StartCoroutine(TurnOffLoading());
                currentState = state;
                levelIncrement = 0;
                // Time scale is set back to 1 so the scaled waits in TurnOffLoading and
                // DelayedChangeState can elapse; Next and Previous do the same.
                Time.timeScale = 1f;
                EventManager.FireRestartTrack();
                GameManager.IsPaused = true;

                // KOH tracks 4 and above are fully reloaded with increment 0 instead of only
                // respawning the vehicle.
                if (GameManager.SelectedLevel == Levels.KOH && GameManager.SelectedTrack >= 4)
                {
                    thisIsARestart = false;
                }
                else
                {
                    thisIsARestart = true;
                }

                StartCoroutine(DelayedChangeState());
                break;

            case State.Next:
                loading.SetActive(true);
                StartCoroutine(TurnOffLoading());
                currentState = state;
                levelIncrement = 1;
                Time.timeScale = 1f;
                EventManager.FireNextTrack();
                GameManager.IsPaused = true;
                StartCoroutine(DelayedChangeState());
                break;

            case State.Previous:
                loading.SetActive(true);
                StartCoroutine(TurnOffLoading());
                currentState = state;
                levelIncrement = -1;
                Time.timeScale = 1f;
                EventManager.FirePreviousTrack();
                GameManager.IsPaused = true;
                StartCoroutine(DelayedChangeState());
                break;

            case State.Reset:
                break;

            case State.Paused:
                NGUITools.SetActive(Paused, true);
				GameManager.IsPaused = true;
                // A time scale of 0 also holds back scaled waits such as DelayedFinish until the
                // game is unpaused.
                Time.timeScale = 0f;
                break;

            case State.UnPaused:
                // The Paused cleanup has already run. The nested call finds state UnPaused, which
                // has no cleanup, and repeats the setup of the saved state, for example
                // re-enabling Controls and Hud for Running.
                ChangeState(currentState);
                break;

            default:
                break;
        }
	}

    IEnumerator DelayUnloadAssets()
    {
        yield return 0;
        Resources.UnloadUnusedAssets();
    }

    IEnumerator DelayedChangeState()
    {
        yield return new WaitForSeconds(0.1f);
        // Every Restart, Next and Previous ends here after 0.1 seconds of scaled time.
        ChangeState(State.Begin);
    }

    IEnumerator DelayedFinish()
    {
        yield return new WaitForSeconds(2f);
        // Career shows its own results panel, and any other mode gets the time-trials panel.
        if (GameManager.SelectedGameMode == GameModes.Career)
        {
            FinishedCareer.SetActive(true);
        }
        else
        {
			NGUITools.SetActive(FinishedTimeTrials, true);
        }
        PlayerPrefs.Save();
    }
}
