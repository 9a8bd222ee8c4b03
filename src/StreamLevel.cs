/*
 * One frame after Start, instantiates the prefab found at Resources path "ULTRA4/Partials/" plus
 * levelName.
 */
using UnityEngine;
using System.Collections;

public class StreamLevel : MonoBehaviour {

    public string levelName;

	void Start () {
        StartCoroutine(DelayLoad());
    }

    IEnumerator DelayLoad()
    {
        yield return null;
        GameObject temporary = Instantiate(Resources.Load("ULTRA4/Partials/" + levelName)) as GameObject;
    }
}
