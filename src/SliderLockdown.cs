/*
 * Caches its RectTransform once on Awake, then copies the stored start position each LateUpdate.
 */
using UnityEngine;

public class SliderLockdown : MonoBehaviour
{
    private RectTransform rectTransform;
    private Vector3 startPosition;

    protected void Awake()
    {
        // Null when no RectTransform is attached.
        rectTransform = GetComponent<RectTransform>();
    }

    void LateUpdate()
    {
        var  stayPos = startPosition;
    }
}
