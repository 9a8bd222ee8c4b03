/*
 * Forwards the camera's OnPreCull and OnPostRender callbacks to the CharacterShadow on the parent
 * transform, and fetches that component again on each call.
 */
using UnityEngine;

[AddComponentMenu("")]
public class CharacterShadowHelper : MonoBehaviour
{
	private void OnPreCull()
	{
		CharacterShadow characterShadow = (CharacterShadow)this.transform.parent.GetComponent(typeof(CharacterShadow));
		characterShadow.OnPreCull();
	}

	private void OnPostRender()
	{
		CharacterShadow characterShadow = (CharacterShadow)this.transform.parent.GetComponent(typeof(CharacterShadow));
		characterShadow.OnPostRender();
	}
}
