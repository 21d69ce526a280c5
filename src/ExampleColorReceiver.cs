/*
 * Keeps the last colour sent through OnColorChange and draws it as a hex label right of the screen
 * centre; each channel is scaled to 0–255, so 0.5 becomes 127, shown as 7F.
 */
using UnityEngine;

public class ExampleColorReceiver : MonoBehaviour
{
    private Color color;

    void OnColorChange(HSBColor color) {
        this.color = color.ToColor();
    }

    private void OnGUI()
    {
        Rect pickerRect = Camera.main.pixelRect;
        GUI.Label(new Rect(pickerRect.center.x + pickerRect.height / 6 + 50, pickerRect.center.y, 100, 100), "#"+ToHex(color.r)+ToHex(color.g)+ToHex(color.b));
    }

    private string ToHex(float n) {
        return ((int)(n * 255)).ToString("X").PadLeft(2, '0');
    }
}
