/*
 * Keeps overlapping players drawn in the right order by rewriting sprite sorting orders while
 * their triggers touch. The component sits under a PlayerMovement object and compares that
 * parent's height with the other player's. The higher one goes behind, at order 9 with its worn
 * items at 10. The lower one goes in front, at 12 with items at 13. Worn items stay one order
 * above their body so they draw over it.
 */
using UnityEngine;

public class CheckSorting : MonoBehaviour
{
    private PlayerMovement parentObj;
    private SpriteRenderer parentSprite;
    // Start is called before the first frame update
    void Start()
    {
        parentObj = GetComponentInParent<PlayerMovement>();
        parentSprite = GetComponentInParent<SpriteRenderer>();
    }

    /// <summary>
    /// Runs every physics step while another collider overlaps. It does nothing after the game
    /// ends, for tags other than Player, for Buddy parents, or until both players' intros are over.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (Manager.Instance.gameEnded)
        {
            return;
        }
        if (other.CompareTag("Player"))
        {

            if (other.transform.parent.CompareTag("Buddy"))
            {
                return;
            }
            if (!other.transform.parent.GetComponent<PlayerMovement>().introOver)
                return;
            if (!parentObj.introOver)
                return;
            PlayerMovement operatorParent = other.transform.parent.GetComponent<PlayerMovement>();
            SpriteRenderer operatorsprite = other.transform.parent.GetComponent<SpriteRenderer>();
           
                // At equal heights, orders change only when both sprites share the same order.
                // This object is then lifted to 12, with its items at 13, so the tie ends.
                if (other.transform.position.y == gameObject.transform.parent.position.y)
            {
                if (Mathf.Abs(operatorsprite.sortingOrder - parentSprite.sortingOrder) >= 1)
                {
                    return;
                }
                if (operatorsprite.sortingOrder > parentSprite.sortingOrder)
                {
                    operatorsprite.sortingOrder = 9;
                    operatorParent.glassesSprite.sortingOrder = 10;
                    operatorParent.pantSprite.sortingOrder = 10;
                    operatorParent.hatsSprite.sortingOrder = 10;
                    operatorParent.bodySprite.sortingOrder = 10;
                    operatorParent.defaultGlass.GetComponent<SpriteRenderer>().sortingOrder = 10;
                }
                else
                {

                    parentSprite.sortingOrder = 12;
                    parentObj.glassesSprite.sortingOrder = 13;
                    parentObj.hatsSprite.sortingOrder = 13;
                    parentObj.pantSprite.sortingOrder = 13;
                    parentObj.bodySprite.sortingOrder = 13;
                    parentObj.defaultGlass.GetComponent<SpriteRenderer>().sortingOrder = 13;
                }

            }
            else if (other.transform.parent.position.y > gameObject.transform.parent.position.y)
            {
                if (parentSprite.sortingOrder > operatorsprite.sortingOrder)
                {

                    return;
                }
                else
                {
                    operatorsprite.sortingOrder = 9;
                    operatorParent.glassesSprite.sortingOrder = 10;
                    operatorParent.pantSprite.sortingOrder = 10;
                    operatorParent.hatsSprite.sortingOrder = 10;
                    operatorParent.bodySprite.sortingOrder = 10;
                    operatorParent.defaultGlass.GetComponent<SpriteRenderer>().sortingOrder = 10;

                }
            }
            else
            {
                // The other player is lower, so it is brought in front unless this sprite already
                // has the smaller order.
                if (parentSprite.sortingOrder < operatorsprite.sortingOrder)
                {

                    return;
                }
                else
                {
                    operatorsprite.sortingOrder = 12;
                    operatorParent.glassesSprite.sortingOrder = 13;
                    operatorParent.pantSprite.sortingOrder = 13;
                    operatorParent.hatsSprite.sortingOrder = 13;
                    operatorParent.bodySprite.sortingOrder = 13;
                    operatorParent.defaultGlass.GetComponent<SpriteRenderer>().sortingOrder = 13;

                }
            }
        }
    }
}
