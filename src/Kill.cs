/*
 * A trigger collider under a player that, for the local living owner, turns the kill button on
 * while a living non-imposter player overlaps it. It also stores that player as the owner's
 * `target` for `JoyButton` to kill. Leaving the overlap dims the button and clears the target. The
 * button is reached through the `PlayerAction` cached in OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class Kill : MonoBehaviour
{
    [HideInInspector]
    public PlayerAction myAction;

    private void OnEnable()
    {
        // The `PlayerAction` is cached only when the parent player is an imposter; otherwise
        // `myAction` keeps its previous value.
        if (GetComponentInParent<PlayerMovement>().myData.isImposter)
            myAction = GetComponentInParent<PlayerAction>();
    }

    /// <summary>
    /// Runs every physics step while the overlap lasts, so the button turns back on once a cooldown
    /// ends without a new entry.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            if (!GetComponentInParent<PlayerMovement>().myData.isPlayer)
                return;

            if (GetComponentInParent<PlayerMovement>().myData.isDead)
                return;

			//If GetComponentInParent<PlayerMovement>().inVent then close the kill
			if(GetComponentInParent<PlayerMovement>().inVent)
			{
				myAction.killImage.color = new Color(1f, 1f, 1f, 0.2f);
				myAction.killButton.availableToUse = false;
				GetComponentInParent<PlayerMovement>().target = null;
				return;
			}
            // During cooldown the button is left as `JoyButton` set it: dimmed and unavailable.
            if (myAction.killButton.GetComponent<Cooldown>().startTimer)
                return;
            // When several valid players overlap, each step's last processed one becomes the
            // target.
            if (!other.GetComponent<PlayerMovement>().myData.isDead && !other.GetComponent<PlayerMovement>().myData.isImposter)
            {
                myAction.killImage.color = Color.white;
                myAction.killButton.availableToUse = true;
                GetComponentInParent<PlayerMovement>().target = other.gameObject;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            if (!GetComponentInParent<PlayerMovement>().myData.isPlayer)
                return;

            if (GetComponentInParent<PlayerMovement>().myData.isDead)
                return;

            // While the `PlayerAction` vent flag is set, leaving the overlap keeps the current
            // button state and target.
            if (GetComponentInParent<PlayerAction>().vent)
                return;

            if (!other.GetComponent<PlayerMovement>().myData.isDead && !other.GetComponent<PlayerMovement>().myData.isImposter)
            {
                myAction.killImage.color = new Color(1f, 1f, 1f, 0.2f);
                myAction.killButton.availableToUse = false;
                GetComponentInParent<PlayerMovement>().target = null;
            }
        }
    }
}
