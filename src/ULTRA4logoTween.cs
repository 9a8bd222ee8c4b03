/*
 * Sets the start points of the four logo tweens just off screen, one mirrored into each corner,
 * and shows the loading object after 1.5 seconds. TurnOff hides all four pieces.
 */
using UnityEngine;
using System.Collections;

public class ULTRA4logoTween : MonoBehaviour
{
    public TweenPosition topLeft;
    public TweenPosition topRight;
    public TweenPosition bottomLeft;
    public TweenPosition bottomRight;

    public GameObject loading;

    // Use this for initialization
    void Start()
    {
        // Screen.width / 2 is integer division. On a 1024×768 screen, x is 768 and y is 524, so
        // topLeft starts at (768, 524) and bottomRight at (−768, −524).
        float x = Screen.width / 2 + 256;
        float y = Screen.height / 2 + 140;

        topLeft.from = new Vector3(x, y, 0);
        topRight.from = new Vector3(-x, y, 0);
        bottomRight.from = new Vector3(-x, -y, 0);
        bottomLeft.from = new Vector3(x, -y, 0);

        StartCoroutine(ShowLoading());
    }

    IEnumerator ShowLoading()
    {
        yield return new WaitForSeconds(1.5f);
        loading.SetActive(true);
    }

    public void TurnOff()
    {
        topLeft.gameObject.SetActive(false);
        topRight.gameObject.SetActive(false);
        bottomLeft.gameObject.SetActive(false);
        bottomRight.gameObject.SetActive(false);
    }
}
