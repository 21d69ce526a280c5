/*
 * Drives the main menu. At startup it reads the saved audio, music and badge flags from
 * PlayerPrefs, keeps the socket alive with a periodic "online" emit, and routes the menu buttons
 * to their panels. Most play buttons go through CheckName first, which saves the typed name
 * locally and sends it to the server before a panel opens or a game starts. Starting a game runs
 * starGame, which resets any saved skin choice that the wardrobe check rejects and then loads
 * scene 1 after one second. Rooms, the active panel, error panels and the ad response id all live
 * on SocketIOComponent.instance, which these handlers share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using RTLTMPro;
using UnityEngine.EventSystems;
using TapsellPlusSDK;

public class GetInfo : MonoBehaviour
{
    /// <summary>
    /// Base URL for HTTP calls; CheckName appends "/name" to it. Being static, it is read through
    /// the class name without an instance.
    /// </summary>
    public static string serverAddress = "http://203.0.113.10:3000";
    public static string socketAddress = "ws://203.0.113.11:3001";
    /// <summary>
    /// Set by CheckName to the last accepted menu name. Being static, it keeps its value after this
    /// component is gone, for example when scene 1 loads.
    /// </summary>
    public static string playerName;
    /// <summary>
    /// Addressables key of the prefab that loadMainMenuNotif places under mainMenuPanel.
    /// </summary>
    public string notificationKey;
    [SerializeField]
    private AudioSource mainMenuSound;
    [SerializeField]
    private GameObject loadingScreen;
    public TMP_InputField playerNameUi;
    public GameObject maxPlayerError;
    public GameObject error;
    public GameObject codeNotFoundError;
    public GameObject joinFriendError;
    public GameObject roomsPanel, joinPanel, mainMenuPanel, publicPanel;
    public InputField serverId;
    public GameObject musicButton, audioButton;
    public AudioSource mainMenuMusic;
    public Toggle privateGame;
    public RTLTextMeshPro termsPlayerName;
    public InputField joinPrivateGameField;
    public GameObject termsofService;
    /// <summary>
    /// Option labels for the player count. Each label's text must parse as an integer, since
    /// SetPlayerCount uses it as the count.
    /// </summary>
    public Text[] playerCount;
    /// <summary>
    /// Option labels for nofoziCount. They follow the same rule as playerCount and are used by
    /// SetNofoziCount.
    /// </summary>
    public Text[] nofoziCount;
    public Text onlinePlayerCount;
    [SerializeField]
    private Text referalCodeText;
    [SerializeField]
    public GameObject noRoomFound;
    [SerializeField]
    private Text copied;
    [SerializeField]
    private GameObject inviteFriendPanel;
    [SerializeField]
    private Animator settingPanel;
    [SerializeField]
    private GameObject notifForTutorial, notifForPresent;
    /// <summary>
    /// Highlight colour given to the chosen option label; the other labels are reset to white.
    /// </summary>
    public Color selectedConfig;
    [SerializeField]
    private GameObject shopDiamondPanel, closetPanel;
    /// <summary>
    /// Panels that OpenShop hides before it shows the shop.
    /// </summary>
    [SerializeField]
    private GameObject[] mainPanels;
    public RTLTextMeshPro banText, updateText;
    /// <summary>
    /// Seconds since the last "online" emit. Update holds it at 0 while the socket is down, so the
    /// first emit comes 10 seconds after the socket is alive.
    /// </summary>
    [SerializeField]
    private float timer = 0;
    [SerializeField]
    private GameObject referFriendPanel, contactUsPanel;
    private AsyncOperationHandle<GameObject> opHandle;
    /// <summary>
    /// Forwards to SocketIOComponent.instance, so the ad response id is stored on that shared
    /// object rather than on this component.
    /// </summary>
    private string _responseId { get => SocketIOComponent.instance._responseId; set => SocketIOComponent.instance._responseId = value; }
    private bool refreshing;
    private string lastText;

    #region Tapsell Ad Impliment
    /// <summary>
    /// Requests a rewarded video ad for the zone. On success it keeps the response id, sets the
    /// RequestAD preference to 0 and runs Show at once. On failure it only logs the error and shows
    /// nothing.
    /// </summary>
    public void RequestAd()
    {
        TapsellPlus.RequestRewardedVideoAd("YOUR_TAPSELL_ZONE_ID",
          (TapsellPlusAdModel tapsellPlusAdModel) =>
          {
              Debug.Log("on response " + tapsellPlusAdModel.responseId);
              _responseId = tapsellPlusAdModel.responseId;
              PlayerPrefs.SetInt("RequestAD", 0);
              Show();
          },
          (TapsellPlusRequestError error) =>
          {
              Debug.Log("Error " + error.message);
          }
         );
    }

    /// <summary>
    /// Shows the ad for the stored response id. The close and error callbacks run the same
    /// recovery: if a server or version error panel is up, the socket object is restarted once the
    /// ad is gone.
    /// </summary>
    public void Show()
    {
        TapsellPlus.ShowInterstitialAd(_responseId,
          (TapsellPlusAdModel tapsellPlusAdModel) =>
          {
              Debug.Log("onOpenAd " + tapsellPlusAdModel.zoneId);
          },
          (TapsellPlusAdModel tapsellPlusAdModel) =>
          {
              Debug.Log("onCloseAd " + tapsellPlusAdModel.zoneId);
              if (SocketIOComponent.instance.serverError.activeSelf || SocketIOComponent.instance.versionError.activeSelf)
              {
                  // Turning the socket object off and on in one frame makes Unity call OnDisable
                  // and then OnEnable on its scripts. The two error panels are hidden after that.
                  SocketIOComponent.instance.gameObject.SetActive(false);
                  SocketIOComponent.instance.gameObject.SetActive(true);
                  SocketIOComponent.instance.versionError.SetActive(false);
                  SocketIOComponent.instance.serverError.SetActive(false);
              }
          },
          (TapsellPlusErrorModel error) =>
          {
              Debug.Log("onError " + error.errorMessage);
              if (SocketIOComponent.instance.serverError.activeSelf || SocketIOComponent.instance.versionError.activeSelf)
              {
                  SocketIOComponent.instance.gameObject.SetActive(false);
                  SocketIOComponent.instance.gameObject.SetActive(true);
                  SocketIOComponent.instance.versionError.SetActive(false);
                  SocketIOComponent.instance.serverError.SetActive(false);
              }
          }
         );
    }
    #endregion
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so on a first run both badges show and sound
    /// and music are on. The notification load starts first and finishes on a later frame.
    /// </summary>
    private void Start()
    {
        StartCoroutine(loadMainMenuNotif());

        if (PlayerPrefs.GetInt("Tutorial") != 1)
        {
            notifForTutorial.SetActive(true);
        }

        if (PlayerPrefs.GetInt("Present") != 1)
        {
            notifForPresent.SetActive(true);
        }

        if (PlayerPrefs.GetInt("audio") == 0)
        {
            audioButton.GetComponent<Image>().color = Color.white; // change button icon
            mainMenuSound.GetComponent<AudioSource>().enabled = true; // AudioSource
        }
        // A stored value other than 0 or 1 matches neither branch, leaving the button colour and
        // AudioSource as set in the scene.
        if (PlayerPrefs.GetInt("audio") == 1)
        {
            audioButton.GetComponent<Image>().color = Color.gray; // change button icon
            mainMenuSound.GetComponent<AudioSource>().enabled = false; // AudioSource
        }

        if (PlayerPrefs.GetInt("music") == 0)
        {
            musicButton.GetComponent<Image>().color = Color.white;
            mainMenuMusic.Play();
        }
        else if (PlayerPrefs.GetInt("music") == 1)
        {
            musicButton.GetComponent<Image>().color = Color.gray;
            mainMenuMusic.Stop();
        }
    }

    /// <summary>
    /// Heartbeat: timer grows by the frame time, and an "online" message is emitted each time it
    /// reaches 10 seconds, after which it restarts. At 60 fps that is about every 600 frames.
    /// </summary>
    public void Update()
    {
        timer += Time.deltaTime;
        if (SocketIOComponent.instance.socket.IsAlive == false) timer = 0;
        else
        {
            if (timer >= 10)
            {
                timer = 0;
                string jsonCountData = JsonUtility.ToJson("Handshake");
                SocketIOComponent.instance.socket.Emit("online", new object[] { jsonCountData });
            }
        }
    }

    /// <summary>
    /// Gives the server one second after GetRooms cleared the list. If no room entry has arrived by
    /// then, the empty-list message is shown.
    /// </summary>
    public IEnumerator NoRoomsFound()
    {
        yield return new WaitForSeconds(1f);
        if (SocketIOComponent.instance.gameRooms.Count <= 0)
        {
            noRoomFound.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the device's mail handler through a mailto URI. The text is URL-escaped so that its
    /// spaces and colon survive inside the URI.
    /// </summary>
    public void sendMail()
    {
        string email = "support@game-studio.example";
        string subject = "Please Describe The Problem:";
        Application.OpenURL("mailto:" + email + "?subject=" + "&body=" + System.Uri.EscapeDataString(subject));
    }

    public void OpenWeb(string url)
    {
        Application.OpenURL(url);
    }

    public void StartGame()
    {
        // A rejected name shows the error panel and returns here, so starGame does not run.
        if (CheckName() == false)
            return;
        StartCoroutine(starGame());
    }

    /// <summary>
    /// Shows the loading screen, then checks each saved wardrobe choice (body, hat, glasses, pants)
    /// with CheckSkins. A choice that fails is reset to "None" both in PlayerPrefs and in the
    /// SkinsManager static, which keeps the two in step. After one second, scene build index 1 is
    /// loaded.
    /// </summary>
    IEnumerator starGame()
    {
        loadingScreen.SetActive(true);
        if (!SocketIOComponent.instance.CheckSkins(SocketIOComponent.instance.wardrope.bodyParent.transform, "bodyWaerNumber"))
        {
            PlayerPrefs.SetString("bodyWaerNumber", "None");
            SkinsManager.bodyWaerNumber = "None";
        }
        if (!SocketIOComponent.instance.CheckSkins(SocketIOComponent.instance.wardrope.hatParent.transform, "hatNumber"))
        {
            PlayerPrefs.SetString("hatNumber", "None");
            SkinsManager.hatNumber = "None";

        }
        if (!SocketIOComponent.instance.CheckSkins(SocketIOComponent.instance.wardrope.glassParent.transform, "glassesNumber"))
        {
            PlayerPrefs.SetString("glassesNumber", "None");
            SkinsManager.glassesNumber = "None";

        }
        if (!SocketIOComponent.instance.CheckSkins(SocketIOComponent.instance.wardrope.pantParent.transform, "pantsNumber"))
        {
            PlayerPrefs.SetString("pantsNumber", "None");
            SkinsManager.pantsNumber = "None";

        }
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Only the length is checked. Any non-empty text is saved to PlayerPrefs and to playerName,
    /// sent to the server, and true is returned without waiting for the reply. Empty text hides the
    /// main menu, shows the error panel and returns false.
    /// </summary>
    public bool CheckName()
    {
        if (playerNameUi.text.Length > 0)
        {
            PlayerPrefs.SetString("playerName", playerNameUi.text);
            playerName = playerNameUi.text;
            SocketIOComponent.playerNameWeb nameWeb = new SocketIOComponent.playerNameWeb() { uniqueId = SocketIOComponent.instance.uniqueId, name = playerNameUi.text };
            string jsonName = JsonUtility.ToJson(nameWeb);
            // Runs as a coroutine on this component, so the request stops if this GameObject is
            // destroyed, for example by a scene load.
            StartCoroutine(SocketIOComponent.instance.PutData_Corutine(GetInfo.serverAddress + "/name", jsonName));

            return true;
        }
        else
        {
            this.mainMenuPanel.SetActive(false);
            error.SetActive(true);

            return false;
        }
    }


    /// <summary>
    /// Waits for the asynchronous load, then adds one copy of the prefab under the main menu panel.
    /// A failed load adds nothing and raises no error here.
    /// </summary>
    public System.Collections.IEnumerator loadMainMenuNotif()
    {
        opHandle = Addressables.LoadAssetAsync<GameObject>(notificationKey);
        yield return opHandle;

        if (opHandle.Status == UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationStatus.Succeeded)
        {

            Instantiate(opHandle.Result, mainMenuPanel.transform);
        }
    }

    /// <summary>
    /// The "online" emit comes before the name check, so it is sent even when the name is rejected.
    /// resetRooms runs before NoRoomsFound starts, so the one-second check counts only rooms
    /// received after this click. The "room" emit then asks the server for the list.
    /// </summary>
    public void GetRooms()
    {
        string jsonCountData = JsonUtility.ToJson("Handshake");
        SocketIOComponent.instance.socket.Emit("online", new object[] { jsonCountData });
        if (CheckName() == false)
            return;
        noRoomFound.SetActive(false);
        SocketIOComponent.instance.resetRooms();
        StartCoroutine(NoRoomsFound());
        mainMenuPanel.SetActive(false);
        roomsPanel.SetActive(true);
        SocketIOComponent.instance.activePanel = roomsPanel;
        SocketIOComponent.instance.socket.Emit("room", new object[] { "for Loading Room List" });

    }

    public void JoinFriends()
    {
        if (CheckName() == false)
            return;
        mainMenuPanel.SetActive(false);
        joinPanel.SetActive(true);
    }

    public void JoinPublic()
    {
        if (CheckName() == false)
            return;
        mainMenuPanel.SetActive(false);
        publicPanel.SetActive(true);
        SocketIOComponent.instance.activePanel = publicPanel;
    }

    /// <summary>
    /// Does nothing while the server or version error panel is active. It shows the main menu but
    /// does not hide the panel the player came from.
    /// </summary>
    public void GoBackToMainMenu()
    {
        if (SocketIOComponent.instance.serverError.activeSelf == true || SocketIOComponent.instance.versionError.activeSelf == true)
            return;

        mainMenuPanel.SetActive(true);
        SocketIOComponent.instance.activePanel = mainMenuPanel;
    }


    /// <summary>
    /// Only records referFriendPanel as the active panel on the socket component; nothing here
    /// shows the panel.
    /// </summary>
    public void GiftCenter()
    {
        SocketIOComponent.instance.activePanel = referFriendPanel;
    }

    /// <summary>
    /// Same as GiftCenter, for the contact panel.
    /// </summary>
    public void Social()
    {
        SocketIOComponent.instance.activePanel = contactUsPanel;
    }
    /// <summary>
    /// A code under 5 characters, such as "AB12", shows the join error. "AB12C" is long enough, so
    /// it is saved as roomId before starGame runs. This path does not call CheckName.
    /// </summary>
    public void JoinFriendCode()
    {
        if (serverId.text.Length < 5)
        {
            joinPanel.SetActive(false);
            joinFriendError.SetActive(true);
        }
        else if (serverId.text.Length >= 5)
        {
            joinPanel.SetActive(false);
            loadingScreen.SetActive(true);
            PlayerPrefs.SetString("roomId", serverId.text);
            StartCoroutine(starGame());
        }
        else
        {
            joinPanel.SetActive(false);
            joinFriendError.SetActive(true);
        }
    }

    public void MuteMusic()
    {
        // A stored 1 means muted, and this branch unmutes and plays the music. Any other value,
        // including a missing key, mutes it.
        if (PlayerPrefs.GetInt("music") == 1)
        {
            PlayerPrefs.SetInt("music", 0);
            mainMenuMusic.Play();
            musicButton.GetComponent<Image>().color = Color.white;
        }
        else
        {
            PlayerPrefs.SetInt("music", 1);
            mainMenuMusic.Pause();
            musicButton.GetComponent<Image>().color = Color.gray;
        }
    }

    public void MuteAudio()
    {
        // A stored 0, or a missing key, means sound is on, and this branch mutes it by disabling
        // the AudioSource. Any other stored value turns sound back on.
        if (PlayerPrefs.GetInt("audio") == 0)
        {
            PlayerPrefs.SetInt("audio", 1);
            audioButton.GetComponent<Image>().color = Color.gray;
            mainMenuSound.GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            PlayerPrefs.SetInt("audio", 0);
            audioButton.GetComponent<Image>().color = Color.white;
            mainMenuSound.GetComponent<AudioSource>().enabled = true;
        }
    }

    public void exitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Deleting roomId makes JoinGame return early until a room id is saved again. The private
    /// toggle is stored as roomPrivate 1 or 0. No scene is loaded here.
    /// </summary>
    public void HostGame()
    {
        if (CheckName() == false)
            return;

        PlayerPrefs.DeleteKey("roomId");

        if (privateGame.isOn)
        {
            PlayerPrefs.SetInt("roomPrivate", 1);
        }
        else
        {
            PlayerPrefs.SetInt("roomPrivate", 0);
        }
    }

    /// <summary>
    /// Starts the game only when a roomId is saved, as JoinFriendCode does; otherwise nothing
    /// happens.
    /// </summary>
    public void JoinGame()
    {
        if (!PlayerPrefs.HasKey("roomId"))
        {
            return;
        }

        StartCoroutine(starGame());
    }

    /// <summary>
    /// Needs at least 3 characters. The name is copied to the terms panel, PlayerPrefs and the main
    /// menu field, but it reaches the server only later, when CheckName runs.
    /// </summary>
    public void StartNameSet()
    {
        if (SocketIOComponent.instance.playerStartName.text.Length > 2)
        {
            termsofService.SetActive(true);
            termsPlayerName.text = SocketIOComponent.instance.playerStartName.text;
            PlayerPrefs.SetString("playerName", SocketIOComponent.instance.playerStartName.text);
            playerNameUi.text = SocketIOComponent.instance.playerStartName.text;
            SocketIOComponent.instance.startGameName.SetActive(false);
        }
    }

    public void SetDefaultHostGame()
    {
        SocketIOComponent.instance.game.joined = 0;
    }

    /// <summary>
    /// All labels turn white, the clicked one takes selectedConfig, and its text becomes the count:
    /// "8" gives 8. joined is reset to 0. Non-numeric text makes int.Parse throw after the colours
    /// have already changed.
    /// </summary>
    public void SetPlayerCount(Text selectedAmount)
    {
        for (int i = 0; i < playerCount.Length; i++)
        {
            playerCount[i].color = Color.white;
        }
        selectedAmount.color = selectedConfig;
        SocketIOComponent.instance.game.playerCount = int.Parse(selectedAmount.text);
        SocketIOComponent.instance.game.joined = 0;
    }

    /// <summary>
    /// Same flow as SetPlayerCount, for nofoziCount.
    /// </summary>
    public void SetNofoziCount(Text selectedAmount)
    {
        for (int i = 0; i < nofoziCount.Length; i++)
        {
            nofoziCount[i].color = Color.white;
        }
        selectedAmount.color = selectedConfig;
        SocketIOComponent.instance.game.nofoziCount = int.Parse(selectedAmount.text);
        SocketIOComponent.instance.game.joined = 0;
    }

    /// <summary>
    /// Linear search of the received room entries for an id equal to the private-join field text.
    /// The match is exact and case-sensitive.
    /// </summary>
    public bool roomExists()
    {
        for (int i = 0; i < SocketIOComponent.instance.gameRooms.Count; i++)
        {
            if (joinPrivateGameField.text == SocketIOComponent.instance.gameRooms[i].GetComponent<gameRoom>().id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// If Fa.isFarsi flags any character, the whole field is cleared. Otherwise the text is
    /// uppercased, so "ab1c" becomes "AB1C", and it is written back only when that changed it.
    /// </summary>
    public void ToUpperCase(InputField field)
    {
        for (int i = 0; i < field.text.Length; i++)
        {
            if (Fa.isFarsi(field.text[i]))
            {
                field.text = null;
                return;
            }
        }
        string temp = field.text.ToUpper();
        if (temp != field.text)
        {
            field.text = temp;
        }
    }

    /// <summary>
    /// Builds a two-line share message that ends with the referral code and copies it to the system
    /// clipboard through TextEditor's SelectAll and Copy. The copied label then shows under the
    /// invite panel for half a second.
    /// </summary>
    public void CopyTextReferal()
    {
        TextEditor textEditor = new TextEditor();
        textEditor.text = "همین حالا بازی نفوذی رو از این لینک دانلود کن : download-site.example";
        textEditor.text += "\r\n";
        textEditor.text += "کد معرف من هم یادت نره وارد کنی !! :";
        textEditor.text += referalCodeText.text;
        textEditor.SelectAll();
        textEditor.Copy();
        GameObject copiedObject = Instantiate(copied, inviteFriendPanel.transform).gameObject;
        Destroy(copiedObject, 0.5f);
    }

    /// <summary>
    /// Flips the Animator bool "Open", so each click alternates between opening and closing the
    /// settings panel.
    /// </summary>
    public void OpenSetting()
    {
        if (settingPanel.GetBool("Open") == true)
        {
            settingPanel.SetBool("Open", false);
        }
        else
        {
            settingPanel.SetBool("Open", true);
        }
    }

    /// <summary>
    /// Hides every active main panel before showing the shop, so the shop is the only one of them
    /// left visible.
    /// </summary>
    public void OpenShop()
    {
        foreach (GameObject i in mainPanels)
        {
            if (i.activeSelf == true)
            {
                i.SetActive(false);
            }
        }
        shopDiamondPanel.SetActive(true);
    }

    /// <summary>
    /// Saving Present as 1 keeps Start from showing the present badge again.
    /// </summary>
    public void notifPresent()
    {
        PlayerPrefs.SetInt("Present", 1);
        notifForPresent.SetActive(false);
    }

    /// <summary>
    /// Sets haveRead to 1 and shows the main menu.
    /// </summary>
    public void ReadTerms()
    {
        mainMenuPanel.SetActive(true);
        PlayerPrefs.SetInt("haveRead", 1);
    }
}
