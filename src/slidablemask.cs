/*
 * Slides this rect sideways with a slider, from one rect width left of its start at 0 to its start
 * at 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class slidablemask : MonoBehaviour
{
    [SerializeField] private Slider slider;
    private RectTransform rectTransform;
    private Vector3 farLeft;
    private Vector3 farRight;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        // Add a listener that triggers when the slider value changes
        slider.onValueChanged.AddListener(HandleSliderChanged);
        // Both ends are fixed once in Awake; 0.5 puts the rect half a width left of its start.
        farLeft = rectTransform.position - new Vector3(rectTransform.rect.width, 0);
        farRight = rectTransform.position;
    }

    private void Start()
    {
        // Applies the slider's starting value, which onValueChanged does not report.
        HandleSliderChanged(slider.value);
    }
    private void HandleSliderChanged(float value)
    {
        rectTransform.position = Vector2.Lerp(farLeft, farRight, value);
    }
}
