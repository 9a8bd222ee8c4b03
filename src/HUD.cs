/*
 * Runs the in-race HUD. It adds frame time to GameManager.time while the game is unpaused and the
 * race unfinished. It shows time, speed and progress as digits: each digit position is a list of
 * labels indexed by digit value, the shown label is raised to depth 10, and the previous one drops
 * to -10. EventManager events are subscribed in OnEnable and released in OnDisable. Track changes,
 * restarts and HUD resets all call ResetLevelConnections, which zeroes time, points and damage and
 * reruns GetStartFinish to find the gates and measure the level length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using System.Text;

public class HUD : MonoBehaviour
{

    public UILabel penalty;
    public UILabel damageMeter;

    /// <summary>
    /// Each digit list needs at least ten entries, with index n holding the label for digit n;
    /// OnEnable turns the GameObject lists into label lists.
    /// </summary>
    public List<GameObject> SecondsOnes;
    public List<GameObject> SecondsTens;
    public List<GameObject> MinutesOnes;
    public List<GameObject> MinutesTens;
    public List<GameObject> MillisecondsOnes;
    public List<GameObject> MillisecondsTens;
    public List<GameObject> MillisecondsHundreds;
    public List<UILabel> SpeedOnes;
    public List<UILabel> SpeedTens;
    public List<UILabel> SpeedHundreds;
    public List<UILabel> ProgressOnes;
    public List<UILabel> ProgressTens;

    public Rigidbody vehicleHolder;
    public SwapSpriteOnClick repair;
    public SwapSpriteOnClick recover;
    public Controls CurrentControls;

	UISlider throttle;
    UISlider brake;

    private bool shouldShowSliderLabels = false;
    private float flashTimer = 0;
    private float timeBetweenFlashes = 0.25f;

    private string timeDefault = "time: ";
    private string penaltyDefault1 = " +";
    private string penaltyDefault2 = " sec";

    private string damageDefault1 = "dmg:";
    private string damageDefault2 = "%";

    private string progressDefault1 = "prg:";
    private string progressDefault2 = "%";

    /// <summary>
    /// Running damage from 0 to 100, maintained by OnDamage.
    /// </summary>
    [HideInInspector]
    public int damageAmount = 0;
    [HideInInspector]
    public float levelLength = 0;

    private GameObject finishGate;
    private GameObject startGate;
	private bool finished = false;

    /// <summary>
    /// Frame counters that throttle the digit refreshes in Update.
    /// </summary>
    private int timer1 = 0;
    private int timer2 = 0;
    /// <summary>
    /// Digit currently raised for each position; a label's depth changes only when the new digit
    /// differs from this.
    /// </summary>
    private int currentProgressTensIndex = 0;
    private int currentProgressOnesIndex = 0;
    private int currentSpeedHundredsIndex = 0;
    private int currentSpeedTensIndex = 0;
    private int currentSpeedOnesIndex = 0;
    private int currentSecondsOnesIndex = 0;
    private int currentSecondsTensIndex = 0;
    private int currentMinutesOnesIndex = 0;
    private int currentMinutesTensIndex = 0;
    private int currentMillisecondsOnesIndex = 0;
    private int currentMillisecondsTensIndex = 0;
    private int currentMillisecondsHundredsIndex = 0;

    private List<UILabel> SecondsOnesL = new List<UILabel>();
    private List<UILabel> SecondsTensL = new List<UILabel>();
    private List<UILabel> MinutesOnesL = new List<UILabel>();
    private List<UILabel> MinutesTensL = new List<UILabel>();
    private List<UILabel> MillisecondsOnesL = new List<UILabel>();
    private List<UILabel> MillisecondsTensL = new List<UILabel>();
    private List<UILabel> MillisecondsHundredsL = new List<UILabel>();

    private StringBuilder timeBuilder = new StringBuilder(16);
    private StringBuilder speedBuilder = new StringBuilder(5);
    private StringBuilder progressBuilder = new StringBuilder(5);
    private StringBuilder calcTimeBuilder = new StringBuilder(16);


    private void OnEnable()
    {
        EventManager.OnNextTrack += ResetLevelConnections;
        EventManager.OnPreviousTrack += ResetLevelConnections;
        EventManager.OnRestartTrack += ResetLevelConnections;
        EventManager.OnResetHud += ResetLevelConnections;
        EventManager.OnAddPoints += OnAddPoints;
        EventManager.OnDamage += OnDamage;
        EventManager.OnFinished += HandleOnFinished;

        // Throttle and brake sliders are taken from the controls each time the HUD is enabled.
        throttle = CurrentControls.Throttle;
        brake = CurrentControls.Brake;

        // Labels are fetched once here, so CalcTime needs no GetComponent call on each refresh.
        foreach (var o in MinutesOnes)
            MinutesOnesL.Add(o.GetComponent<UILabel>());
        foreach (var t in MinutesTens)
            MinutesTensL.Add(t.GetComponent<UILabel>());
        foreach (var o in SecondsOnes)
            SecondsOnesL.Add(o.GetComponent<UILabel>());
        foreach (var t in SecondsTens)
            SecondsTensL.Add(t.GetComponent<UILabel>());
        foreach (var o in MillisecondsOnes)
            MillisecondsOnesL.Add(o.GetComponent<UILabel>());
        foreach (var t in MillisecondsTens)
            MillisecondsTensL.Add(t.GetComponent<UILabel>());
        foreach (var h in MillisecondsHundreds)
            MillisecondsHundredsL.Add(h.GetComponent<UILabel>());
    }

    void HandleOnFinished()
    {
        finished = true;
    }

    private void OnDisable()
    {
		EventManager.OnNextTrack -= ResetLevelConnections;
		EventManager.OnPreviousTrack -= ResetLevelConnections;
		EventManager.OnRestartTrack -= ResetLevelConnections;
		EventManager.OnResetHud -= ResetLevelConnections;
		EventManager.OnAddPoints -= OnAddPoints;
		EventManager.OnDamage -= OnDamage;
		EventManager.OnFinished -= HandleOnFinished;
        StopCoroutine("GetStartFinish");
    }


    private void ResetLevelConnections()
    {
       
        // Shared race state is cleared, so other readers of GameManager.time and points see zero
        // after a restart or track change.
        GameManager.time = 0;
        GameManager.points = 0;
		finished = false;
        penalty.text = penaltyDefault1 + "0" + penaltyDefault2;
        damageMeter.text = "0" + damageDefault2;
        damageAmount = 0;

        // Started by name so that the matching StopCoroutine("GetStartFinish") in OnDisable can
        // cancel it.
        StartCoroutine("GetStartFinish");
        if (repair)
            repair.StopFlash();
    }


    void Start()
    {
        // Start runs the same reset, so the first track gets its gates and length without waiting
        // for an event.
        ResetLevelConnections();
    }

    IEnumerator GetStartFinish()
    {
        // Waiting until end of frame lets objects instantiated earlier in the same frame be found
        // by name.
        yield return new WaitForEndOfFrame();
        finishGate = GameObject.Find("FinishGate");
        startGate = GameObject.Find("start gate");
        // Without a FinishGate, levelLength keeps its previous value and Update leaves progress at
        // 0.
        if (finishGate)
        {
            levelLength = Vector3.Distance(finishGate.transform.position, vehicleHolder.transform.position);
        }
    }
    

    void Update()
    {
        // Time stops during pause and after OnFinished until the next reset.
        if (!GameManager.IsPaused && !finished)
        {
            GameManager.time += Time.deltaTime;            
        }
          

        // The counter reaches 6 on every sixth frame, so time digits refresh every 6 frames and
        // speed and progress every 11.
        timer1++;
        if (timer1 > 5)
        {            
            CalcTime(GameManager.time);
            timer1 = 0;
        }

        timer2++;
        if (timer2 > 10)
        {            
            // 2.237 converts metres per second to miles per hour, and the cast truncates: 20 m/s
            // gives 44.74, shown as 44.
            CalcSpeed((int)(vehicleHolder.rigidbody.velocity.magnitude * (2.237f)));
            float progress = 0f;
            if(finishGate)
                progress = Mathf.Clamp(1 - (Vector3.Distance(finishGate.transform.position, vehicleHolder.transform.position) / levelLength),0,1) * 100;
            CalcProgress((int)progress);
            timer2 = 0;
        }

    }

    void CalcProgress(int progress)
    {

        // Splits progress into digits: 75 gives ones 5, middle 70 and tens 7.
        int prgOnes = progress % 10;
        int midTwo = ( progress % 100) - prgOnes;
        int prgTens = midTwo / 10;

        if (prgTens != currentProgressTensIndex)
        {
            ProgressTens[currentProgressTensIndex].depth = -10;
            // Below 10 the tens label is lowered as well, so no leading zero shows.
            if (progress < 10)
                ProgressTens[prgTens].depth = -10;
            else 
                ProgressTens[prgTens].depth = 10;
            currentProgressTensIndex = prgTens;
        }

        if (prgOnes != currentProgressOnesIndex)
        {
            ProgressOnes[currentProgressOnesIndex].depth = -10;
            ProgressOnes[prgOnes].depth = 10;
            currentProgressOnesIndex = prgOnes;
        }
    }

    void CalcSpeed(int speed)
    {

        // 245 gives ones 5, tens 4 and hundreds (245 - 4) / 100 = 2; integer division drops the
        // leftover 41.
        int speedOnes = speed % 10;
        int midTwo = (speed % 100) - speedOnes;
        int speedTens = midTwo / 10;
        int speedHundreds = (speed - speedTens) / 100;

        if (speedHundreds != currentSpeedHundredsIndex)
        {
            SpeedHundreds[currentSpeedHundredsIndex].depth = -10;
            // Leading hundreds and tens digits stay hidden below 100 and 10, so a speed of 7 shows
            // as a single digit.
            if (speed < 100)
                SpeedHundreds[speedHundreds].depth = -10;
            else            
                SpeedHundreds[speedHundreds].depth = 10;
            currentSpeedHundredsIndex = speedHundreds;
        }

        if (speedTens != currentSpeedTensIndex)
        {
            SpeedTens[currentSpeedTensIndex].depth = -10;
            if (speed < 10)
                SpeedTens[speedTens].depth = -10;
            else
                SpeedTens[speedTens].depth = 10;
            currentSpeedTensIndex = speedTens;
        }

        if (speedOnes != currentSpeedOnesIndex)
        {
            SpeedOnes[currentSpeedOnesIndex].depth = -10;
            SpeedOnes[speedOnes].depth = 10;
            currentSpeedOnesIndex = speedOnes;
        }


    }

    void CalcTime(float time)
    {
        // 75.25 seconds gives seconds 15.25 and minutes 1 (tens 0, ones 1), second digits 1 and 5,
        // and milliseconds 250 split into 2, 5 and 0. Unlike speed and progress, leading zeros
        // stay visible here.
        float seconds = time % 60;
        int minutes = (int)((time - seconds)/ 60);
        int mot = minutes % 10;
        int mt = (minutes - mot) / 10;
        int sec = (int) seconds;
        int s = sec % 10;
        int st = (sec - s) / 10;
        // The fraction of a second truncates to whole milliseconds, 0 to 999.
        int mmm = (int) ((seconds - sec) * 1000);
        int m00 = mmm % 10;
        int midtwo = (mmm % 100) - m00;
        int m0 = midtwo / 10;
        int m = (mmm - m0) / 100;

        if (mt != currentMinutesTensIndex)
        {
            MinutesTensL[currentMinutesTensIndex].depth = -10;
            MinutesTensL[mt].depth = 10;
            currentMinutesTensIndex = mt;
        }

        if (mot != currentMinutesOnesIndex)
        {
            MinutesOnesL[currentMinutesOnesIndex].depth = -10;
            MinutesOnesL[mot].depth = 10;
            currentMinutesOnesIndex = mot;
        }

        if (st != currentSecondsTensIndex)
        {
            SecondsTensL[currentSecondsTensIndex].depth = -10;
            SecondsTensL[st].depth = 10;
            currentSecondsTensIndex = st;
        }

        if (s != currentSecondsOnesIndex)
        {
            SecondsOnesL[currentSecondsOnesIndex].depth = -10;
            SecondsOnesL[s].depth = 10;
            currentSecondsOnesIndex = s;
        }

        if (m != currentMillisecondsHundredsIndex)
        {
            MillisecondsHundredsL[currentMillisecondsHundredsIndex].depth = -10;
            MillisecondsHundredsL[m].depth = 10;
            currentMillisecondsHundredsIndex = m;
        }
        
        if (m0 != currentMillisecondsTensIndex)
        {
            MillisecondsTensL[currentMillisecondsTensIndex].depth = -10;
            MillisecondsTensL[m0].depth = 10;
            currentMillisecondsTensIndex = m0;
        }

        if (m00 != currentMillisecondsOnesIndex)
        {
            MillisecondsOnesL[currentMillisecondsOnesIndex].depth = -10;
            MillisecondsOnesL[m00].depth = 10;
            currentMillisecondsOnesIndex = m00;
        }
    }

    void OnAddPoints(int newPoints)
    {
        // Points accumulate in GameManager and show as penalty seconds, so adding 3 then 2 shows "
        // +5 sec".
        GameManager.points += newPoints;
        penalty.text = penaltyDefault1 + GameManager.points + penaltyDefault2;
    }

    void OnDamage(int damage)
    {

        // 100 acts as a reset signal, which Reset and ResetTutorial fire on repair, rather than as
        // damage to add.
        if (damage == 100)
        {
            damageAmount = 0;
            damageMeter.text =  0 + damageDefault2;
            return;
        }

        
        // Other values add to the running total, clamped to 0 to 100, so negative damage lowers
        // the total but never below 0.
        damageAmount = Mathf.Clamp(damageAmount + damage, 0, 100);
        damageMeter.text = damageAmount + damageDefault2;

        if (damageAmount > 30)
        {
			// Above 30 the repair button flashes with a value that falls as damage rises: 40
			// damage gives 0.65 and 100 gives 0.05.
			repair.Flash((100f - damageAmount + 5f)/100f);
        }


    }

    /// <summary>
    /// Its signature matches GetButtonPress.Pressed, so it can be attached to a button's OnPressed;
    /// it zeroes the count and stops the repair flash without going through OnDamage.
    /// </summary>
    void ResetDamage(GameObject sender)
    {

        damageAmount = 0;
		repair.StopFlash();

    }

}
