/*
 * Shows the last value passed to Display in the attached GUIText every frame; it shows 0 until
 * Display is first called.
 */
using UnityEngine;

public class Value_Tester : MonoBehaviour
{
    int displayValue;
    
    void Start()
    {
        
    }

    void Update()
    {
        guiText.text = displayValue.ToString();
    }

    public void Display(int value)
    {
        displayValue = value;
    }
}
