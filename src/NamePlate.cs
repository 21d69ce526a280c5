/*
 * Sets the name text's sorting order to 49 on Awake, placing it above renderers with lower orders.
 */
using UnityEngine;
using RTLTMPro;
using TMPro;
using Fa = System.Collections.Fa;

public class NamePlate : MonoBehaviour
{
    void Awake()
    {
        GetComponent<TextMeshPro>().sortingOrder = 49;
    }
}
