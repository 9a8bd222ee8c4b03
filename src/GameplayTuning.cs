/*
 * Swaps between the begin panel and the tuning panel when this object's button is pressed.
 * isInBeginScreen picks the direction, and the swap happens 0.35 seconds after the press.
 */
using System.Collections;
using UnityEngine;

public class GameplayTuning : MonoBehaviour {

    public UIPanel tuning;
    public UIPanel begin;
    public Tuning tuningTopCenter;

    private GetButtonPress tuneButton;

    public bool isInBeginScreen;

    private void OnEnable()
    {
        // Requires a GetButtonPress on the same object; the handler is removed again in OnDisable.
        tuneButton = gameObject.GetComponent<GetButtonPress>();
        tuneButton.OnPressed += ShowTuning;
    }

    private void OnDisable()
    {
        tuneButton.OnPressed -= ShowTuning;
    }

    private void ShowTuning(GameObject sender)
    {
        StartCoroutine(SwapScreens());
    }

    private IEnumerator SwapScreens()
    {
        // Leaving tuning first destroys the vehicle-select object at once and unloads unused
        // assets before the delay.
        if (!isInBeginScreen)
        {
            DestroyImmediate(tuningTopCenter.vehicleSelect, false);
            Resources.UnloadUnusedAssets();
        }
        yield return new WaitForSeconds(0.35f);
        if (isInBeginScreen)
        {
            NGUITools.SetActive(tuning.gameObject, true);
            NGUITools.SetActive(begin.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(tuning.gameObject, false);
            NGUITools.SetActive(begin.gameObject, true);
        }
    }
}
