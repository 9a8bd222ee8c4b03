/*
 * On click, clears the saved per-driver status of the current event through SaveManager.
 */
using UnityEngine;

public class ClearEventData : MonoBehaviour {

  void OnClick()
  {
    SaveManager.ClearCurrentEventStatusPerDriver();
  }

}
