/*
 * Fills a role-reveal panel for the local player and sets which round controls they get.
 * indicatePlayerRole shows the player's own card, then either every other player (for a
 * researcher) or only the other imposters (for an imposter), and turns on the matching buttons,
 * banner and sound. SetNamePlates reverses the visionAll and joystick states that
 * indicatePlayerRole sets, shows every name plate and sets each player's sprite flip by side.
 * activeSelf looks up the joystick again, sets inAction and hides the panel. All three read shared
 * state through Manager.Instance and the playersNotMe list.
 */
using System.Collections.Generic;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NofoziIndicator : MonoBehaviour
{
    /// <summary>
    /// Slot 0 is always the local player; slots from 1 upward show other players in the order they
    /// are filled.
    /// </summary>
    [SerializeField] private RectTransform[] characterPics;

    [SerializeField] private AudioClip roleReveal;
    [SerializeField] private GameObject nofoziGround;
    [SerializeField] private GameObject researcherGround;
    private List<PlayerMovement> playersNotMe;
    /// <summary>
    /// Starts at 1 because slot 0 is taken. It is only advanced in the imposter branch, which sets
    /// it back to 1 first, so a second call fills the same slots again.
    /// </summary>
    private int nextPicIndex = 1;
    /// <summary>
    /// Fills playersNotMe by matching myData.id against the local player, so only the local player
    /// is left out even if names repeat.
    /// </summary>
    private void Awake()
    {
        playersNotMe = new List<PlayerMovement>();
        foreach (PlayerMovement player in Manager.Instance.players)
        {
            if (player.GetComponent<PlayerMovement>().myData.id != Manager.Instance.mainPlayerInfo.myData.id)
            {
                playersNotMe.Add(player);
            }
        }
    }

    public void SetNamePlates()
    {
        Manager.Instance.visionAll.SetActive(false);
        Manager.Instance.uiInstance.joystick.SetActive(true);
        for (int i = 0; i < Manager.Instance.players.Count; i++)
        {
            Manager.Instance.players[i].GetComponent<PlayerMovement>().namePlate.SetActive(true);
        }
        Manager.Instance.uiInstance.TaskDescription();
        foreach (PlayerMovement player in Manager.Instance.players)
        {
            // A player at exactly x = 0 counts as the left side, so all six sprites get flipX
            // false. A player at x = 2.5 gets flipX true, so players on either side of x = 0 face
            // opposite ways.
            if (player.GetComponent<Transform>().position.x <= 0)
            {
                Debug.Log("Hello2");
                player.mainSprite.flipX = false;
                player.glassesSprite.flipX = false;
                player.defaultGlass.GetComponent<SpriteRenderer>().flipX = false;
                player.hatsSprite.flipX = false;
                player.bodySprite.flipX = false;
                player.pantSprite.flipX = false;
            }
            else
            {
                Debug.Log("Hello3");
                player.defaultGlass.GetComponent<SpriteRenderer>().flipX = true;
                player.mainSprite.flipX = true;
                player.glassesSprite.flipX = true;
                player.bodySprite.flipX = true;
                player.pantSprite.flipX = true;
                player.hatsSprite.flipX = true;
            }

        }
    }
    /// <summary>
    /// Builds the list again from Manager.Instance.players, so players added after Awake are
    /// included when the role is shown.
    /// </summary>
    private void GetPlayerList()
    {
        playersNotMe = new List<PlayerMovement>();
        foreach (PlayerMovement player in Manager.Instance.players)
        {
            if (player.GetComponent<PlayerMovement>().myData.id != Manager.Instance.mainPlayerInfo.myData.id)
            {
                playersNotMe.Add(player);
            }
        }
    }
    public void indicatePlayerRole()
    {
        Manager.Instance.mainPlayerInfo.ResetJoyStick();
        Manager.Instance.visionAll.SetActive(true);

        characterPics[0].GetComponent<Image>().color = Manager.Instance.mainPlayerInfo.myData.color;
        characterPics[0].transform.GetChild(0).GetComponent<RTLTextMeshPro>().text = Manager.Instance.mainPlayerInfo.myData.playerName;
        characterPics[0].gameObject.SetActive(true);
        GetPlayerList();
        // With only the local player present, no other cards are filled and only slot 0 shows.
        if (Manager.Instance.players.Count > 1)
        {
            if (!Manager.Instance.mainPlayerInfo.myData.isImposter)
            {
                // A researcher sees every other player. With three others, slots 1 to 3 are filled
                // in list order.
                for (int i = 0; i < playersNotMe.Count; i++)
                {
                    characterPics[i + 1].GetComponent<Image>().color = playersNotMe[i].GetComponent<SpriteRenderer>().color;
                    characterPics[i + 1].transform.GetChild(0).GetComponent<RTLTextMeshPro>().text = playersNotMe[i].GetComponent<PlayerMovement>().myData.playerName;
                    characterPics[i + 1].gameObject.SetActive(true);
                }
            }
            else
            {

                // An imposter sees only fellow imposters, packed into the slots from 1. With
                // three others of whom one is an imposter, only slot 1 is filled.
                nextPicIndex = 1;
                for (int i = 0; i < playersNotMe.Count; i++)
                {
                    if (playersNotMe[i].GetComponent<PlayerMovement>().myData.isImposter)
                    {
                        characterPics[nextPicIndex].GetComponent<Image>().color = playersNotMe[i].GetComponent<SpriteRenderer>().color;
                        characterPics[nextPicIndex].transform.GetChild(0).GetComponent<RTLTextMeshPro>().text = playersNotMe[i].GetComponent<PlayerMovement>().myData.playerName;
                        characterPics[nextPicIndex].gameObject.SetActive(true);
                        nextPicIndex++;
                    }
                }
            }
        }

        Manager.Instance.uiInstance.taskSlider.SetActive(true);
        Manager.Instance.uiInstance.taskList.SetActive(true);
        // Tasks come from TaskManager with myData.task and two zero arguments, and only
        // researchers get them along with the arrow.
        if (!Manager.Instance.mainPlayerInfo.myData.isImposter)
        {
            Manager.Instance.mainPlayerAction.useButton.gameObject.SetActive(true);
            Manager.Instance.mainPlayerAction.reportButton.gameObject.SetActive(true);
            Manager.Instance.mainPlayerInfo.playerTasks = TaskManager.instance.GetTask(Manager.Instance.mainPlayerInfo.myData.task, 0, 0);
            Manager.Instance.mainPlayerInfo.arrowTotask.SetActive(true);
        }

        // The task list and minimap are turned on for everyone here. The imposter block below
        // turns them off again, so this order decides what an imposter ends up seeing.
        Manager.Instance.uiInstance.taskList.SetActive(true);
        Manager.Instance.uiInstance.actionButton.SetActive(true);
        Manager.Instance.uiInstance.minimapBtn.SetActive(true);
        // The joystick stays hidden while the reveal is on screen. SetNamePlates turns it back on.
        Manager.Instance.uiInstance.joystick.SetActive(false);
        if (!Manager.Instance.mainPlayerInfo.myData.isImposter)
        {
            researcherGround.SetActive(true);
            Manager.Instance.uiInstance.researcherBanner.SetActive(true);
        }
        else
        {
            nofoziGround.SetActive(true);
            Manager.Instance.uiInstance.nofoziBanner.SetActive(true);
        }
        Manager.Instance.gameObject.GetComponent<AudioSource>().PlayOneShot(roleReveal);

        // Reuses the use button as a sabotage button: it gets a white tint and the sabotage
        // sprite, is marked available, and its activity is set to Sabotage. The vent and kill
        // buttons are also shown.
        if (Manager.Instance.mainPlayerInfo.myData.isImposter)
        {
            Manager.Instance.mainPlayerAction.useButton.gameObject.SetActive(true);
            Manager.Instance.mainPlayerAction.useButton.GetComponent<Image>().color = Color.white;
            Manager.Instance.mainPlayerAction.useButton.GetComponent<Image>().sprite = Manager.Instance.uiInstance.sabotage;
            Manager.Instance.mainPlayerAction.useButton.availableToUse = true;
            Manager.Instance.mainPlayerAction.useButton.activity = PlayerMovement.Actions.Sabotage;
            Manager.Instance.mainPlayerAction.reportButton.gameObject.SetActive(true);
            Manager.Instance.mainPlayerAction.ventButton.gameObject.SetActive(true);
            Manager.Instance.mainPlayerAction.killButton.gameObject.SetActive(true);
            Manager.Instance.uiInstance.taskList.SetActive(false);
            Manager.Instance.uiInstance.minimapBtn.SetActive(false);
        }
        if (Manager.Instance.mainPlayer.myData.isImposter)
        {
            // Colors fellow imposters' name plates red so only an imposter can pick out teammates
            // in play.
            foreach (PlayerMovement player in playersNotMe)
            {
                if (player.myData.isImposter == true)
                {
                    player.namePlate.GetComponent<TextMeshPro>().color = Color.red;
                }
            }
        }
    }
    public void activeSelf()
    {
        PlayerMovement localPlayer = Manager.Instance.mainPlayerInfo;
        if (localPlayer.myData.isImposter)
        {
            Manager.Instance.uiInstance.imposterMinimapbtns.SetActive(true);
        }
        // Gives the local player whatever Joystick is found in the scene at this point. After
        // that, inAction is set and the panel hides itself.
        localPlayer.joystick = FindObjectOfType<Joystick>();
        Manager.Instance.inAction = true;
        gameObject.SetActive(false);
    }
}
