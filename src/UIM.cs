/*
 * Keeps references to gameplay UI (panels, icons, counters, cooldowns and buttons) and provides
 * handlers for the sound toggles, the task description list and the join and leave log. MuteMusic
 * and MuteAudio each flip a PlayerPrefs flag where 1 means muted. Because GetInt returns 0 for a
 * missing key, the first toggle on a fresh install mutes. TaskDescription fills descriptionPlace
 * with copies of a Text template. The two log methods spawn short-lived rows under logSection.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Application = UnityEngine.Application;
using RTLTMPro;
using Fa = System.Collections.Fa;

public class UIM : MonoBehaviour
{
    public GameObject startGameButton;

    public GameObject descriptionPlace;
    public GameObject killedBy;
    public GameObject killedByName;
    public Sprite useIcon;
    public Sprite killIcon;
    public Sprite insideVent;
    public Sprite MeetingIcon;
    public Text descriptionText;
    public GameObject meetingPanel;
    public GameObject gameplayPanel;
    public GameObject adminPanel;

    public Sprite sabotage; 
    public Sprite defaulticon;
    public Sprite reportIcon;
    public Sprite venting;
    public Sprite ventOut;
    public Text waitType;
    
    public Text Counter; 
    public Text taskCounter ;

    public GameObject startPanel;
    public Animator minimapImage;
    public SpriteRenderer minimapIcon;
    public GameObject joystick;
    public GameObject startingCounter;

    public GameObject nofoziBanner;
    public GameObject researcherBanner;
    public GameObject taskSlider;
    public Text taskPercentage;
    public GameObject taskList;
    
    public Color victimColor;
    public Color killerColor;
    
    public GameObject victoryPanel;
    public GameObject imposterMinimapbtns;
    public GameObject actionButton;
    public GameObject minimapBtn;
    public GameObject[] LightsLobby;

    public GameObject shadows;

    public GameObject ventSection;

    public GameObject loadingScreen;

    public GameObject minimapObj;

    public GameObject soundIcon;
    public GameObject audioIcon;

    public GameObject chatPanel;

    public GameObject lightWarning;

    public GameObject taskCompletedindicator;

    public GameObject roomNameText;
    public GameObject blackScreen;

    public GameObject chatButton;

    public AudioSource uiSound;

    public Text roomCode;
    public Text nofoziCapacity;
    public Text playerCapacity;

    public GameObject pregameLobby;
    public Text playerCounter;

    public GameObject exitButton;
    

    public GameObject reportIndicator;

    public Cooldown meetCooldown;
    public Cooldown sabotageCooldown;
    public Cooldown doorsCooldown;

    public Button electricityButton;
    public Button o2Button;

    public GameObject logSection;
    public GameObject logObject;
    
    public GameObject researcherIsDeadBaner;
    public GameObject verifyReport;
    /// <summary>
    /// The "music" flag picks the branch: 1 means currently muted, so this call unmutes, plays the
    /// background music and tints the icon white. Otherwise it stores 1, pauses the music and tints
    /// the icon gray.
    /// </summary>
    public void MuteMusic()
    {
        if (PlayerPrefs.GetInt("music") == 1)
        {
            PlayerPrefs.SetInt("music", 0);
            Manager.Instance.backgroundMusic.Play();
            soundIcon.GetComponent<Image>().color = Color.white;
        }
        else
        {
            PlayerPrefs.SetInt("music", 1);
            Manager.Instance.backgroundMusic.Pause();
            soundIcon.GetComponent<Image>().color = Color.gray;
        }
    }
    /// <summary>
    /// Same convention with the "audio" key. Rather than lowering volume, it enables or disables
    /// five AudioSources together: Manager's own, the main player's, killingsource, soundSource and
    /// uiSound. Background music is not among them, as MuteMusic handles that.
    /// </summary>
    public void MuteAudio()
    {
        if (PlayerPrefs.GetInt("audio") == 1)
        {
            PlayerPrefs.SetInt("audio", 0);
            audioIcon.GetComponent<Image>().color = Color.white;
            Manager.Instance.GetComponent<AudioSource>().enabled = true;
            Manager.Instance.mainPlayer.GetComponent<AudioSource>().enabled = true;
            Manager.Instance.mainPlayerInfo.killingsource.enabled = true;
            Manager.Instance.mainPlayerInfo.soundSource.enabled = true;
            uiSound.enabled = true;

        }
        else
        {
            PlayerPrefs.SetInt("audio", 1);
            audioIcon.GetComponent<Image>().color = Color.gray;
            Manager.Instance.GetComponent<AudioSource>().enabled = false;
            Manager.Instance.mainPlayer.GetComponent<AudioSource>().enabled = false;
            Manager.Instance.mainPlayerInfo.killingsource.enabled = false;
            Manager.Instance.mainPlayerInfo.soundSource.enabled = false;
            uiSound.enabled = false;

        }
    }
    
    /// <summary>
    /// Children already under descriptionPlace are not removed, so each call appends another full
    /// set of lines.
    /// </summary>
    public void TaskDescription()
    {
        if (Manager.Instance.mainPlayerInfo.myData.isImposter)
        {
            // For an imposter, five copies of the template are made and their text is left as it
            // is in descriptionText.
            for (int i = 0; i < 5; i++)
            {
                Text textObject = Instantiate(descriptionText, descriptionPlace.transform);
            }
        }
        else
        {
            foreach (var task in Manager.Instance.mainPlayerInfo.playerTasks)
            {
                 Text textObject  = Instantiate(descriptionText, descriptionPlace.transform);
                 // Each line is stored on its location's Task component, so that component can
                 // reach its own description object; the text passes through Fa.faConvertLine
                 // before display.
                 task.taskPlace.GetComponent<Task>().taskdescription = textObject.gameObject;
                 textObject.text = Fa.faConvertLine(task.taskDescription);
            }
        }
    }

    /// <summary>
    /// Instantiates logObject under logSection. The row must have child 0 (the action label) and
    /// child 1 (the name label), each with an RTLTextMeshPro. The name is tinted with the player's
    /// color, and the row is destroyed after 2 seconds.
    /// </summary>
    public void ReportLogJoin(string playerName, Color color)
    {
        GameObject logtext = Instantiate(logObject, logSection.transform);
        RTLTextMeshPro actionText = logtext.transform.GetChild(0).GetComponent<RTLTextMeshPro>();
        RTLTextMeshPro nameText = logtext.transform.GetChild(1).GetComponent<RTLTextMeshPro>();
        actionText.text = "متصل شد";
        nameText.text = playerName;
        nameText.color = color;
        Destroy(logtext, 2f);

    }
    /// <summary>
    /// Works like ReportLogJoin, differing only in the fixed action phrase written to child 0.
    /// </summary>
    public void ReportLogLeave(string playerName, Color color)
    {
        GameObject logtext = Instantiate(logObject, logSection.transform);
        RTLTextMeshPro actionText = logtext.transform.GetChild(0).GetComponent<RTLTextMeshPro>();
        RTLTextMeshPro nameText = logtext.transform.GetChild(1).GetComponent<RTLTextMeshPro>();
        actionText.text = "خارج شد";
        nameText.text = playerName;
        nameText.color = color;
        Destroy(logtext, 2f);

    }
    
}
