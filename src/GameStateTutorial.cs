/*
 * Drives the tutorial run as a state machine. ChangeState first queues the panels of the state
 * being left for hiding, then enters the new state by spawning the vehicle, showing the HUD and
 * controls, pausing, or reacting to the finish event. Queued panels are switched off in the next
 * Update rather than at once. Restart, Next and Previous re-enter Begin recursively, and UnPaused
 * re-enters the state stored before pausing. The class also respawns the vehicle above the highest
 * nearby ground, tunes the suspension joints from saved values, and attaches achievement monitors
 * to the skip and finish buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStateTutorial : MonoBehaviour {
  public GameObject Begin;
  public GameObject Countdown;
  public GameObject Paused;
  public GameObject FinishedTimeTrials;
  public GameObject FinishedCareer;

  public GameObject Hud;
  public GameObject Controls;
  public GameObject MenuRecover;

  private List<string> tracks = new List<string>();
  /// <summary>
  /// ChangeState fills this list when leaving a state and Update drains it, so the old state's
  /// panels stay active until the next frame.
  /// </summary>
  private List<GameObject> gameObjectsToDisable = new List<GameObject>();
  private List<GameObject> gameObjectsToEnable = new List<GameObject>();
  /// <summary>
  /// Lets the first ChangeState call, made from Start, skip the exit step, since no state has been
  /// entered yet.
  /// </summary>
  private bool firstRun = true;
  /// <summary>
  /// Limits the damage event on entering Running to the first time in this tutorial.
  /// </summary>
  private bool first = true;

  private GameObject vehicleHolder;
  private GameObject activeVehicle;
  private Vector3 beginPosition;
  private string selectedLevel;
  private GameObject activeLevel;
  private int selectedTrackIndex;
  /// <summary>
  /// state is the state that the next call leaves; currentState is what UnPaused returns to, and
  /// Paused, UnPaused, End and Reset never set it.
  /// </summary>
  private State state = State.Begin;
  private State currentState = State.None;
  /// <summary>
  /// Set by Restart so that the following Begin keeps the existing ActiveLevel; SpawnLevel clears
  /// it again.
  /// </summary>
  private bool thisIsARestart = false;

  public AudioClip engineStart;
  public GameObject skipTutorial;
  public GameObject finishTutorial;

  void OnEnable()
  {
    // Each enable attaches a monitor carrying the skip or completion achievement to the matching
    // button; the finish listener is removed in OnDisable.
    InTutorialMonitor skipMonitor = skipTutorial.AddComponent<InTutorialMonitor>();
    skipMonitor.AddAchievement(AchievementManager.SkipTutorial);

    InTutorialMonitor finishMonitor = finishTutorial.AddComponent<InTutorialMonitor>();
    finishMonitor.AddAchievement(AchievementManager.CompleteTutorial);
    EventManager.OnFinished += OnFinishedListener;
  }

  void OnDisable()
  {
    EventManager.OnFinished -= OnFinishedListener;
  }

  void Start() 
  {
    SaveManager.SetTutorialShown ();
    // The holder's position at start becomes the spawn point that every SpawnVehicle call reuses;
    // a missing Vehicle Holder object makes this line throw.
    vehicleHolder = GameObject.Find("Vehicle Holder");
    beginPosition = vehicleHolder.transform.position;
    GameManager.inMenu = false;
    ChangeState(State.Begin);
  }


  IEnumerator Stream()
  {
    // KOV1 loads synchronously, then KOV2 to KOV4 each start only after the previous async load
    // has finished.
    Application.LoadLevelAdditive("KOV1");
    AsyncOperation async = Application.LoadLevelAdditiveAsync("KOV2");
    yield return async;
    async = Application.LoadLevelAdditiveAsync("KOV3");
    yield return async;
    async = Application.LoadLevelAdditiveAsync("KOV4");
    yield return async;
  }
  /// <summary>
  /// Set to 0, 1 or -1 by Restart, Next and Previous before Begin re-enters, and handed to
  /// SpawnLevel.
  /// </summary>
  private int levelIncrement = 0;

  void Update()
  {
    // Update runs even at time scale 0, so panels queued on entering Paused are still hidden while
    // paused; clearing the list afterwards switches each queued panel off only once.
    if (gameObjectsToDisable.Count > 0)
    {
      for (int i = 0; i < gameObjectsToDisable.Count; i++)
      {
        NGUITools.SetActive(gameObjectsToDisable[i], false);
      }
      gameObjectsToDisable.Clear();
    }
  }

  private void SpawnVehicle()
  {
    // Moving the holder back to the start point first places the new vehicle, which is jointed and
    // parented to the holder, at the start.
    vehicleHolder.transform.position = beginPosition;
    activeVehicle = Instantiate(Resources.Load("Models/Stock"), beginPosition, Quaternion.Euler(0f, 180f, 0f)) as GameObject;
    activeVehicle.GetComponent<ConfigurableJoint>().connectedBody = vehicleHolder.rigidbody;
    activeVehicle.transform.parent = vehicleHolder.transform;
    VehicleManager.CurrentVehicle = activeVehicle;

    TuningValues values = SaveManager.GetTuning(GameManager.SelectedLevel, GameManager.SelectedTrack, VehicleManager.SelectedVehicle);
    TuneVehicle(activeVehicle.GetComponent<PlayerCar1>(), values);
    EventManager.FireEngineStart();
  }

  public void RepairVehicle()
  {
    Destroy(activeVehicle);

    LayerMask mask = LayerMaskExtensions.Create(0);
    RaycastHit hit;

    float maxDist = 0;
    // Nine rays are cast straight down from 101 units above a 3×3 grid around the holder (x at -1,
    // 0 and 1; z at -4, -2 and 0). 101 minus the hit distance is the hit's height relative to the
    // holder, so maxDist ends as the highest hit; e.g. a hit at distance 98 gives 3, and the
    // vehicle is then lifted 4. With no hits, maxDist stays 0.
    if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(0, 101, -4), -Vector3.up, out hit, 1000, mask))
    {
      // Only the z -4 rays ignore colliders tagged beginStopper; this first ray assigns maxDist
      // directly, while every later ray keeps the larger value.
      if (!hit.collider.gameObject.tag.Equals("beginStopper"))
      {
        maxDist = 101 - hit.distance;
      }
    }
    if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(0, 101, -2), -Vector3.up, out hit, 1000, mask))
    {
      maxDist = Mathf.Max(101 - hit.distance, maxDist);
    }
    if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(0, 101, 0), -Vector3.up, out hit, 1000, mask))
    {
      maxDist = Mathf.Max(101 - hit.distance, maxDist);
    }


    if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(-1, 101, -4), -Vector3.up, out hit, 1000, mask))
    {
      if (!hit.collider.gameObject.tag.Equals("beginStopper"))
      {
        maxDist = Mathf.Max(101 - hit.distance, maxDist);
      }
    }
    if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(-1, 101, -2), -Vector3.up, out hit, 1000, mask))
    {
      maxDist = Mathf.Max(101 - hit.distance, maxDist);
    }
    if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(-1, 101, 0), -Vector3.up, out hit, 1000, mask))
    {
      maxDist = Mathf.Max(101 - hit.distance, maxDist);
    }


    if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(1, 101, -4), -Vector3.up, out hit, 1000, mask))
    {
      if (!hit.collider.gameObject.tag.Equals("beginStopper"))
      {
        maxDist = Mathf.Max(101 - hit.distance, maxDist);
      }
    }
    if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(1, 101, -2), -Vector3.up, out hit, 1000, mask))
    {
      maxDist = Mathf.Max(101 - hit.distance, maxDist);
    }
    if (Physics.Raycast(vehicleHolder.transform.position + new Vector3(1, 101, 0), -Vector3.up, out hit, 1000, mask))
    {
      maxDist = Mathf.Max(101 - hit.distance, maxDist);
    }

    float zOffset = -2;
    // A 4-unit ray along -z looks for a beginStopper; if one is hit the vehicle keeps its z,
    // otherwise it respawns 2 units further along -z.
    if (Physics.Raycast(vehicleHolder.transform.position, Vector3.back, out hit, 4, mask))
    {
      if (hit.collider.gameObject.tag.Equals("beginStopper"))
      {
        zOffset = 0;
      }
    }

    vehicleHolder.transform.position = vehicleHolder.transform.position + 
    new Vector3(0f, 1f + maxDist, zOffset);

    activeVehicle = Instantiate(Resources.Load("Models/Stock"), vehicleHolder.transform.position, Quaternion.Euler(0f, 180f, 0f)) as GameObject;
    activeVehicle.GetComponent<ConfigurableJoint>().connectedBody = vehicleHolder.rigidbody;
    activeVehicle.transform.parent = vehicleHolder.transform;
    VehicleManager.CurrentVehicle = activeVehicle;

    TuningValues values = SaveManager.GetTuning(GameManager.SelectedLevel, GameManager.SelectedTrack, VehicleManager.SelectedVehicle);
    TuneVehicle(activeVehicle.GetComponent<PlayerCar1>(), values);
    // Unlike SpawnVehicle, a repair also fires the add-points event with 60.
    EventManager.FireAddPoints(60);
    EventManager.FireEngineStart();
  }

  private void TuneVehicle(PlayerCar1 vehicle, TuningValues values)
  {
    float maxDif1 = vehicle.maxStiffnessFront - vehicle.minStiffness;
    float maxDif2 = vehicle.maxStiffnessRear - vehicle.minStiffness;
    float maxDif3 = vehicle.maxDampening - vehicle.minDampening;

    float frontStiffness = values.frontStiffness;
    float rearStiffness = values.rearStiffness;
    float frontDam = values.frontDampening;
    float rearDam = values.rearDampening;

    List<GameObject> frontSusp = vehicle.frontSusp;
    List<GameObject> rearSusp = vehicle.rearSusp;

    // VehicleManager.front is a shared limit reused as scratch. For each joint it is first filled
    // with this side's stiffness and damping, split evenly across the side's joints and scaled by
    // the Tuning multipliers, for the angular Z limit. It is then refilled without the multipliers
    // for the linear limit. E.g. stiffness 1000 over 2 joints gives 500 for the linear limit and
    // 500 × stiffnessMultiplier for the angular one. An empty list skips the loop, so no division
    // by a zero Count happens.
    foreach (GameObject s in frontSusp)
    {
      VehicleManager.front.spring = frontStiffness / frontSusp.Count * Tuning.stiffnessMultiplier;
      VehicleManager.front.damper = frontDam / frontSusp.Count * Tuning.dampeningMultiplier;

      ConfigurableJoint sj = s.GetComponent<ConfigurableJoint>();
      sj.angularZLimit = VehicleManager.front;
      VehicleManager.front.spring = frontStiffness / frontSusp.Count;
      VehicleManager.front.damper = frontDam / frontSusp.Count;
      sj.linearLimit = VehicleManager.front;
    }

    foreach (GameObject s in rearSusp)
    {
      VehicleManager.rear.spring = rearStiffness / rearSusp.Count * Tuning.stiffnessMultiplier;
      VehicleManager.rear.damper = rearDam / rearSusp.Count * Tuning.dampeningMultiplier;

      ConfigurableJoint sj = s.GetComponent<ConfigurableJoint>();
      sj.angularZLimit = VehicleManager.rear;
      VehicleManager.rear.spring = rearStiffness / rearSusp.Count;
      VehicleManager.rear.damper = rearDam / rearSusp.Count;
      sj.linearLimit = VehicleManager.rear;
    }
  }

  private void SpawnLevel(int increment, bool isRestart = false)
  {
    // The vehicle is always replaced; the level object is rebuilt only when not restarting.
    Destroy(activeVehicle);
    SpawnVehicle();

    if (!isRestart)
    {
      if (activeLevel)
      {
        // The children are destroyed along with the root, which is then replaced by a fresh empty
        // ActiveLevel that AddToLevelParent objects find by name.
        foreach (Transform child in activeLevel.transform)
        {
          Destroy(child.gameObject);
        }
        Destroy(activeLevel);
      }
      activeLevel = new GameObject("ActiveLevel");
    }

    // Clearing the flag here means only the Begin that directly follows a Restart keeps the level.
    thisIsARestart = false;
  }

  private void IncrementLevel(int increment)
  {
    // Wraps the track across levels: going below 1 moves to the previous level's last track, and
    // going above GetLevelLength moves to track 1 of the next level.
    GameManager.SelectedTrack += increment;
    if (GameManager.SelectedTrack < 1)
    {
      GameManager.SelectedLevel -= 1;
      if ((int)GameManager.SelectedLevel < 1)
      {
        // Going below value 1 wraps to the value equal to the number of enum names, while going
        // above that count wraps to Stampede. The level is changed before GetLevelLength is read,
        // so the last track comes from the new level.
        GameManager.SelectedLevel = (Levels)System.Enum.GetNames(typeof(Levels)).Length;
      }
      GameManager.SelectedTrack = GameManager.GetLevelLength();
    }
    else if (GameManager.SelectedTrack > GameManager.GetLevelLength())
    {
      GameManager.SelectedTrack = 1;
      GameManager.SelectedLevel += 1;
      if (GameManager.SelectedLevel > (Levels)System.Enum.GetNames(typeof(Levels)).Length)
      {
        GameManager.SelectedLevel = Levels.Stampede;
      }
    }
  }

  private void OnFinishedListener()
  {
    ChangeState(State.Finished);
  }

  public void ChangeState(State newState)
  {
    // Exit step for the state being left, skipped on the first call; the panels queued here are
    // hidden in the next Update.
    if (!firstRun)
    {
      switch (state)
      {
        case State.Begin:
          // Next, Previous and Restart all re-enter Begin, which re-activates this panel; queuing
          // it would switch it off a frame later, so it is left active.
          if (newState != State.Next && newState != State.Previous && newState != State.Restart)
          {
            gameObjectsToDisable.Add(Begin);
          }
          // PlayerPrefs.Save writes pending preferences to disk when leaving Begin or Finished.
          PlayerPrefs.Save();
          break;

        case State.Countdown:
          gameObjectsToDisable.Add(Countdown);
          break;

        case State.Running:
          gameObjectsToDisable.Add(Controls);
          gameObjectsToDisable.Add(MenuRecover);
          gameObjectsToDisable.Add(Hud);
          break;

        case State.Finished:
          gameObjectsToDisable.Add(FinishedCareer);
          gameObjectsToDisable.Add(FinishedTimeTrials);
          EventManager.FireNextTrack();
          PlayerPrefs.Save();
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
          // Leaving Paused always restores time scale 1 and unpauses before the new state is
          // entered.
          GameManager.IsPaused = false;
          Time.timeScale = 1f;
          break;
      }
    }
    else
    {
      firstRun = false;
    }

    // Entry step: the new state is stored before its actions run, so the recursive calls below
    // treat it as the state being left.
    state = newState;
    switch (state)
    {
      case State.Begin:
        audio.volume = GameManager.SFX;
        audio.PlayOneShot(engineStart);
        EventManager.FireEngineStart();
        currentState = state;
        NGUITools.SetActive(Begin, true);
        SpawnLevel(levelIncrement, thisIsARestart);
        GameManager.IsPaused = true;
        // Only time trials record the last level, track, vehicle and skin played.
        if (GameManager.SelectedGameMode == GameModes.TimeTrials)
        {
          SaveManager.SetLastLevelAndTruckPlayed(GameManager.SelectedLevel, GameManager.SelectedTrack, VehicleManager.SelectedVehicle, VehicleManager.SelectedSkin);
        }
        break;

      case State.Countdown:
        currentState = state;
        EventManager.FireResetHud();
        NGUITools.SetActive(Controls, true);
        NGUITools.SetActive(Hud, true);
        NGUITools.SetActive(Countdown, true);
        break;

      case State.Running:
        // Damage 75 fires on the first Running entry only; later entries, such as the return from
        // a pause, skip it.
        if (first)
        {
          EventManager.FireDamage(75);
          first = false;
        }

        currentState = state;
        NGUITools.SetActive(MenuRecover, true);
        NGUITools.SetActive(Controls, true);
        NGUITools.SetActive(Hud, true);
        EventManager.FireStarted();
        GameManager.IsPaused = false;

        break;

      case State.Finished:
        currentState = state;
        if (GameManager.SelectedGameMode == GameModes.Career)
        {
          FinishedCareer.SetActive(true);
        }
        else
        {
          NGUITools.SetActive(FinishedTimeTrials, true);
        }
        break;

      case State.End:
        // End tears down the level and the vehicle without changing currentState.
        Destroy(activeLevel);
        Destroy(activeVehicle);
        break;

      case State.Restart:
        currentState = state;
        levelIncrement = 0;
        Time.timeScale = 1f;
        EventManager.FireRestartTrack();
        GameManager.IsPaused = true;
        thisIsARestart = true;
        // Begin is entered recursively here: Restart has no exit actions, and Begin's entry
        // respawns the vehicle while keeping the level.
        ChangeState(State.Begin);
        break;

      case State.Next:
        // Next and Previous show a Loading overlay and re-enter Begin with the restart flag false,
        // so the level object is rebuilt.
        GameObject overlayLN = Instantiate(Resources.Load("Loading")) as GameObject;
        currentState = state;
        levelIncrement = 1;
        Time.timeScale = 1f;
        EventManager.FireNextTrack();
        GameManager.IsPaused = true;
        ChangeState(State.Begin);
        break;

      case State.Previous:
        GameObject overlayLP = Instantiate(Resources.Load("Loading")) as GameObject;
        currentState = state;
        levelIncrement = -1;
        Time.timeScale = 1f;
        EventManager.FirePreviousTrack();
        GameManager.IsPaused = true;
        ChangeState(State.Begin);
        break;

      case State.Reset:
        break;

      case State.Paused:
        NGUITools.SetActive(Paused, true);
        GameManager.IsPaused = true;
        Time.timeScale = 0f;
        break;

      case State.UnPaused:
        // Returns to the state saved before pausing; e.g. Running, then Paused, then UnPaused
        // re-enters Running and re-shows the HUD and controls that leaving Running had queued for
        // hiding.
        ChangeState(currentState);
        break;
    }
  }
}
