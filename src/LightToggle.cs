/*
 * One switch of the lights minigame. A pointer-down flips `switchClick`, plays the on or off clip,
 * tweens the knob with DOTween over 0.25 s and swaps the on and off radar objects. It then emits
 * "lightToggle" with this switch's id and new state. Start and Update both re-apply the knob
 * position and radars from `switchClick` every frame, so that flag alone decides what is shown.
 * `LightOffTask` reads it to decide completion.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class LightToggle : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Sent as the `_id` of each toggle message so others can tell which switch changed.
    /// </summary>
    public string idCode;

    [SerializeField]
    private RectTransform togglePosition;

    [SerializeField]
    private RectTransform onPosition;

    [SerializeField]
    private RectTransform offPosition;

    [SerializeField]
    private GameObject onRadar;

    [SerializeField]
    private GameObject offRadar;

    [SerializeField]
    private AudioSource lightSound;

    [SerializeField]
    private AudioClip sound;

    [SerializeField]
    private AudioClip backSound;

    public bool switchClick;

    private float offY;

    private float onY;

    void Start()
    {
        if (switchClick)
        {
            // Only the knob's y changes; its x stays where the layout put it.
            togglePosition.anchoredPosition = new Vector2(togglePosition.anchoredPosition.x, onPosition.anchoredPosition.y);
            offRadar.SetActive(false);
            onRadar.SetActive(true);
        }
        else
        {
            togglePosition.anchoredPosition = new Vector2(togglePosition.anchoredPosition.x, offPosition.anchoredPosition.y);
            offRadar.SetActive(true);
            onRadar.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs each frame, so any write to `switchClick` shows up on the next frame.
        if (switchClick)
        {
            togglePosition.anchoredPosition = new Vector2(togglePosition.anchoredPosition.x, onPosition.anchoredPosition.y);
            offRadar.SetActive(false);
            onRadar.SetActive(true);
        }
        else
        {
            togglePosition.anchoredPosition = new Vector2(togglePosition.anchoredPosition.x, offPosition.anchoredPosition.y);
            offRadar.SetActive(true);
            onRadar.SetActive(false);
        }
    }

    /// <summary>
    /// Serialized by JsonUtility, so the field names `_id` and `_toggle` become the JSON keys.
    /// </summary>
    public class switchInfo
    {
        public string _id;
        public bool _toggle;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // `GetComponentInParent` also searches this object, and once the parent task has `LightOn`
        // set, clicks do nothing and nothing is emitted.
        if (!GetComponentInParent<LightOffTask>().LightOn)
        {
            switchClick = !switchClick;

            if (switchClick)
            {
                lightSound.PlayOneShot(sound);
                togglePosition.DOAnchorPosY(onPosition.anchoredPosition.y, 0.25f);
                offRadar.SetActive(false);
                onRadar.SetActive(true);
            }
            else
            {
                lightSound.PlayOneShot(backSound);
                togglePosition.DOAnchorPosY(offPosition.anchoredPosition.y, 0.25f);
                offRadar.SetActive(true);
                onRadar.SetActive(false);
            }
            // The message carries the state after the flip, so a second click sends false for a
            // switch that was just turned on.
            switchInfo info = new switchInfo();

            info._id = idCode;
            info._toggle = switchClick;
            string json = JsonUtility.ToJson(info);
            SocketIOComponent.instance.socket.Emit("lightToggle", json);
        }
    }

}
