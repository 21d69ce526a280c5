/*
 * Holds two public float values, startTime and time, on a component.
 */
using UnityEngine;
using UnityEngine.UI;


public class MaskMeshUIDoneSingle : MonoBehaviour
{
    public float startTime;
    public float time;
}
