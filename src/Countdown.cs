/*
 * Runs the race-start countdown from a 4-second timer, showing the three, two, one and go sprites
 * in turn as each grows and fades in. At go it sets the current vehicle's parent rigidbody to
 * freeze rotation only, fires the start event and unpauses. Half a second later it hides go,
 * resets the timer, scale and flags, and asks GameState to change state.
 */
using UnityEngine;

public class Countdown : MonoBehaviour {
  public State changeToState;
  public GameState gameplay;
  public UIPanel panel;
  public AudioClip engineStart;

  public UISprite threePic;
  public UISprite twoPic;
  public UISprite onePic;
  public UISprite goPic;

  public float scaleAmount = 2;

  private float time = 4;
  private UILabel countdownText;
  private float startScale;

  /// <summary>
  /// Each step flag makes that step's one-time actions run only on the first frame inside its time
  /// band.
  /// </summary>
  private bool three, two, one = false;

  void Start()
  {
    countdownText = gameObject.GetComponent<UILabel>();
    startScale = transform.localScale.x;
    panel.alpha = 0;
  }

  void OnEnable()
  {
    panel.alpha = 0;
  }
  
  void Update()
  {
    // Bands by remaining time: above 3 shows three, 3 to 2 shows two, 2 to 1 shows one, and 1 to
    // -0.5 shows go; e.g. at 2.4 the two branch runs.
    time -= Time.deltaTime;

    if (time < -0.5f)
    {
      goPic.gameObject.SetActive(false);
      time = 4;
      ScalingReset();
      gameplay.ChangeState(changeToState);
      one = false;
      two = false;
      three = false;
    }
    else if (time < 1f)
    {
      if (!one)
      {
        goPic.gameObject.SetActive(true);
        onePic.gameObject.SetActive(false);
        ScalingReset();
        one = true;
        VehicleManager.CurrentVehicle.transform.parent.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        EventManager.FireStarted();
        GameManager.IsPaused = false;
      }
      ScalingUp();
    }
    else if (time < 2f)
    {
      if (!two)
      {
        onePic.gameObject.SetActive(true);
        twoPic.gameObject.SetActive(false);
        EventManager.FireEngineStart();
        ScalingReset();
        two = true;
      }
      ScalingUp();
    }
    else if (time < 3f)
    {
      if (!three)
      {
        twoPic.gameObject.SetActive(true);
        threePic.gameObject.SetActive(false);
        ScalingReset();
        three = true;
        audio.volume = GameManager.SFX;
        audio.PlayOneShot(engineStart);
      }
      ScalingUp();
    }
    else
    {
      threePic.gameObject.SetActive(true);
      ScalingUp();
    }
  }

  void ScalingUp()
  {
    // A lerp with t = deltaTime closes a frame's share of the gap each frame (about 1/60 at 60
    // fps) toward startScale × scaleAmount, so growth slows as the scale nears the target; alpha
    // closes six times faster.
    float lerp = Mathf.Lerp(transform.localScale.x, startScale * scaleAmount, Time.deltaTime);
    transform.localScale = new Vector3(lerp, lerp, lerp);

    panel.alpha = Mathf.Lerp(panel.alpha, 1, Time.deltaTime * 6);
  }

  void ScalingReset()
  {
    transform.localScale = new Vector3(startScale, startScale, startScale);
    panel.alpha = 0;
  }
}
