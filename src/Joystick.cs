/*
 * Turns pointer presses and drags on a UI element into a two-axis input read through Horizontal
 * and Vertical. A press is handled as a drag. The pointer's offset from the background's centre is
 * divided by half the background size, then capped to length 1 by HandleInput. The handle is moved
 * to match, and release zeroes both.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float Horizontal { get { return input.x; } }
    public float Vertical { get { return input.y; } }

    [HideInInspector] public Vector2 input = Vector2.zero;
    public RectTransform background;
    public RectTransform handle;

    protected virtual void Start()
    {
        handle.anchoredPosition = Vector2.zero;
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 radius = background.sizeDelta / 2;
        // For example, a 200 by 200 background gives radius (100, 100), so a pointer 50 right of
        // centre gives input (0.5, 0), and one 300 right is capped to (1, 0).
        input = (eventData.position - (Vector2)background.position) / radius;
        HandleInput(input.magnitude, input.normalized, radius, null);
        // The handle is placed from the already capped input, so it never leaves the background's
        // radius.
        handle.anchoredPosition = input * radius;
    }

    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude > 1)
            input = normalised;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
        handle.anchoredPosition = Vector2.zero;
    }

    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
    {
        return screenPosition - (Vector2)transform.position;
    }
}
