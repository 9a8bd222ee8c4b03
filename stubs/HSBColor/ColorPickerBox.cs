// Stand-in for the colour picker that the hue picker (ColorHuePicker) and the example receiver
// (ExampleColorReceiver) belong to: it keeps the picked colour, takes a new hue that the hue
// picker sends to its siblings (SetHue), and tells the pieces under the picker of the new colour
// (OnColorChange).
using UnityEngine;

public class ColorPickerBox : MonoBehaviour
{
	public HSBColor color = new HSBColor(0f, 1f, 1f, 1f);

	void SetHue(float hue)
	{
		color.h = hue;
		transform.parent.BroadcastMessage("OnColorChange", color, SendMessageOptions.DontRequireReceiver);
	}
}
