/*
 * Scrolls the news items through one UILabel once DynamicContentManager reports its text loaded.
 * Update appends the next item whenever the label runs short and drops its first character at a
 * fixed rate. Each time the delineator reaches the front, linkIndex moves on, and a press of the
 * button opens the link at that index.
 */
using UnityEngine;

[RequireComponent (typeof(UILabel))]
public class TickerEffect : MonoBehaviour
{
    public GetButtonPress button;
    UILabel mLabel;
    string mText;
    int mOffset = 0;
    float mNextChar = 0f;
    public int charsPerSecond = 40;
    public int maxWidthInCharacters = 40;
    public string url = "https://files.example/s/placeholder/NewsItems.txt";
    string delineator = "  - TAP FOR MORE INFO... -  ";
    
    int newsIndex = 0;
    int linkIndex = 0;
   
    bool isFirstRun = true;
    
    string itemToRemove;
   
    void Start()
    {
        button.OnPressed += OpenLink;
    }
    
    void Update()
    {
        if(DynamicContentManager.isTextLoaded)
        {
            if(isFirstRun)
            {
                isFirstRun = false;
                if(mLabel == null)
                {
                    mLabel = GetComponent<UILabel>();
                    mLabel.supportEncoding = false;
                    mLabel.symbolStyle = UIFont.SymbolStyle.None;
                    mLabel.text = DynamicContentManager.newsItems[newsIndex];
                }
            }
            
            // This keeps about one item plus 200 characters queued. For example, with a
            // 100-character current item, the next item is appended once the label drops below 300
            // characters. newsIndex wraps to 0 after the last item.
            if(mLabel.text.Length<DynamicContentManager.newsItems[newsIndex].Length+200)
            {
                newsIndex++;
                if(newsIndex>DynamicContentManager.newsItems.Count-1) newsIndex = 0;
                
                mLabel.text +=delineator+DynamicContentManager.newsItems[newsIndex];
            }           
            
            if (mNextChar <= Time.time) 
            {
                // The first five characters of the delineator mark the gap between items. A match
                // at the front means an item has just scrolled off, so linkIndex moves to the next
                // item and wraps the same way as newsIndex.
                if(mLabel.text.Substring(0,5).Equals(delineator.Substring(0,5)))
                {
                    linkIndex++;
                    if(linkIndex>DynamicContentManager.newsItems.Count-1) linkIndex = 0;
                }
            	
                // At 40 characters per second a character is dropped every 0.025 s. No more than
                // one is dropped per frame, so a slow frame rate scrolls more slowly.
                float delay = 1f / charsPerSecond;
                mNextChar = Time.time + delay;
                mLabel.text = mLabel.text.Substring(1);
             
            }
         }//end if content loaded
    }//end update
    
    void OpenLink(GameObject sender)
    {
        Application.OpenURL(DynamicContentManager.newsLinks[linkIndex]);
    }
}
