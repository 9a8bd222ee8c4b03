/*
 * Works like the gameplay button but targets GameStateTutorial; the GetButtonPress component is
 * looked up again on each enable and disable instead of being cached.
 */
using UnityEngine;

public class ChangeStateButtonTutorial : MonoBehaviour {
  public State changeToState;
  public GameStateTutorial gameplay;
  public bool hasDelay;
  public float delayTime = 0.25f;

  private float time = 0;
  private bool change = false;

  void OnEnable()
  {
    gameObject.GetComponent<GetButtonPress>().OnPressed += ChangeState;
  }

  void OnDisable()
  {
    gameObject.GetComponent<GetButtonPress>().OnPressed -= ChangeState;
  }

  void ChangeState(GameObject sender)
  {
    change = true;
  }
  
  void Update()
  {
    if (change)
    {
      time += Time.deltaTime;

      // With hasDelay off, the change fires on the first Update after the press.
      if (time > delayTime || !hasDelay)
      {
        time = 0;
        change = false;
        gameplay.ChangeState(changeToState);
      }
    }
  }

}
