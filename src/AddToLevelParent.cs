/*
 * Attaches the object to the scene root named ActiveLevel when it starts, then a frame later sets
 * its local scale: four specific level-and-track pairs get their own scale, and every other track
 * gets a near-unit one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AddToLevelParent : MonoBehaviour {

  // Use this for initialization
  void Start () 
  {
    // Find returns null when no object is named ActiveLevel, and this line then throws, so the
    // level root must exist before this object starts.
    transform.parent = GameObject.Find("ActiveLevel").transform;

    StartCoroutine(Delay());
  }

  IEnumerator Delay()
  {
    yield return null;

    if (GameManager.SelectedLevel == Levels.Baja && GameManager.SelectedTrack == 8)
    {
      transform.localScale = new Vector3 (0.21958f, 0.21858f, 0.21958f);
    }
    else if (GameManager.SelectedLevel == Levels.Badlands && GameManager.SelectedTrack == 4)
    {
      transform.localScale = new Vector3(1f, 0.5535573f, 0.7327541f);
    }
    else if (GameManager.SelectedLevel == Levels.England && GameManager.SelectedTrack == 2)
    {
      transform.localScale = new Vector3(1f, 0.999f, 1.742891f);
    }
    else if (GameManager.SelectedLevel == Levels.England && GameManager.SelectedTrack == 5)
    {
      transform.localScale = new Vector3(0.6188983f, 0.5073018f, 1f);
    }
    else {
      transform.localScale = new Vector3 (1f, 0.999f, 1f);
    }
  }
}
