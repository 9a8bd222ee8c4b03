/*
 * Two small color-picker pieces driven by Unity messages: the hue picker passes a drag's x
 * position to its siblings as the hue, and the receiver keeps the last color it was sent.
 */
using UnityEngine;

public class ColorHuePicker : MonoBehaviour {
    
    private void SetColor(HSBColor color) {
        SendMessage("SetDragPoint", new Vector3(color.h, 0 /*dummy*/, 0 /*dummy*/));
    }
    
    private void OnDrag(Vector3 point) {
        transform.parent.BroadcastMessage("SetHue", point.x);
    }
    
}

public class ExampleColorReceiver : MonoBehaviour {
    
    private Color color;
    
    private void OnColorChange(HSBColor color) {
        this.color = color.ToColor();
    }
    
    private string ToHex(float n) {
        return ((int)(n * 255f)).ToString("X").PadLeft(2, '0');
    }
}
