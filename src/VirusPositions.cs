/*
 * Holds a spawn point's push direction, which VirusKilling divides by 16.
 */
using UnityEngine;

public class VirusPositions : MonoBehaviour
{
    public Vector2 forceDir;
   
}
