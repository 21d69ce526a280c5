/*
 * Start returns early when this object's data is not flagged isPlayer, leaving myState, useImage
 * and killImage as assigned on the component. Otherwise it caches the PlayerMovement and the Image
 * on the use and kill buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using TMPro;

public class PlayerAction : MonoBehaviour
{
    [SerializeField]
    PlayerMovement myState;
    public JoyButton useButton;
    public Image useImage;

    public JoyButton killButton;
    public Image killImage;

    public JoyButton reportButton;
    public JoyButton ventButton;
    public bool vent;

    private void Start()
    {
        if (!GetComponent<PlayerMovement>().myData.isPlayer)
        {
            return;
        }
        myState = GetComponent<PlayerMovement>();
        useImage = useButton.GetComponent<Image>();
        killImage = killButton.GetComponent<Image>();
    }
}
