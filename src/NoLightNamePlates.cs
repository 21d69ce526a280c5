/*
 * A component with no members or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class NoLightNamePlates : MonoBehaviour
{
    
}
