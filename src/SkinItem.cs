/*
 * Serializable skin entry holding a name, a tag and a position.
 */
using UnityEngine;

[System.Serializable]
public class SkinItem
{
    public string name;
    public string tag;
    public Vector3 position;
}
