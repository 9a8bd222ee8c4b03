/*
 * The enable handler has an empty body, so enabling the object runs no code from this component.
 */
using UnityEngine;

public class ClearMasterDriverList : MonoBehaviour {

  void OnEnable()
  {
  }
}
