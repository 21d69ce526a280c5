/*
 * Colours the killer and victim images once, on start, from the colours stored on the shared UI
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeadAnim : MonoBehaviour
{
    [SerializeField]
    private Image killerImage, victimImage;

    // Start is called before the first frame update
    private void Start()
    {
        killerImage.color = Manager.Instance.uiInstance.killerColor;
        victimImage.color = Manager.Instance.uiInstance.victimColor;
    }
}
