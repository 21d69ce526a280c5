/*
 * Exposes two sprite renderers, body and holo, for other scripts.
 */
using UnityEngine;

public class Body : MonoBehaviour
{
    public SpriteRenderer body;
    public SpriteRenderer holo;
}
