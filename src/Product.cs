/*
 * A serializable pairing of a shop product id with its display icon, editable in the Unity
 * inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class Product
{
	public string id;

	public Sprite icon;
}
