/*
 * Destroys any object whose 2D collider collides with this one.
 */
using UnityEngine;

public class DestroyTrashes : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D other)
    {
        Destroy(other.gameObject);
    }
}
