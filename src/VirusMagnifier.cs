/*
 * Doubles the x and y scale of any object tagged "miniCoin" when it enters this trigger and halves
 * them when it leaves, with z unchanged.
 */
using UnityEngine;

public class VirusMagnifier : MonoBehaviour
{


    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "miniCoin")
        {
            other.gameObject.transform.localScale = new Vector3(other.gameObject.transform.localScale.x * 2, other.gameObject.transform.localScale.y * 2, other.gameObject.transform.localScale.z);
        }
    }
    public void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "miniCoin")
        {
            // Halving undoes the doubling in OnTriggerEnter2D, so a coin at scale 0.5 grows to 1
            // inside and returns to 0.5 on exit.
            other.gameObject.transform.localScale = new Vector3(other.gameObject.transform.localScale.x / 2, other.gameObject.transform.localScale.y / 2, other.gameObject.transform.localScale.z );
        }
    }
}
