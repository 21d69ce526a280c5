/*
 * Drives a card that is dragged sideways across a reader. The first press slides it to pointToGo
 * and turns on its collider; after that, drags move it along x only. Letting go, or dragging past
 * x = -10, sends it back toward pointToGo. Once the parent swipeTask sets gameFinished, the card
 * stops responding.
 */
using UnityEngine;

using UnityEngine.EventSystems;

public class swipeCard : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    private Canvas _canvas;
    public Transform[] positions;
    public Transform[] parents;
    public bool moveToPoint;
    public Transform pointToGo;
    public bool firstTime;

    private void Awake()
    {
        _canvas = GetComponentInParent<Canvas>();

    }

    private void Update()
    {
        // The card only moves after the first press; OnDisable clears firstTime, so reopening the
        // panel starts again from the first press.
        if (moveToPoint && firstTime)
        {
            transform.position = Vector2.MoveTowards(transform.position, pointToGo.transform.position, 10 * Time.deltaTime);
            if (Vector2.Distance(transform.position, pointToGo.transform.position) < .01045693f)
            {
                // The collider turns on only once the card arrives, so trigger contacts can only
                // begin after that.
                GetComponent<BoxCollider2D>().enabled = true;
                moveToPoint = false;
            }

        }
    }
    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (!firstTime)
        {
            
            moveToPoint = true;
            firstTime = true;


        }

    }
    public virtual void OnPointerUp(PointerEventData eventData)
    {
        if (GetComponentInParent<swipeTask>().gameFinished)
            return;
        if (!moveToPoint)
        {
            moveToPoint = true;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!moveToPoint && !GetComponentInParent<swipeTask>().gameFinished)
        {
            if (transform.position.x < -10)
            {
                moveToPoint = true;
            }
            Vector2 localPointPosition;
            // Converts the pointer's x, paired with the card's current y, into canvas space so the
            // card follows the pointer only sideways.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                _canvas.transform as RectTransform,
                new Vector2(eventData.position.x, transform.position.y), _canvas.worldCamera,
                out localPointPosition);
            transform.position =
                new Vector3(_canvas.transform.TransformPoint(localPointPosition).x, transform.position.y, transform.position.z);


        }
    }

    private void OnDisable()
    {
        firstTime = false;
    }
}
