/*
 * On a click it swaps in the clicked sprite, disables itself and raises OnTargetClickedEvent, but
 * only when something has subscribed; without a listener a click changes nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Raises an event when the user clicks on this object.
/// </summary>
public class ClickTarget : MonoBehaviour, IPointerClickHandler
{

    public delegate void OnTargetClickedEventHandler(ClickTarget target);


    public Sprite clickedImage;


    public void OnPointerClick(PointerEventData eventData)
    {
        if(OnTargetClickedEvent!=null)
        {
            GetComponent<Image>().sprite = clickedImage;
            enabled = false;
            OnTargetClickedEvent(this);
        }
    }
    public event OnTargetClickedEventHandler OnTargetClickedEvent;

}
