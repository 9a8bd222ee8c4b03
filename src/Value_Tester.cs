/*
 * Shows the last value passed to Display in the attached GUIText every frame; it shows 0 until
 * Display is first called.
 */
using UnityEngine;

public class Value_Tester : MonoBehaviour
{
    int displayObject;
    
    void Start()
    {
        
    }

    void Update()
    {
        guiText.text = displayObject.ToString();
    }

    public void Display(int obj)
    {
        displayObject = obj;
    }
}
