/*
 * When anything enters this trigger, it enables the stopper object. If GameManager.SystemMemory is
 * under 400, it also destroys the object that was looked up by name at Start.
 */
using UnityEngine;

public class DeletePrevious : MonoBehaviour {
    public string deletePreviousName;
    public GameObject stopper;
    private GameObject deletePrevious;

    // Use this for initialization
    void Start() {
        deletePrevious = GameObject.Find(deletePreviousName);
    }

    void OnTriggerEnter(Collider col) {
        stopper.SetActive(true);
        if (GameManager.SystemMemory < 400) {
            Debug.Log("low memory");
            Destroy(deletePrevious);
        }
    }
}
