/*
 * Stretches the first child's mesh along z to match the distance to axlePoint, scaling by that
 * distance over the mesh's starting z size, and can also aim this object's forward axis at
 * axlePoint every frame.
 */
using UnityEngine;

public class Shock : MonoBehaviour {
	public Transform axlePoint;

	Transform shock;
	float startLength;

	public bool shouldRotate = true;

	void Start () {
		shock = transform.GetChild(0);
		startLength = shock.GetComponent<MeshFilter>().mesh.bounds.size.z;
	}

	void Update () {
		float dist = Vector3.Distance(axlePoint.position, transform.position);
		float calcScale = dist/startLength;
		shock.localScale = new Vector3(shock.localScale.x, shock.localScale.y, (calcScale));
		if(shouldRotate == true) {
			transform.rotation = Quaternion.FromToRotation(Vector3.forward, (axlePoint.position-transform.position));
		}
	}
}
