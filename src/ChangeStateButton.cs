/*
 * Turns a press from the GetButtonPress component on this object into a GameState change, made on
 * the next Update or, with hasDelay, after delayTime seconds.
 */
using UnityEngine;

public class ChangeStateButton : MonoBehaviour {
  public State changeToState;
  public GameState gameplay;
  public bool hasDelay;
  public float delayTime = 0.25f;

  private float time = 0;
  private bool change = false;

  private GetButtonPress getButtonPress;

  void OnEnable()
  {
    getButtonPress = gameObject.GetComponent<GetButtonPress>();
    getButtonPress.OnPressed += ChangeState;
  }

  void OnDisable()
  {
    getButtonPress.OnPressed -= ChangeState;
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

      // Extra presses while waiting don't restart the timer, which goes back to 0 only after the
      // change has fired.
      if (time > delayTime || !hasDelay)
      {
        time = 0;
        change = false;
        gameplay.ChangeState(changeToState);
      }
    }
  }

}
