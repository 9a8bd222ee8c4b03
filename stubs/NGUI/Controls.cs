// Stand-in for the NGUI 2 input widgets the game's scripts use: the slider, the checkbox and the
// centre-on-child helper of a scrolled list, written from the scripts' calls.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	/// <summary>Called with the new value on every change.</summary>
	public OnValueChange onValueChange;

	/// <summary>Sent the message functionName (with the value) on every change.</summary>
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	[SerializeField] float rawValue;

	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == rawValue)
				return;
			rawValue = v;
			if (eventReceiver && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
			if (onValueChange != null)
				onValueChange(v);
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	/// <summary>When set, checking this box unchecks the other boxes under that root.</summary>
	public Transform radioButtonRoot;

	/// <summary>Sent the message functionName (with the new state) on every change.</summary>
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	[SerializeField] bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (value && radioButtonRoot)
				foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
					if (other != this)
						other.mChecked = false;
			if (value == mChecked)
				return;
			mChecked = value;
			if (eventReceiver && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnClick()
	{
		isChecked = radioButtonRoot ? true : !mChecked;
	}
}

/// <summary>Scrolls its list so that a child sits at the centre of the panel above it.</summary>
public class UICenterOnChild : MonoBehaviour
{
	/// <summary>The child to centre on when this starts, or -1 for none.</summary>
	public int startIndex = -1;

	void Start()
	{
		if (startIndex >= 0 && startIndex < transform.childCount)
		{
			Transform child = transform.GetChild(startIndex);
			transform.position += PanelCentre() - child.position;
		}
	}

	Vector3 PanelCentre()
	{
		for (Transform t = transform.parent; t != null; t = t.parent)
			if (t.GetComponent<UIPanel>())
				return t.position;
		return transform.parent ? transform.parent.position : Vector3.zero;
	}

	/// <summary>The active child nearest the panel's centre.</summary>
	public GameObject centeredObject
	{
		get
		{
			Vector3 centre = PanelCentre();
			GameObject best = null;
			float bestDistance = float.MaxValue;
			foreach (Transform child in transform)
			{
				float d = Vector3.Distance(child.position, centre);
				if (child.gameObject.activeSelf && d < bestDistance)
				{
					best = child.gameObject;
					bestDistance = d;
				}
			}
			return best;
		}
	}
}
