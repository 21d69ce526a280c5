/*
 * Moves between startPoint and endPoint at speed units per second, reversing once within 0.01 of
 * its goal. onTarget is set while it overlaps a collider carrying a Target component.
 */
using UnityEngine;

public class Marker : MonoBehaviour
{
    public bool onTarget;
    public float speed;
    public Transform startPoint;
    public Transform endPoint;
    bool back;

    void Update()
    {
        Transform goal = back ? startPoint : endPoint;
        transform.position = Vector2.MoveTowards(transform.position, goal.position, speed * Time.deltaTime);
        if (Vector2.Distance(transform.position, goal.position) < 0.01f)
            back = !back;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<Target>() != null)
            onTarget = true;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<Target>() != null)
            onTarget = false;
    }
}
