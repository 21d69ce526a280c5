/*
 * Holds a reference to a door's Marker object, which CageDoors reads.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public GameObject Marker;
}
