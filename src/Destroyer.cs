/*
 * Trigger zone that destroys any object leaving it, and, when this object is tagged rubbish, any
 * object entering it too.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (gameObject.CompareTag("rubbish"))
        {
            Debug.Log("Not");
            Destroy(other.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        Destroy(other.gameObject);
    }

    public void activeSelf()
    {
        gameObject.SetActive(false);
    }
}
