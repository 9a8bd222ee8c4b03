/*
 * Scrolls a short text across a UILabel as a window of fixed width. kindOfText chooses what the
 * text shows: the vehicle, track, level, a control setting, the career's next race or the season.
 * Update rebuilds the buffer when that text changes and tops it up with repeats joined by the
 * delineator. Every 1/charsPerSecond seconds it drops the buffer's first character and copies the
 * start of the buffer into the label. GetText supplies the text at each of these steps.
 */
using UnityEngine;

public class TickerEffectForTruckAndLevels : MonoBehaviour
{
    public GetButtonPress next;
    public GetButtonPress previous;
    public KindOfText kindOfText;
    UILabel mLabel;
    string mText;
    int mOffset = 0;
    float mNextChar = 0f;
    public int charsPerSecond = 40;
    public int maxWidthInCharacters = 40;
    string textHolder = string.Empty;
    string delineator = " - ";
    
    public enum KindOfText {Vehicle, Track, Level, Handedness, Layout, CareerNextRace, Season}
    
    public string lastText;
   
    void OnEnable()
    {
    }
    
    void OnDisable()
    {
    }
    
    // Use this for initialization
    void Start()
    {
        mLabel = GetComponent<UILabel>();
        mLabel.supportEncoding = false;
        mLabel.symbolStyle = UIFont.SymbolStyle.None;
        // This seeds the label with two copies before the first Update. The scroll buffer itself
        // starts empty and is filled in Update.
        mLabel.text = GetText() + delineator + GetText() + delineator;
    }
    
    // Update is called once per frame
    void Update()
    {
       
        // When the selection changes, the buffer restarts from the new text so the old text stops
        // scrolling. lastText then records the text so the rebuild happens once per change.
        if(!lastText.Equals(GetText()))
        {
            ChangeText();
            lastText = GetText();
        }
        
        // This fills the buffer to at least 100 times the window width, which is 4000 characters
        // at the default of 40. Because the loop runs before a character is removed, the window
        // can always take its 42 characters.
        while(textHolder.Length<(maxWidthInCharacters*100))
        {
            textHolder+=GetText() + delineator;
        }
        
        if (mNextChar <= Time.time) 
        {
         	
        	float delay = 1f / charsPerSecond;
        	mNextChar = Time.time + delay;
            textHolder = textHolder.Substring(1);
            // The window length depends on the label's relativeSize.x. Below
            // maxWidthInCharacters/2 − 0.25 it takes two extra characters, below +0.25 one extra,
            // and otherwise exactly maxWidthInCharacters. The division is integer division, so
            // with 40 the thresholds are 19.75 and 20.25.
            if(mLabel.relativeSize.x < (maxWidthInCharacters/2)-.25f)
            {
                mLabel.text = textHolder.Substring(0,maxWidthInCharacters+2);
            }
            else if(mLabel.relativeSize.x < (maxWidthInCharacters/2)+.25f)
            {
                mLabel.text = textHolder.Substring(0,maxWidthInCharacters+1);
            }
            else mLabel.text = textHolder.Substring(0,maxWidthInCharacters);
        }
    }
    void ChangeText()
    {
        textHolder = GetText() + delineator + GetText() + delineator;
    }
    /// <summary>
    /// Returns the text for kindOfText in upper case, with underscores turned into spaces; for
    /// example, an enum value named Season_1 becomes SEASON 1. If CareerProgress is none of the
    /// three seasons listed, CareerNextRace and Season both give an empty string.
    /// </summary>
    string GetText()
    {
        string tempString = string.Empty;
        switch(kindOfText)
        {
            case KindOfText.Level:
                tempString = GameManager.SelectedLevel.ToString();
                break;
            case KindOfText.Track:
                tempString = GameManager.GetSelectedTrackName(true);
                break;
            case KindOfText.Vehicle:
                tempString = VehicleManager.SelectedVehicle.ToString();
                break;
            case KindOfText.Handedness:
                tempString = ControlsManager.Handedness.ToString();
                break;
            case KindOfText.Layout:
                tempString = ControlsManager.ControlLayout.ToString();
                break;
            case KindOfText.CareerNextRace:
                switch (CareerManager.CareerProgress)
                {
                    case Season.Season_1:
                        tempString = CareerManager.Season1Progress.ToString();
                        break;
                    case Season.Season_2:
                        tempString = CareerManager.Season2Progress.ToString();
                        break;
                    case Season.Season_3:
                        tempString = CareerManager.Season3Progress.ToString();
                        break;
                }
                break;
            case KindOfText.Season:
                switch (CareerManager.CareerProgress)
                {
                    case Season.Season_1:
                        tempString = "Season 1 - Stock Class";
                        break;
                    case Season.Season_2:
                        tempString = "Season 2 - Modified Class";
                        break;
                    case Season.Season_3:
                        tempString = "Season 3 - Unlimited Class";
                        break;
                }
                break;
        }
        return tempString.ToUpper().Replace('_',' ');
    }
}
