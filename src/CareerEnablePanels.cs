/*
 * On each enable, switches on the first list's panels and then switches off the second's, so a
 * panel in both lists ends up off.
 */
using System.Collections.Generic;
using UnityEngine;

public class CareerEnablePanels : MonoBehaviour {

  public List<GameObject> panelsToEnable;
  public List<GameObject> panelsToDisable;

  void OnEnable()
  {
    foreach (GameObject go in panelsToEnable)
    {
      go.SetActive(true);
    }

    foreach (GameObject go in panelsToDisable)
    {
      go.SetActive(false);
    }
  }
}
