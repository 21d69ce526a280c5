/*
 * Holds a reference to the panel that belongs to a task location.
 */
using UnityEngine;

public class TaskPlace : MonoBehaviour
{
    public GameObject panel;
}
