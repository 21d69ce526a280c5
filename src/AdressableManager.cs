/*
 * Holds a serialized list of addressable asset references named silverCrown; its Update does
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;

public class AdressableManager : MonoBehaviour
{
    [SerializeField] private List<AssetReference> silverCrown;

    // Update is called once per frame
    void Update()
    {
        

    }
}
