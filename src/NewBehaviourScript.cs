/*
 * Holds a single color set on the component.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    public Color myColor;
}
