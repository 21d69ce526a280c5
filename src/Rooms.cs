/*
 * Holds per-room data (occupants, an inside flag, a name and a hallway flag); its trigger and
 * name-plate methods have empty bodies.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rooms : MonoBehaviour
{

    public List<GameObject> playersInRoom;
    public bool isPlayerInside;
    public string roomName;
    public bool isHallway;
    void OnTriggerEnter2D(Collider2D other)
    {
    }
    public void DisableNamePlates()
    {
    }

    
}
