/*
 * Holds two right-to-left text fields named title and text.
 */
using UnityEngine;
using RTLTMPro;
using TMPro;
using Fa = System.Collections.Fa;

public class Notif : MonoBehaviour
{
    public RTLTextMeshPro title;
    public RTLTextMeshPro text;
}
