/*
 * Passes every 2D trigger entry on to the parent swipeTask, along with itself.
 */
using UnityEngine;

public class swipePoint : MonoBehaviour
{
    swipeTask _swipeTask;

    private void Awake()
    {
        _swipeTask = GetComponentInParent<swipeTask>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        _swipeTask.SwipePointTrigger(this);
    }
}
