/*
 * Runs the game's connection and menu flow. It opens a Socket.IO connection, and once that opens
 * it fetches the player profile, posts the device record and fetches notifications, then walks a
 * chain of checks that picks which panel to show. Each step sets connectionState and rearms a
 * four-second watchdog in Update, which starts the next step if the current one has not stopped
 * it. Socket events fill the room list and the online count. Other coroutines load shop and
 * wardrobe items, post purchases, reports, referrals and name changes, and refresh the profile,
 * with the shopping flag keeping a purchase refresh out of the startup chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Dpoch.SocketIO;
using UnityEngine.Networking;
using TMPro;
using DG.Tweening;
using Newtonsoft.Json;
using TapsellPlusSDK;

public class SocketIOComponent : MonoBehaviour
{
    /// <summary>
    /// Set to this component in Awake; UnbanMe also goes through it.
    /// </summary>
    public static SocketIOComponent instance;
    [SerializeField] public CafeBazarShop cafebazar;
    public SocketIO socket;
    public TMP_InputField playerNameUi;
    public GameObject rooms;
    public TMP_InputField playerStartName;
    public GameObject startGameName;
    public GameObject listParent;
    public GameObject mainMenu;
    public GameObject serverError;
    public GameObject loading;
    /// <summary>
    /// Update's watchdog only counts while this is true. Startup steps set it as they begin, and it
    /// is cleared when the watchdog fires, when the notification response arrives, and on socket
    /// failure, close or error.
    /// </summary>
    bool count = true;
    public GameObject[] gameplayPanels;
    public GameObject termsofService;
    public GameObject versionError;

    public string uniqueId;
    public string store;
    /// <summary>
    /// Set true when the socket opens and false when it closes; Update does nothing while it is
    /// false.
    /// </summary>
    bool connected = false;
    /// <summary>
    /// Seconds Update has counted since the current startup step began; every step resets it, and
    /// so does every stop of the watchdog.
    /// </summary>
    float timer = 0f;
    /// <summary>
    /// Room settings, reset to 1 imposter and 10 players in OnEnable, then overwritten by each room
    /// or redRoom event, so they hold the values of the last room received.
    /// </summary>
    public gameConfig game;
    /// <summary>
    /// Rows in the room list. Both room handlers stop adding once it holds more than 30, so it caps
    /// at 31 rows until resetRooms replaces it.
    /// </summary>
    public List<GameObject> gameRooms;
    [SerializeField] private Text setFriendCode;
    [SerializeField] public Text referalCode;
    [SerializeField] GameObject wrongCode;
    [SerializeField] GameObject matchStartedError;
    [SerializeField] GameObject roomFullError;
    [SerializeField] Text usersToGift;
    public GetInfo menuInfo;
    [SerializeField] Image crownSkin;
    [SerializeField] GameObject gotSkinNotif;
    /// <summary>
    /// Notifications parsed from the last notification response; cleared before each parse.
    /// </summary>
    List<notification> notifs;
    /// <summary>
    /// These three flags are set by notification types 3, 4 and 5 in turn, and read by isBanned,
    /// CheckUpdate and CheckWeb.
    /// </summary>
    bool bannedFromGame = false;
    bool updateRequired = false;
    bool webCheck = false;
    [SerializeField] GameObject notificationPanel;
    [SerializeField] Notif notificationObject;
    [SerializeField] GameObject notifType1;
    [SerializeField] GameObject notifType1_Content;
    [SerializeField] GameObject notifType2_Content;
    [SerializeField] SampleWebView webView;
    [SerializeField] GameObject notifType2;
    [SerializeField] GameObject notifType3;
    [SerializeField] GameObject notifType4;
    [SerializeField] GameObject notifType5;
    [SerializeField] GameObject valuableSection;
    [SerializeField] Text coinsText;

    [SerializeField] public Text diamondText;
    [SerializeField] GameObject tutorialSlides;
    /// <summary>
    /// Shop items from the last /product response; replaced at the start of each shop load.
    /// </summary>
    public List<Products> products;
    /// <summary>
    /// Items the player owns, from the last /asset response; used to fill the wardrobe lists.
    /// </summary>
    public List<Products> userProducts;
    public SkinsManager skinsManager;
    public GameObject clothShopPanel;
    public GameObject clothShopMainPanel;
    public GameObject mainShopPanel;
    public GameObject diamondShopPanel;
    public GameObject wardropePanel;
    public GameObject wardropeObject;
    public GameObject productPrefab;
    public GameObject productOnSalePrefab;
    public GameObject itemPrefab;
    public WardropeItem wardrope;
    public GameObject characterDrope;
    public Sprite diamond, coins;
    /// <summary>
    /// Panel that GoDiamondShop hides; OpenCloset, OpenTutorial and CheckGameStatus set it, and it
    /// must be set before GoDiamondShop runs.
    /// </summary>
    public GameObject activePanel;
    public GameObject areYouSurePurchase;
    public ProductInfo itemToPurchase;
    public GameObject thanksForPurchase;

    [SerializeField] Image loadingBar;
    [SerializeField] GameObject retryConnectionButton;
    [SerializeField] Text connectionPercent;
    [SerializeField] GameObject loadingStore;
    [SerializeField] GameObject loadingWardrope;
    /// <summary>
    /// Filled from the /fine response requested in Awake; UnbanMe reads its sku and id.
    /// </summary>
    public PunishmentCard punishmentCard;
    [SerializeField] Text unbanedText;
    /// <summary>
    /// Startup step in progress, read by Update's watchdog: Socket until the socket opens,
    /// PlayerInfo during the profile fetch, Uploading during the device post and Notification
    /// during the notification fetch. The watchdog has no case for Socket.
    /// </summary>
    public enum ConnectionState
    {
        Socket,
        PlayerInfo,
        Uploading,
        Notification
    }
    /// <summary>
    /// Item the /fine response gives for lifting a ban; JsonUtility fills it, so the JSON keys must
    /// match these field names.
    /// </summary>
    [System.Serializable]
    public class PunishmentCard
    {
        public string id;
        public string sku;
    }
    /// <summary>
    /// Profile fields read from the /user response by JsonUtility; keys missing from the JSON leave
    /// the defaults.
    /// </summary>
    [System.Serializable]
    public class myProfile
    {
        public string name;
        public string referral_code;
        public string togift;
        public string hat;
        public string shirt;
        public string pants;
        public string glasses;
        public int coin;
        public int diamond;
        public bool ad;
    }
    [System.Serializable]
    public class playerNameWeb
    {
        public string uniqueId;
        public string name;
    }
    /// <summary>
    /// Ad response id passed to TapsellPlus.ShowInterstitialAd in Show.
    /// </summary>
    public string _responseId;
    public ConnectionState connectionState;
    /// <summary>
    /// True while a purchase is being settled. It tells GetData_Corutine to refresh the balances
    /// only and skip the startup chain, and that coroutine clears it once the profile arrives.
    /// </summary>
    bool shopping;
    [SerializeField] GameObject errorLoading;
    /// <summary>
    /// Runs once, before the first OnEnable, so uniqueId is set before Connect builds its URLs. It
    /// clears the saved room id and loads the hat before any request goes out.
    /// </summary>
    void Awake()
    {
        notifs = new List<notification>();
        PlayerPrefs.DeleteKey("roomId");
        uniqueId = SystemInfo.deviceUniqueIdentifier;
        instance = this;
        skinsManager.LoadHat();
        StartCoroutine(Get_Punishment_Item(GetInfo.serverAddress + "/fine?uniqueId=" + uniqueId));
    }

    /// <summary>
    /// Fetches the /fine list for this device and keeps its last element as punishmentCard. On a
    /// network or HTTP error it does nothing, so punishmentCard keeps whatever value it had.
    /// </summary>
    IEnumerator Get_Punishment_Item(string uri)
    {
        using (UnityWebRequest request = UnityWebRequest.Get(uri))
        {
            // Request and wait for the desired page.
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
            }
            else
            {

                // Starts as an empty card, so an empty array still leaves a non-null card whose
                // fields are null.
                punishmentCard = new PunishmentCard();
                var t = request.downloadHandler.text;
                Debug.Log(t);
                // Splits a JSON array by hand. start 1 skips the '[' and index is the end of the
                // first object, so Substring(1, index) takes that object up to its '}'. For
                // "[{a},{b}]" the first pass reads "{a}" and Remove(1, 4) leaves "[{b}]"; the
                // second pass finds "}]", reads "{b}" and leaves "[", which ends the loop.
                // Elements must be flat objects, because a nested "},{" or "}]" would cut one
                // short.
                var start = 1;
                var index = t.IndexOf("},{");
                if (index == -1)
                {
                    index = t.IndexOf("}]");
                }
                while (index != -1)
                {
                    // Each pass overwrites the card, so the last element wins.
                    punishmentCard = JsonUtility.FromJson<PunishmentCard>(t.Substring(start, index));
                    t = t.Remove(start, index + 1);
                    index = t.IndexOf("},{");
                    if (index == -1)
                    {
                        index = t.IndexOf("}]");
                    }
                }
                Debug.Log(punishmentCard.sku);
                yield return request.downloadHandler.text;

            }
        }
    }
    /// <summary>
    /// Passes the stored sku and id to the shop component to start the unban purchase;
    /// punishmentCard must already be filled by the /fine request.
    /// </summary>
    public void UnbanMe()
    {
        instance.cafebazar.UnbanMe(punishmentCard.sku, punishmentCard.id);
    }
    /// <summary>
    /// Runs on every enable, including after retry and the ad callbacks in Show. Each time it shows
    /// loading, resets the room settings, builds a new socket and registers the event handlers on
    /// it.
    /// </summary>
    void OnEnable()
    {
        loading.SetActive(true);
        game = new gameConfig();
        game.nofoziCount = 1;
        game.playerCount = 10;
        // Restarts the startup sequence; since the watchdog has no Socket case, this step waits on
        // the socket's own callbacks.
        connectionState = ConnectionState.Socket;
        Connect();
        // Initializes the TapsellPlus ad SDK; both callbacks only log.
        TapsellPlus.Initialize("YOUR_TAPSELL_APP_KEY", (adNetworkName) =>
       {
           Debug.Log(adNetworkName + " Initialized Successfully.");
       }, (error) =>
       {
           Debug.Log(error.ToString());
       });
        // Each "room" event adds one joinable row to the room list.
        socket.On("room", (ev) =>
        {
            // Rows are added only while the list holds 30 or fewer, so it stops at 31.
            if (gameRooms.Count > 30)
            {
                return;
            }
            string data = ParseJson(ev);
            RoomInfo room = JsonUtility.FromJson<RoomInfo>(data);
            var gameRoom = Instantiate(rooms, listParent.transform);
            // Grows the list content by 45 units per row so the scroll area fits; for example,
            // after resetRooms sets 75, three rows make it 210.
            listParent.GetComponent<RectTransform>().sizeDelta = new Vector2(listParent.GetComponent<RectTransform>().sizeDelta.x, listParent.GetComponent<RectTransform>().sizeDelta.y + 45);
            gameRoom obj = gameRoom.GetComponent<gameRoom>();
            // Copies this room's settings into the shared game config, which ends up holding the
            // last room received.
            game.nofoziCount = room.imposterNo;
            game.playerCount = room.capacity;
            game.joined = room.joined;
            game.doorsCooldown = room.doorsCooldown;
            game.killCooldown = room.killCooldown;
            game.meetCooldown = room.meetCooldown;
            game.sabotageCooldown = room.sabotageCooldown;
            game.startKillCooldown = room.startKillCooldown;
            game.startMeetCooldown = room.startMeetCooldown;
            game.DiscussionTimer = room.DiscussionTimer;
            game.voteTimer = room.voteTimer;
            game.startSabotageCooldown = room.startSabotageCooldown;
            game.o2Timer = room.o2Timer;
            game.joined = room.joined;
            obj.gameID = room.id;
            obj.roomCapacity.GetComponent<Text>().text = room.capacity.ToString();
            obj.joinedCount.GetComponent<Text>().text = room.joined.ToString();
            obj.playerName.GetComponent<Text>().text = room.name;
            obj.imposterCounter.GetComponent<Text>().text = game.nofoziCount.ToString();
            obj.joinedCount.GetComponent<Text>().text = room.joined.ToString();
            obj.id = room.id;
            // A room at or over capacity keeps its row but loses its join button.
            if (room.joined >= room.capacity)
            {
                obj.joinGameButton.SetActive(false);
                obj.gameisFull.gameObject.SetActive(true);
            }
            // Shows the running row number with a leading dot, then advances the counter shared
            // with redRoom rows.
            obj.number.GetComponent<Text>().text = "." + index.ToString();
            index++;
            menuInfo.noRoomFound.SetActive(false);
            gameRooms.Add(gameRoom);
        });
        // Works like the room handler, but for rooms already in progress: the row never offers
        // joining, and only the imposter count, capacity and joined count are copied into game.
        socket.On("redRoom", (ev) =>
        {
            if (gameRooms.Count > 30)
            {
                return;
            }
            string data = ParseJson(ev);
            RoomInfo room = JsonUtility.FromJson<RoomInfo>(data);
            var gameRoom = Instantiate(rooms, listParent.transform);
            listParent.GetComponent<RectTransform>().sizeDelta = new Vector2(listParent.GetComponent<RectTransform>().sizeDelta.x, listParent.GetComponent<RectTransform>().sizeDelta.y + 45);
            gameRoom obj = gameRoom.GetComponent<gameRoom>();
            game.nofoziCount = room.imposterNo;
            game.playerCount = room.capacity;
            game.joined = room.joined;
            obj.gameID = room.id;
            obj.joinGameButton.SetActive(false);
            obj.gamehasStarted.gameObject.SetActive(true);
            obj.roomCapacity.GetComponent<Text>().text = room.capacity.ToString();
            obj.joinedCount.GetComponent<Text>().text = room.joined.ToString();
            obj.playerName.GetComponent<Text>().text = room.name;
            obj.imposterCounter.GetComponent<Text>().text = game.nofoziCount.ToString();
            obj.joinedCount.GetComponent<Text>().text = room.joined.ToString();
            obj.id = room.id;
            obj.number.GetComponent<Text>().text = "." + index.ToString();
            menuInfo.noRoomFound.SetActive(false);
            index++;
            gameRooms.Add(gameRoom);
        });
        // Shows the first event argument, trimmed, as the online player count.
        socket.On("online", (ev) =>
        {
            string data = ParseJson(ev);
            menuInfo.onlinePlayerCount.text = data;
        });
    }
    /// <summary>
    /// Next row number in the room list, shared by both room handlers and reset to 1 by resetRooms.
    /// </summary>
    int index = 1;
    /// <summary>
    /// Watchdog for the startup chain. While connected and count are set, it adds frame time, and
    /// once more than four seconds pass it stops counting and starts the step after the current
    /// one. PlayerInfo shows errorLoading and goes on to the device post, Uploading goes on to the
    /// notification fetch in the Intro scene, and Notification goes straight to CheckGameStatus.
    /// </summary>
    void Update()
    {

        if (connected)
        {
            if (count)
            {
                timer += Time.deltaTime;
                if (timer > 4f)
                {
                    timer = 0f;
                    // Stops the watchdog so it fires once per step; the step it starts sets count
                    // again, which rearms it.
                    count = false;
                    switch (connectionState)
                    {
                        case ConnectionState.PlayerInfo:
                            errorLoading.SetActive(true);
                            post_Data();
                            break;
                        case ConnectionState.Uploading:
                            // Outside the Intro scene, a stalled upload starts nothing more.
                            if(SceneManager.GetActiveScene().name=="Intro"){
                                if (PlayerPrefs.GetInt("haveRead") == 0)
                                {
                                    StartCoroutine(GetData_Corutine_Notification(GetInfo.serverAddress + "/notification?uniqueId=" + uniqueId));
                                }
                                else
                                {
                                    StartCoroutine(GetData_Corutine_Notification(GetInfo.serverAddress + "/notification?uniqueId=" + uniqueId));
                                }
                            }
                            break;
                        case ConnectionState.Notification:
                            CheckGameStatus();
                            break;
                    }
                }
                else
                {

                }
            }
            else
            {
                // Keeps the timer at zero while the watchdog is off, so the next step gets a full
                // four seconds.
                timer = 0f;
            }
        }
        else
        {

        }

    }
    /// <summary>
    /// getShopData and getInventoryData start the shop and wardrobe rebuilds for this device.
    /// </summary>
    public void getShopData()
    {
        StartCoroutine(GetData_Corutine_Shop(GetInfo.serverAddress + "/product?uniqueId=" + uniqueId));
    }
    public void getInventoryData()
    {
        StartCoroutine(GetData_Corutine_Wardrope(GetInfo.serverAddress + "/asset?uniqueId=" + uniqueId));
    }
    /// <summary>
    /// Creates a fresh socket on the Engine.IO 4 websocket path of GetInfo.socketAddress, wires its
    /// callbacks and connects, showing 10% until it opens. OnOpen continues the chain from there.
    /// </summary>
    public void Connect()
    {
        // Rearms the watchdog, which only starts counting once OnOpen sets connected.
        timer = 0f;
        retryConnectionButton.SetActive(false);
        count = true;
        loadingBar.fillAmount = 0.1f;
        connectionPercent.text = "10%";
        socket = new SocketIO(GetInfo.socketAddress + "/socket.io/?EIO=4&transport=websocket", 3000, 3000);
        // On open, starts the profile fetch, which moves the state to PlayerInfo.
        socket.OnOpen += () =>
        {
            StartCoroutine(GetData_Corutine(GetInfo.serverAddress + "/user?uniqueId=" + uniqueId));
            connected = true;
        };
        socket.OnConnectFailed += () =>
        {
            Debug.LogError("Socket failed to connect!");
        };
        socket.OnConnectFailed += () =>
        {
            loading.SetActive(false);
        };
        // On failure, stops the watchdog and disables this GameObject, which also stops its
        // coroutines. It then shows serverError when the device has no internet reachability and
        // versionError otherwise.
        socket.OnConnectFailed += () =>
        {

            count = false;
            timer = 0f;
            gameObject.SetActive(false);

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                serverError.SetActive(true);
            }
            else
            {
                versionError.SetActive(true);
            }

        };
        socket.OnClose += () =>
        {

            Debug.Log("Disconnected");
        };
        // On close, stops the watchdog and clears connected; in the Intro scene it also hides
        // every gameplay panel and shows serverError.
        socket.OnClose += () =>
        {

            count = false;
            timer = 0f;
            connected = false;
            if (SceneManager.GetActiveScene().name == "Intro")
            {
                for (int i = 0; i < gameplayPanels.Length; i++)
                {
                    gameplayPanels[i].SetActive(false);
                }
                serverError.SetActive(true);
            }
        };
        // Errors only stop the watchdog and log; connected and the panels stay as they are.
        socket.OnError += (err) =>
        {
            count = false;
            timer = 0f;
            Debug.LogError("Socket Error: " + err);
        };


        socket.Connect();
    }

    /// <summary>
    /// Fetches the /user profile and fills in the name, referral code, gift count, coins and
    /// diamonds. Outside a purchase it is the first startup step: it rearms the watchdog and, on
    /// success, starts the device post and copies the saved skin choices into SkinsManager. During
    /// a purchase (shopping set) it only refreshes the values and clears shopping. On error it logs
    /// and leaves the watchdog to move on.
    /// </summary>
    IEnumerator GetData_Corutine(string uri)
    {
        if (shopping == false)
        {
            count = true;
            timer = 0f;
        }
        // Set even during a purchase refresh; the watchdog acts on it only while count is set.
        connectionState = ConnectionState.PlayerInfo;
        loadingBar.fillAmount = 0.5f;
        connectionPercent.text = "50%";
        using (UnityWebRequest request = UnityWebRequest.Get(uri))
        {
            // Request and wait for the desired page.
            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                Debug.Log(request.result);
                Debug.LogError(request.downloadHandler.text);
            }
            else
            {
                myProfile profile = new myProfile();
                profile = JsonUtility.FromJson<myProfile>(request.downloadHandler.text);
                playerNameUi.text = profile.name;
                referalCode.text = profile.referral_code;
                usersToGift.text = profile.togift;
                coinsText.text = profile.coin.ToString();
                diamondText.text = profile.diamond.ToString();
                Debug.Log(profile.ad);
                // Requests an ad only once CheckGameStatus has set RequestAD, outside a purchase,
                // and when the profile allows ads.
                if (PlayerPrefs.GetInt("RequestAD") == 1 && shopping == false && profile.ad)
                {
                    menuInfo.RequestAd();
                    yield return request.downloadHandler.text;
                }
                if (shopping == false)
                {
                    post_Data();
                    // Copies the skin numbers saved in PlayerPrefs into SkinsManager's static
                    // fields.
                    SkinsManager.glassesNumber = PlayerPrefs.GetString("glassesNumber");
                    SkinsManager.hatNumber = PlayerPrefs.GetString("hatNumber");
                    SkinsManager.bodyWaerNumber = PlayerPrefs.GetString("bodyWaerNumber");
                    SkinsManager.pantsNumber = PlayerPrefs.GetString("pantsNumber");
                    // Any hat number other than "0" shows the crown skin in white and turns on the
                    // notice.
                    if (SkinsManager.hatNumber != "0")
                    {
                        crownSkin.color = Color.white;
                        gotSkinNotif.SetActive(true);
                    }
                }
                if (shopping == true)
                {
                    shopping = false;
                }
                yield return request.downloadHandler.text;

            }
        }
    }
    /// <summary>
    /// Disabling and re-enabling the object stops its coroutines and runs OnEnable again, which
    /// reconnects from the start.
    /// </summary>
    public void retry()
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Last network step of startup. It fetches /notification, builds the type 1 and type 2 lists,
    /// records the ban, update and web flags from types 3 to 5, then starts the CheckNotif1 chain.
    /// Any failure goes straight to CheckGameStatus.
    /// </summary>
    IEnumerator GetData_Corutine_Notification(string uri)
    {
        using (UnityWebRequest request = UnityWebRequest.Get(uri))
        {
            // Rearms the watchdog under the Notification state, so a stalled request falls through
            // to CheckGameStatus after four seconds.
            connectionState = ConnectionState.Notification;
            count = true;
            timer = 0f;
            retryConnectionButton.SetActive(false);
            // Sends the request without chunked transfer encoding and without an Expect:
            // 100-continue handshake.
            request.chunkedTransfer = false;
            request.useHttpContinue = false;
            loadingBar.fillAmount = 1f;
            connectionPercent.text = "100%";
            Debug.Log("Hello");
            // Request and wait for the desired page.
            yield return request.SendWebRequest();
            Debug.Log(request.result);
            // Treats any result other than Success as a failure.
            if (request.isNetworkError || request.isHttpError || request.result != UnityWebRequest.Result.Success || request.result == UnityWebRequest.Result.ProtocolError)
            {
                count = false;
                timer = 0f;
                CheckGameStatus();
            }
            else
            {

                // Stops the watchdog before the panels are built, so it cannot jump to
                // CheckGameStatus in the meantime.
                count = false;
                loading.SetActive(false);
                notificationPanel.SetActive(true);
                {
                    // Uses the same hand-made array split as Get_Punishment_Item, but keeps every
                    // element.
                    notifs.Clear();
                    var t = request.downloadHandler.text;
                    var start = 1;
                    var index = t.IndexOf("},{");
                    if (index == -1)
                    {
                        index = t.IndexOf("}]");
                    }
                    while (index != -1)
                    {
                        notifs.Add(JsonUtility.FromJson<notification>(t.Substring(start, index)));
                        t = t.Remove(start, index + 1);
                        index = t.IndexOf("},{");
                        if (index == -1)
                        {
                            index = t.IndexOf("}]");
                        }
                    }
                    for (int q = 0; q < notifs.Count; q++)
                    {
                        // Types are strings; any type other than "1" to "5" is ignored.
                        switch (notifs[q].type)
                        {
                            case "1":
                                Notif notif = Instantiate(notificationObject, notifType1_Content.transform);
                                notif.title.text = notifs[q].title;
                                notif.text.text = notifs[q].text;
                                // Sets the content height to 173 units per row; three rows, for
                                // example, give 519.
                                notifType1_Content.GetComponent<RectTransform>().sizeDelta = new Vector2(notifType1_Content.GetComponent<RectTransform>().sizeDelta.x, Mathf.Round(173 * notifType1_Content.transform.childCount));
                                break;
                            case "2":
                                Notif notification = Instantiate(notificationObject, notifType2_Content.transform);
                                notification.title.text = notifs[q].title;
                                notification.text.text = notifs[q].text;
                                notifType2_Content.GetComponent<RectTransform>().sizeDelta = new Vector2(notifType2_Content.GetComponent<RectTransform>().sizeDelta.x, Mathf.Round(173 * notifType2_Content.transform.childCount));
                                break;
                            case "3":
                                menuInfo.banText.text = notifs[q].text;
                                bannedFromGame = true;
                                break;
                            case "4":
                                menuInfo.updateText.text = notifs[q].text;
                                updateRequired = true;
                                break;
                            case "5":
                                // Points the web view at the URL held in the notification's text;
                                // CheckWeb calls OpenHtml later.
                                webView.gameObject.SetActive(true);
                                webView.Url = notifs[q].text;
                                webCheck = true;
                                break;
                        }
                    }
                    // Starts the panel chain, where each step either shows its panel and stops or
                    // hands on to the next.
                    CheckNotif1();
                    yield return request.downloadHandler.text;
                }







            }
        }
    }
    /// <summary>
    /// Rebuilds the wardrobe from /asset. It clears the four category lists, parses the owned items
    /// and adds one closet entry for each hats, pants, body or glasses item, growing each list as
    /// rows fill. On error the loading panel stays up with its message replaced and its third child
    /// shown.
    /// </summary>
    IEnumerator GetData_Corutine_Wardrope(string uri)
    {
        loadingWardrope.SetActive(true);
        using (UnityWebRequest request = UnityWebRequest.Get(uri))
        {
            // Destroys every child except the first. Destroy takes effect at the end of the frame,
            // so childCount stays fixed while the loop runs.
            for (int i = 1; i < wardrope.bodyParent.transform.childCount; i++)
            {
                Destroy(wardrope.bodyParent.transform.GetChild(i).gameObject);
            }
            for (int i = 1; i < wardrope.pantParent.transform.childCount; i++)
            {
                Destroy(wardrope.pantParent.transform.GetChild(i).gameObject);
            }
            for (int i = 1; i < wardrope.hatParent.transform.childCount; i++)
            {
                Destroy(wardrope.hatParent.transform.GetChild(i).gameObject);
            }
            for (int i = 1; i < wardrope.glassParent.transform.childCount; i++)
            {
                Destroy(wardrope.glassParent.transform.GetChild(i).gameObject);
            }
            // Emptied before the request, so an error leaves the list empty.
            userProducts = new List<Products>();
            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                loadingWardrope.transform.GetChild(1).GetComponent<Text>().text = "ﺪﯿﻨﻛ  ﺵﺎﻠﺗ ﻩﺭﺎﺑﻭﺩ ﺎﻔﻄﻟ ";
                loadingWardrope.transform.GetChild(2).gameObject.SetActive(true);
                Debug.Log("Not Found!");
            }
            else
            {

                loadingWardrope.SetActive(false);
                {

                    var t = request.downloadHandler.text;
                    var start = 1;
                    var index = t.IndexOf("},{");
                    if (index == -1)
                    {
                        index = t.IndexOf("}]");
                    }
                    while (index != -1)
                    {
                        userProducts.Add(JsonUtility.FromJson<Products>(t.Substring(start, index)));
                        t = t.Remove(start, index + 1);
                        index = t.IndexOf("},{");
                        if (index == -1)
                        {
                            index = t.IndexOf("}]");
                        }
                    }
                }
                // Row counters per category. Starting at 1, a list first grows by 45 at its fourth
                // item, when the counter reaches 5; the counter then resets to 0, and the list
                // grows again every fifth item, i.e. at the 4th, 9th and 14th items.
                int indexHat = 1;
                int indexPant = 1;
                int indexBody = 1;
                int indexGlass = 1;
                foreach (Products user in userProducts)
                {
                    switch (user.type)
                    {
                        case "hats":
                            GameObject hat = Instantiate(productPrefab, wardrope.hatParent.transform);
                            ClosetItem clhat = hat.GetComponent<ClosetItem>();
                            clhat.id = user.id;
                            clhat.type = user.type;
                            // Places the matching closet image inside the entry; findItemImage
                            // returns null when no skin tag matches the id.
                            Instantiate(findItemImage(user.type, user.id), hat.transform);
                            indexHat++;
                            if (indexHat > 4)
                            {
                                indexHat = 0;
                                wardrope.hatParent.GetComponent<RectTransform>().sizeDelta = new Vector2(wardrope.hatParent.GetComponent<RectTransform>().sizeDelta.x, wardrope.hatParent.GetComponent<RectTransform>().sizeDelta.y + 45);
                            }
                            break;
                        case "pants":
                            GameObject pant = Instantiate(productPrefab, wardrope.pantParent.transform);
                            ClosetItem clpant = pant.GetComponent<ClosetItem>();
                            Instantiate(findItemImage(user.type, user.id), pant.transform);
                            clpant.id = user.id;
                            clpant.type = user.type;
                            indexPant++;
                            if (indexPant > 4)
                            {
                                indexPant = 0;
                                wardrope.pantParent.GetComponent<RectTransform>().sizeDelta = new Vector2(wardrope.pantParent.GetComponent<RectTransform>().sizeDelta.x, wardrope.pantParent.GetComponent<RectTransform>().sizeDelta.y + 45);
                            }
                            break;
                        case "body":
                            GameObject body = Instantiate(productPrefab, wardrope.bodyParent.transform);
                            ClosetItem clbody = body.GetComponent<ClosetItem>();
                            Instantiate(findItemImage(user.type, user.id), body.transform);
                            clbody.id = user.id;
                            clbody.type = user.type;
                            indexBody++;
                            if (indexBody > 4)
                            {
                                indexBody = 0;
                                wardrope.bodyParent.GetComponent<RectTransform>().sizeDelta = new Vector2(wardrope.bodyParent.GetComponent<RectTransform>().sizeDelta.x, wardrope.bodyParent.GetComponent<RectTransform>().sizeDelta.y + 45);
                            }
                            break;
                        case "glasses":
                            GameObject glass = Instantiate(productPrefab, wardrope.glassParent.transform);
                            ClosetItem clglass = glass.GetComponent<ClosetItem>();
                            Instantiate(findItemImage(user.type, user.id), glass.transform);
                            clglass.id = user.id;
                            clglass.type = user.type;
                            indexGlass++;
                            if (indexGlass > 4)
                            {
                                indexGlass = 0;
                                wardrope.glassParent.GetComponent<RectTransform>().sizeDelta = new Vector2(wardrope.glassParent.GetComponent<RectTransform>().sizeDelta.x, wardrope.glassParent.GetComponent<RectTransform>().sizeDelta.y + 45);
                            }
                            break;
                    }
                }
                yield return request.downloadHandler.text;
            }
        }
    }

    /// <summary>
    /// Refreshes the profile. Unless shopping is set, this also runs the startup chain again from
    /// the device post.
    /// </summary>
    public void GetPlayerData()
    {
        StartCoroutine(GetData_Corutine(GetInfo.serverAddress + "/user?uniqueId=" + uniqueId));
    }
    /// <summary>
    /// Rebuilds the cloth shop from /product. It removes every existing entry, parses the products
    /// and adds one sale entry for each, with its id, type, price, currency and discount. On error
    /// it keeps the loading panel up with its message replaced and its third child shown.
    /// </summary>
    IEnumerator GetData_Corutine_Shop(string uri)
    {
        loadingStore.SetActive(true);
        using (UnityWebRequest request = UnityWebRequest.Get(uri))
        {
            foreach (Transform child in clothShopPanel.transform)
            {
                Destroy(child.gameObject);
            }
            products = new List<Products>();
            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                Debug.Log("Not Found!");
                loadingStore.transform.GetChild(1).GetComponent<Text>().text = "ﺪﯿﻨﻛ  ﺵﺎﻠﺗ ﻩﺭﺎﺑﻭﺩ ﺎﻔﻄﻟ ";
                loadingStore.transform.GetChild(2).gameObject.SetActive(true);
            }
            else
            {

                loadingStore.SetActive(false);
                Debug.Log(request.downloadHandler.text);
                {

                    var t = request.downloadHandler.text;
                    var start = 1;
                    var index = t.IndexOf("},{");
                    if (index == -1)
                    {
                        index = t.IndexOf("}]");
                    }
                    while (index != -1)
                    {
                        products.Add(JsonUtility.FromJson<Products>(t.Substring(start, index)));
                        t = t.Remove(start, index + 1);
                        index = t.IndexOf("},{");
                        if (index == -1)
                        {
                            index = t.IndexOf("}]");
                        }
                    }
                }
                // Grows the panel by 119 at every fifth entry: the counter runs 1 to 5 and resets
                // to 0 at 5, so 12 items grow it twice.
                int indexWE = 0;
                foreach (Products item in products)
                {

                    GameObject loaded = Instantiate(productOnSalePrefab, clothShopPanel.transform);
                    ProductInfo product = loaded.GetComponent<ProductInfo>();
                    indexWE++;
                    if (indexWE > 4)
                    {
                        indexWE = 0;
                        clothShopPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(clothShopPanel.GetComponent<RectTransform>().sizeDelta.x, clothShopPanel.GetComponent<RectTransform>().sizeDelta.y + 119f);
                    }
                    product.productId = item.id;
                    product.type = item.type;
                    // Moves the store image to the front of the entry's child list, so the UI
                    // draws it behind the entry's other children.
                    Instantiate(findStoreImage(item.type, item.id).gameObject, loaded.transform).transform.SetSiblingIndex(0);
                    product.productPrice = item.price;
                    product.currencyType = item.currency;
                    product.discountedPrice = item.discount;
                }
                yield return request.downloadHandler.text;
            }

        }
    }
    /// <summary>
    /// Searches the SkinsManager list for the given type, matching the id against each Skin's
    /// skin.tag. It returns that skin's closet image, or null for an unknown type or when nothing
    /// matches.
    /// </summary>
    public Image findItemImage(string type, string id)
    {
        switch (type)
        {
            case "hats":
                for (int i = 0; i < skinsManager.hatSkins.Count; i++)
                {
                    if (id == skinsManager.hatSkins[i].GetComponent<Skin>().skin.tag)
                    {
                        return skinsManager.hatSkins[i].GetComponent<Skin>().closetImage;
                    }

                }
                break;
            case "pants":
                for (int i = 0; i < skinsManager.pantSkins.Count; i++)
                {
                    if (id == skinsManager.pantSkins[i].GetComponent<Skin>().skin.tag)
                    {
                        return skinsManager.pantSkins[i].GetComponent<Skin>().closetImage;
                    }
                }
                break;
            case "body":
                for (int i = 0; i < skinsManager.bodySkins.Count; i++)
                {
                    if (id == skinsManager.bodySkins[i].GetComponent<Skin>().skin.tag)
                    {
                        return skinsManager.bodySkins[i].GetComponent<Skin>().closetImage;
                    }
                }
                break;
            case "glasses":
                for (int i = 0; i < skinsManager.glassSkins.Count; i++)
                {
                    if (id == skinsManager.glassSkins[i].GetComponent<Skin>().skin.tag)
                    {
                        return skinsManager.glassSkins[i].GetComponent<Skin>().closetImage;
                    }
                }
                break;
        }
        return null;
    }
    /// <summary>
    /// Uses the same search as findItemImage but returns the store image.
    /// </summary>
    public Image findStoreImage(string type, string id)
    {
        Debug.Log(type);
        Debug.Log(id);
        switch (type)
        {
            case "hats":
                for (int i = 0; i < skinsManager.hatSkins.Count; i++)
                {
                    if (id == skinsManager.hatSkins[i].GetComponent<Skin>().skin.tag)
                    {
                        return skinsManager.hatSkins[i].GetComponent<Skin>().storeImage;
                    }

                }
                break;
            case "pants":
                for (int i = 0; i < skinsManager.pantSkins.Count; i++)
                {
                    if (id == skinsManager.pantSkins[i].GetComponent<Skin>().skin.tag)
                    {
                        return skinsManager.pantSkins[i].GetComponent<Skin>().storeImage;
                    }
                }
                break;
            case "body":
                for (int i = 0; i < skinsManager.bodySkins.Count; i++)
                {
                    if (id == skinsManager.bodySkins[i].GetComponent<Skin>().skin.tag)
                    {
                        return skinsManager.bodySkins[i].GetComponent<Skin>().storeImage;
                    }
                }
                break;
            case "glasses":
                for (int i = 0; i < skinsManager.glassSkins.Count; i++)
                {
                    if (id == skinsManager.glassSkins[i].GetComponent<Skin>().skin.tag)
                    {
                        return skinsManager.glassSkins[i].GetComponent<Skin>().storeImage;
                    }
                }
                break;
        }
        return null;
    }
    void post_Data()
    {
        StartCoroutine(PostData_Corutine());
    }

    /// <summary>
    /// Second startup step: posts the device id, store and app version to /user and shows 70%. On
    /// success in the Intro scene it starts the notification fetch and saves the parsed response
    /// under Token. On error it only logs, and the watchdog later starts the notification fetch.
    /// </summary>
    IEnumerator PostData_Corutine()
    {
        connectionState = ConnectionState.Uploading;
        count = true;
        timer = 0f;
        retryConnectionButton.SetActive(false);
        count = true;
        loadingBar.fillAmount = 0.7f;
        connectionPercent.text = "70%";
        string uri = GetInfo.serverAddress + "/user";
        WWWForm form = new WWWForm();
        form.AddField("uniqueId", uniqueId);
        form.AddField("store", store);
        form.AddField("version", Application.version);


        UnityWebRequest request = UnityWebRequest.Post(uri, form);

        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogError(request.error);
        }
        else
        {
            // Only the Intro scene continues to the notification step.
            if (SceneManager.GetActiveScene().name == "Intro")
            {
                if (PlayerPrefs.GetInt("haveRead") == 0)
                {
                    StartCoroutine(GetData_Corutine_Notification(GetInfo.serverAddress + "/notification?uniqueId=" + uniqueId));
                }
                else
                {
                    StartCoroutine(GetData_Corutine_Notification(GetInfo.serverAddress + "/notification?uniqueId=" + uniqueId));
                }
            }
            string data = JsonUtility.FromJson<string>(request.downloadHandler.text);
            PlayerPrefs.SetString("Token", data);
        }
    }
    /// <summary>
    /// Posts this device's id and a socket id to /id-user and saves the parsed response as Token;
    /// the caller must run it with StartCoroutine.
    /// </summary>
    public IEnumerator PostData_Corutine_id(string playerId)
    {
        string uri = GetInfo.serverAddress + "/id-user";
        WWWForm form = new WWWForm();
        form.AddField("uniqueId", uniqueId);
        form.AddField("socketId", playerId);

        UnityWebRequest request = UnityWebRequest.Post(uri, form);

        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogError(request.downloadHandler.text);
        }
        else
        {
            string data = JsonUtility.FromJson<string>(request.downloadHandler.text);
            PlayerPrefs.SetString("Token", data);
        }
    }
    /// <summary>
    /// Reports a player by posting this device's id, the reported player's id and the chat text to
    /// /report; only errors are logged.
    /// </summary>
    public IEnumerator PostData_Chat(string toReportID, string chat)
    {
        string uri = GetInfo.serverAddress + "/report";
        WWWForm form = new WWWForm();
        form.AddField("uniqueId", uniqueId);
        form.AddField("uniqueIdToReport", toReportID);
        form.AddField("text", chat);
        Debug.Log(chat);
        Debug.Log(toReportID);

        UnityWebRequest request = UnityWebRequest.Post(uri, form);

        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogError(request.downloadHandler.text);
        }
    }
    /// <summary>
    /// Posts the friend code typed into setFriendCode as referralBy; the parsed response is not
    /// used.
    /// </summary>
    IEnumerator PostReferral_Corutine()
    {
        string uri = GetInfo.serverAddress + "/referral";
        WWWForm form = new WWWForm();
        form.AddField("uniqueId", uniqueId);
        form.AddField("referralBy", setFriendCode.text);

        UnityWebRequest request = UnityWebRequest.Post(uri, form);

        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogError(request.error);
        }
        else
        {
            string data = JsonUtility.FromJson<string>(request.downloadHandler.text);
        }
    }
    /// <summary>
    /// Confirms a store purchase by posting the purchase token and product id to /buy, with the
    /// device id in a uniqueid header. Setting shopping first makes the GetPlayerData refresh on
    /// success update the balances only; the thanks panel is shown afterwards.
    /// </summary>
    public IEnumerator Buy_Request_Corutine(string productId, string purchaseToken)
    {
        shopping = true;
        string uri = GetInfo.serverAddress + "/buy";
        WWWForm form = new WWWForm();
        form.AddField("purchaseToken", purchaseToken);
        form.AddField("productId", productId);

        UnityWebRequest request = UnityWebRequest.Post(uri, form);
        request.SetRequestHeader("uniqueid", uniqueId);
        Debug.Log(request.downloadHandler.text);
        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogError(request.downloadHandler.text);
        }
        else
        {
            Debug.Log(request.downloadHandler.text);
            string data = JsonUtility.FromJson<string>(request.downloadHandler.text);
            GetPlayerData();
            thanksForPurchase.SetActive(true);
        }
    }
    /// <summary>
    /// Posts the unban purchase token to /fine. Because it does not set shopping, the GetPlayerData
    /// refresh on success also runs the startup chain again, and unbanedText is then shown.
    /// </summary>
    public IEnumerator UnbanRequest(string productId, string purchaseToken)
    {
        string uri = GetInfo.serverAddress + "/fine";
        WWWForm form = new WWWForm();
        form.AddField("purchaseToken", purchaseToken);
        form.AddField("productId", productId);

        UnityWebRequest request = UnityWebRequest.Post(uri, form);
        request.SetRequestHeader("uniqueid", uniqueId);
        Debug.Log(request.downloadHandler.text);
        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogError(request.downloadHandler.text);
        }
        else
        {
            Debug.Log(request.downloadHandler.text);
            string data = JsonUtility.FromJson<string>(request.downloadHandler.text);
            GetPlayerData();
            unbanedText.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Buys a shop item with in-game currency by posting the product id to /store-buy. On success
    /// it removes the item's shop entry and refreshes the balances with shopping set.
    /// </summary>
    public IEnumerator Shop_Request_Corutine(string productId, GameObject item)
    {
        shopping = true;
        string uri = GetInfo.serverAddress + "/store-buy";
        WWWForm form = new WWWForm();
        form.AddField("productId", productId);

        UnityWebRequest request = UnityWebRequest.Post(uri, form);
        request.SetRequestHeader("uniqueid", uniqueId);
        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogError(request.downloadHandler.text);
        }
        else
        {
            Destroy(item);
            string data = JsonUtility.FromJson<string>(request.downloadHandler.text);
            GetPlayerData();
        }
    }
    /// <summary>
    /// Sends value as a UTF-8 PUT body to the given uri, with the player name and device id as
    /// headers.
    /// </summary>
    public IEnumerator PutData_Corutine(string uri, string value)
    {
        var data = Encoding.UTF8.GetBytes(value);
        UnityWebRequest request = UnityWebRequest.Put(uri, data);
        string name = playerNameUi.text;
        string result = "";
        // Encodes the name as comma-separated UTF-16 code unit numbers, so "Ab" becomes "65,98"
        // and an empty name gives an empty header. The header thus holds only digits and commas,
        // whatever script the name uses.
        foreach (char c in name)
        {
            result += Convert.ToInt32(c);
            result += ",";
        }
        if (result.Length > 0)
            result = result.Substring(0, result.Length - 1);
        request.SetRequestHeader("name", result);
        request.SetRequestHeader("uniqueId", uniqueId);

        yield return request.SendWebRequest();

        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.LogError(request.error);
        }
        else
        {
            Debug.Log("Upload Complete!");
        }
    }
    /// <summary>
    /// Reports whether the id saved under the PlayerPrefs key item matches a ClosetItem among obj's
    /// children. Child 0 is skipped, matching the first child the wardrobe loader never removes, so
    /// fewer than two children means false.
    /// </summary>
    public bool CheckSkins(Transform obj, string item)
    {
        if (obj.childCount < 2)
        {
            return false;
        }
        else
        {
            for (int i = 1; i < obj.childCount; i++)
            {
                if (PlayerPrefs.GetString(item) == obj.GetChild(i).GetComponent<ClosetItem>().id)
                {
                    return true;
                }
            }
            return false;
        }

    }
    public void SetReferral()
    {
        StartCoroutine(PostReferral_Corutine());
    }
    /// <summary>
    /// Returns the event's first argument as trimmed text, which the room handlers then parse with
    /// JsonUtility.
    /// </summary>
    string ParseJson(SocketIOEvent ev)
    {
        return ev.Data[0].ToString().Trim();
    }
    /// <summary>
    /// Destroys every room row, sets the list height back to 75, restarts numbering at 1 and
    /// replaces the list, which also lifts the 30-row cap.
    /// </summary>
    public void resetRooms()
    {
        for (int i = 0; i < gameRooms.Count; i++)
        {
            Destroy(gameRooms[i]);
        }
        listParent.GetComponent<RectTransform>().sizeDelta = new Vector2(listParent.GetComponent<RectTransform>().sizeDelta.x, 75f);
        index = 1;
        gameRooms = new List<GameObject>();
    }
    /// <summary>
    /// Start of the panel chain: type 1 notices, type 2 notices, ban, update and web page, then
    /// CheckGameStatus. Each step hides the main menu, and the first step with something to show
    /// opens its panel and stops there.
    /// </summary>
    void CheckNotif1()
    {
        if (notifType1_Content.transform.childCount > 0)
        {
            mainMenu.SetActive(false);
            notifType1.SetActive(true);
            return;
        }
        else
        {
            mainMenu.SetActive(false);
            CheckNotif2();
        }
    }
    /// <summary>
    /// Shows the type 2 notices if there are any; otherwise moves on to the ban check.
    /// </summary>
    public void CheckNotif2()
    {
        if (notifType2_Content.transform.childCount > 0)
        {
            mainMenu.SetActive(false);
            notifType2.SetActive(true);
            return;
        }
        else
        {
            mainMenu.SetActive(false);
            isBanned();
        }
    }
    /// <summary>
    /// Shows the ban panel when a type 3 notification arrived; otherwise moves on to the update
    /// check.
    /// </summary>
    public void isBanned()
    {
        if (bannedFromGame)
        {
            mainMenu.SetActive(false);
            notifType3.SetActive(true);
            return;
        }
        else
        {
            mainMenu.SetActive(false);
            CheckUpdate();
        }
    }
    /// <summary>
    /// Shows the update panel when a type 4 notification arrived; otherwise moves on to CheckWeb.
    /// </summary>
    void CheckUpdate()
    {
        if (updateRequired)
        {
            mainMenu.SetActive(false);
            notifType4.SetActive(true);
            return;
        }
        else
        {
            mainMenu.SetActive(false);
            CheckWeb();
        }
    }
    /// <summary>
    /// Destroys the GameObject named WebViewObject if one exists in the scene.
    /// </summary>
    public void CloseHtml()
    {
        GameObject webViewObject = GameObject.Find("WebViewObject");
        if (webViewObject != null)
        {
            Destroy(webViewObject);
        }
    }
    /// <summary>
    /// Opens the page set by a type 5 notification along with its panel; otherwise ends the chain
    /// in CheckGameStatus.
    /// </summary>
    void CheckWeb()
    {
        if (webCheck)
        {
            webView.OpenHtml();
            mainMenu.SetActive(false);
            notifType5.SetActive(true);
            return;
        }
        else
        {
            CheckGameStatus();
        }
    }
    /// <summary>
    /// OpenCloset and OpenTutorial record which panel GoDiamondShop should hide.
    /// </summary>
    public void OpenCloset()
    {
        activePanel = wardropeObject;
    }
    public void OpenTutorial()
    {
        activePanel = tutorialSlides;
    }
    /// <summary>
    /// Hides activePanel and opens the diamond tab of the main shop; activePanel must be set first.
    /// </summary>
    public void GoDiamondShop()
    {
        activePanel.SetActive(false);
        diamondShopPanel.SetActive(true);
        clothShopMainPanel.SetActive(false);
        mainShopPanel.SetActive(true);
    }
    /// <summary>
    /// Shows an interstitial ad for _responseId. Opening the ad disables this object; closing it,
    /// or an error, re-enables it and saves showAd as 1 or 0. Re-enabling runs OnEnable, which
    /// reconnects.
    /// </summary>
    public void Show()
    {
        TapsellPlus.ShowInterstitialAd(_responseId,
            (tapsellPlusAdModel) =>
            {
                Debug.Log("onOpenAd " + tapsellPlusAdModel.zoneId);
                gameObject.SetActive(false);
            },
            (tapsellPlusAdModel) =>
            {
                Debug.Log("onCloseAd " + tapsellPlusAdModel.zoneId);
                PlayerPrefs.SetInt("showAd", 1);
                gameObject.SetActive(true);
            },
            (error) =>
            {
                Debug.Log("onError " + error.errorMessage);
                PlayerPrefs.SetInt("showAd", 0);
                gameObject.SetActive(true);
            }
        );
    }
    /// <summary>
    /// End of the startup chain. It sets RequestAD so later profile fetches may request an ad, then
    /// shows the name entry if haveRead is 0. Otherwise it shows the first of the wrong-room,
    /// match-started and room-full errors whose flag is 1, clearing that flag so the error appears
    /// once, or the main menu when none is set.
    /// </summary>
    void CheckGameStatus()
    {
        PlayerPrefs.SetInt("RequestAD", 1);
        if (PlayerPrefs.GetInt("haveRead") == 0)
        {
            loading.SetActive(false);
            notificationPanel.SetActive(false);
            startGameName.SetActive(true);
        }
        else
        {
            if (PlayerPrefs.GetInt("WrongRoom") == 1)
            {
                mainMenu.SetActive(false);
                wrongCode.SetActive(true);
                loading.SetActive(false);
                activePanel = mainMenu;
                PlayerPrefs.SetInt("WrongRoom", 0);
            }
            else
            {
                if (PlayerPrefs.GetInt("startedRoom") == 1)
                {
                    mainMenu.SetActive(false);
                    loading.SetActive(false);
                    matchStartedError.SetActive(true);
                    PlayerPrefs.SetInt("startedRoom", 0);
                }

                else
                {
                    if (PlayerPrefs.GetInt("completedRoom") == 1)
                    {
                        mainMenu.SetActive(false);
                        roomFullError.SetActive(true);
                        loading.SetActive(false);
                        PlayerPrefs.SetInt("completedRoom", 0);
                    }
                    else
                    {
                        loading.SetActive(false);
                        notificationPanel.SetActive(false);
                        mainMenu.SetActive(true);
                        activePanel = mainMenu;
                        valuableSection.SetActive(true);
                    }
                }
            }
        }

    }
    /// <summary>
    /// Forwards to the product chosen for purchase; itemToPurchase must be set.
    /// </summary>
    public void PurchaseItem()
    {
        itemToPurchase.PurchaseItem();
    }

    /// <summary>
    /// Loads the scene at build index 1.
    /// </summary>
    public void startGame()
    {
        SceneManager.LoadScene(1);
    }
}
