/*
 * Rotates an arrow sprite to face the nearest of the player's task locations. Start picks the
 * target once through FindTarget. FindTarget is public, so the target changes only when it is
 * called again. Each frame, Update hides the sprite while a black screen, the minimap or the
 * meeting panel is up. It switches the whole object off once the player has no tasks or the game
 * has ended. Otherwise it turns to the target, showing the sprite only when the target is more
 * than 5 units away.
 */
using UnityEngine;

public class Pointer : MonoBehaviour
{

    public PlayerMovement player;
    /// <summary>
    /// Degrees added to the Atan2 heading before it becomes the z rotation; with offset -90, a
    /// heading of 90° gives a rotation of 0.
    /// </summary>
    public float offset;
    public GameObject target;
    /// <summary>
    /// When true the sprite stays hidden even if the target is far, though the rotation still
    /// follows the target.
    /// </summary>
    public bool inTask;
    float angle;

    Vector3 targetPos;


    // Start is called before the first frame update
    void Start()
    {
        FindTarget();
    }

    // Update is called once per frame
    void Update()
    {

        // While any of these three UI objects is active, only the sprite is hidden and the
        // rotation update is skipped for that frame.
        if (Manager.Instance.uiInstance.blackScreen.activeSelf || Manager.Instance.uiInstance.minimapObj.activeSelf || Manager.Instance.uiInstance.meetingPanel.activeSelf)
        {
            GetComponentInChildren<SpriteRenderer>().enabled = false;

            return;
        }
        // After SetActive(false), Update no longer runs, so the pointer stays off until something
        // reactivates it.
        if (player.playerTasks.Count < 1 || Manager.Instance.gameEnded)
        {
            gameObject.SetActive(false);

            GetComponentInChildren<SpriteRenderer>().enabled = false;
            return;
        }
        // Example: a target 3 to the right and 4 up is exactly 5 away, which is not greater than
        // 5, so the sprite is hidden; Vector2 distance ignores z.
        if (Vector2.Distance(this.transform.position, target.transform.position) > 5)
        {

            targetPos.x = target.transform.position.x - transform.transform.position.x;
            targetPos.y = target.transform.position.y - this.transform.position.y;
            // Atan2 measures counterclockwise from the +x axis, so dx = 0 and dy = 2 give 90
            // degrees.
            angle = Mathf.Atan2(targetPos.y, targetPos.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle + offset));
            if (!inTask)
                GetComponentInChildren<SpriteRenderer>().enabled = true;
        }
        else
        {
            // The rotation keeps tracking while the sprite is hidden, so the arrow already faces
            // the target when it is shown again.
            GetComponentInChildren<SpriteRenderer>().enabled = false;
            targetPos.x = target.transform.position.x - transform.transform.position.x;
            targetPos.y = target.transform.position.y - this.transform.position.y;
            angle = Mathf.Atan2(targetPos.y, targetPos.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle + offset));
        }




    }

    public void FindTarget()
    {
        // With exactly one task left, the distance loop is skipped and that task's location is
        // taken directly.
        if (player.playerTasks.Count == 1)
        {
            Debug.LogError("Only 1 Task Left");
            target = player.playerTasks[0].taskPlace;
            return;

        }
        for (int i = 0; i < player.playerTasks.Count; i++)
        {
            // The i == 0 case seeds target with the first task, so the comparison always has a
            // target to measure. A later task replaces it only when strictly closer to the
            // pointer's own position, so ties keep the earlier one. With zero tasks the loop body
            // never runs and target keeps its old value.
            if (i == 0 || Vector2.Distance(player.playerTasks[i].taskPlace.transform.position, transform.position) < Vector2.Distance(target.transform.position, transform.position))
            {
                Debug.LogError("Got the Closest Task");
                target = player.playerTasks[i].taskPlace;

            }
        }
    }
    
    

}
