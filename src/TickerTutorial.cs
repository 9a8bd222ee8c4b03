/*
 * Scrolls the fixed tutorialText across a UILabel in the same way as the truck-and-level ticker. A
 * buffer of repeated text, joined by " - ", loses its first character every 1/charsPerSecond
 * seconds, and the label shows a window taken from the start of the buffer.
 */
using UnityEngine;


public class TickerTutorial : MonoBehaviour
{
    
    public string tutorialText;
    UILabel mLabel;
    string mText;
    int mOffset = 0;
    float mNextChar = 0f;
    public int charsPerSecond = 40;
    public int maxWidthInCharacters = 40;
    string textHolder = string.Empty;
    string delineator = " - ";
    
    public string lastText;
    

    // Use this for initialization
    void Start()
    {
        mLabel = GetComponent<UILabel>();
        mLabel.supportEncoding = false;
        mLabel.symbolStyle = UIFont.SymbolStyle.None;
        mLabel.text = GetText() + delineator + GetText() + delineator;
    }
    
    // Update is called once per frame
    void Update()
    {
        // A change to tutorialText restarts the buffer with two copies of the new text.
        if(!lastText.Equals(GetText()))
        {
            ChangeText();
            lastText = GetText();
        }
        
        // An if, not a loop, so each frame adds at most one more copy until the buffer reaches 100
        // times the window width.
        if(textHolder.Length<(maxWidthInCharacters*100))
        {
            textHolder+=GetText() + delineator;
        }
        
        if (mNextChar <= Time.time) 
        {
         	float delay = 1f / charsPerSecond;
        	mNextChar = Time.time + delay;
            textHolder = textHolder.Substring(1);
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
    /// Returns tutorialText as it is, without the upper-casing that the vehicle and level ticker
    /// applies.
    /// </summary>
    string GetText()
    {    
    	return tutorialText;
    }
}
