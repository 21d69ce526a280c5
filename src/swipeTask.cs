/*
 * Completes a swipe when the points are triggered in array order. A wrong point restarts the
 * count, at 1 if it is the first point and otherwise at 0. Reaching the end finishes once and
 * calls GameCompleted.
 */
using UnityEngine;

public class swipeTask : MonoBehaviour
{
    public swipePoint[] points;
    public bool gameFinished;
    int next;

    public void SwipePointTrigger(swipePoint point)
    {
        if (gameFinished)
            return;
        if (point == points[next])
            next++;
        else
            next = point == points[0] ? 1 : 0;
        if (next == points.Length)
        {
            gameFinished = true;
            GetComponent<CheckMiniGame>().GameCompleted();
        }
    }
}
