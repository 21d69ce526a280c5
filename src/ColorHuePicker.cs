/*
 * Links a hue slider through Unity messages: SetColor moves this object's drag point to the hue,
 * and OnDrag broadcasts the dragged x to the parent's hierarchy as the hue.
 */
using UnityEngine;

public class ColorHuePicker : MonoBehaviour
{
	
	
	void SetColor ( HSBColor color  ) {
	     SendMessage ("SetDragPoint",new Vector3(color.h, 0, 0) );
	   }	
	

    void OnDrag (Vector3 point) {
        transform.parent.BroadcastMessage ("SetHue", point.x);
	}
}
