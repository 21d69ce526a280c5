/*
 * Each press adds a quarter turn, keeping a in 0 to 3; cheek is true when a is a multiple of 4.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Rotat : MonoBehaviour, IPointerDownHandler
{
    public int a;

    public bool cheek { get { return a % 4 == 0; } }

    public void OnPointerDown(PointerEventData eventData)
    {
        a = (a + 1) % 4;
        GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, a * 90);
    }
}
