/*
 * Runs the client side of a networked match. Start binds a handler for each server event on the
 * shared socket, then either joins the room saved in PlayerPrefs or asks the server to host one.
 * From then on, server events drive the state. Players are spawned when first seen and looked up
 * by id through Find. Kills and votes mark players dead and count down alivePlayers. Light and
 * oxygen events toggle scene objects, and task and end events update the progress bar and the end
 * screen.
 */
using System.Collections.Generic;
using Dpoch.SocketIO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Manager : MonoBehaviour
{
    /// <summary>
    /// Points at the Manager whose Awake ran last.
    /// </summary>
    public static Manager Instance;

    public UIM uiInstance;
    public PlayerMovement mainPlayer;
    public PlayerMovement mainPlayerInfo;
    public PlayerAction mainPlayerAction;
    public List<PlayerMovement> players = new List<PlayerMovement>();
    public GameObject MeetingPanel;
    public GameObject visionAll;
    public GameObject shadowMap;
    public GameObject ventPanel;
    public GameObject gameplayPanel;
    public GameObject o2Alert;
    public GameObject skinManager;
    public AudioSource backgroundMusic;
    public AudioClip taskComplete;
    public AudioClip o2AlertSound;
    public Messages message;
    public bool gameStarted, gameEnded, Inmeeting, inAction, introAnimation, electricOff, o2start;
    public int alivePlayers;

    public GameObject playerPrefab;
    public JoyButton useButton, killButton, reportButton, ventButton;
    public NofoziIndicator roleReveal;
    public Chat chat;
    public GameObject[] lightPlaces;
    public GameObject[] o2Places;
    /// <summary>
    /// tasksTotal is summed at match start from non-imposter task counts, and tasksDone counts task
    /// events; both feed the progress bar.
    /// </summary>
    int tasksTotal, tasksDone;

    private void Awake()
    {
        // Set in Awake, so Instance is available before any Start runs. The skin load also happens
        // before Start, where SkinsManager's static skin numbers go into the join request.
        Instance = this;
        skinManager.GetComponent<SkinsManager>().LoadHat();
    }

    private void Start()
    {
        // Every handler is registered before join or host is emitted below, because the socket
        // drops any event whose name has no handler yet.
        SocketIO socket = SocketIOComponent.instance.socket;
        socket.On("joined", Joined);
        socket.On("wrongRoom", (ev) => Refused("WrongRoom"));
        socket.On("startedRoom", (ev) => Refused("startedRoom"));
        socket.On("completedRoom", (ev) => Refused("completedRoom"));
        socket.On("ping", Ping);
        socket.On("left", Left);
        socket.On("start", StartMatch);
        socket.On("kill", Kill);
        socket.On("killByVote", KillByVote);
        socket.On("session", (ev) => uiInstance.meetingPanel.SetActive(true));
        socket.On("vote", Vote);
        socket.On("chat", ChatLine);
        socket.On("vent", (ev) => Venting(ev, true));
        socket.On("ventOut", (ev) => Venting(ev, false));
        socket.On("lightToggle", Switch);
        socket.On("lightOff", (ev) => Lights(false));
        socket.On("lightOn", (ev) => Lights(true));
        socket.On("o2Off", O2Off);
        socket.On("o2On", O2On);
        socket.On("task", TaskDone);
        socket.On("end", End);

        // A saved roomId, written by gameRoom.JoinGame, means joining that room. Without one, this
        // client asks the server to host a room with the saved name, privacy flag, capacity and
        // imposter count.
        if (PlayerPrefs.HasKey("roomId"))
        {
            PlayerData me = new PlayerData("", PlayerPrefs.GetString("playerName"), false, "", 0, PlayerPrefs.GetString("roomId"), 0,
                SkinsManager.hatNumber, SkinsManager.glassesNumber, SkinsManager.bodyWaerNumber, SkinsManager.pantsNumber);
            socket.Emit("join", JsonUtility.ToJson(me));
        }
        else
        {
            roomConfig config = new roomConfig();
            config.playerName = PlayerPrefs.GetString("playerName");
            config.security = PlayerPrefs.GetInt("roomPrivate").ToString();
            config.capacity = SocketIOComponent.instance.game.playerCount;
            config.imposterNo = SocketIOComponent.instance.game.nofoziCount;
            socket.Emit("host", JsonUtility.ToJson(config));
        }
    }

    public void StartGame()
    {
        SocketIOComponent.instance.socket.Emit("start");
    }

    public void ReportMessage()
    {
        message.Report();
    }

    /// <summary>
    /// Skips null entries and returns null when no player has the id; every caller checks for that
    /// before use.
    /// </summary>
    PlayerMovement Find(string id)
    {
        return players.Find((p) => p != null && p.myData.id == id);
    }

    /// <summary>
    /// Spawns the prefab at the player's x and y, registers it and refreshes the counter, e.g.
    /// "3/8" for three known players in an eight-seat room.
    /// </summary>
    PlayerMovement AddPlayer(PlayerData data)
    {
        GameObject player = Instantiate(playerPrefab, new Vector3(data.x, data.y, 0), Quaternion.identity);
        PlayerMovement movement = player.GetComponent<PlayerMovement>();
        movement.myData = data;
        players.Add(movement);
        uiInstance.playerCounter.text = players.Count + "/" + SocketIOComponent.instance.game.playerCount;
        return movement;
    }

    void Joined(SocketIOEvent ev)
    {
        PlayerData data = JsonUtility.FromJson<PlayerData>(ev.Data[0].ToString());
        // The second argument is parsed twice. RoomInfo supplies capacity and imposterNo, which
        // are copied into the gameConfig fields playerCount and nofoziCount that the rest of this
        // class reads.
        RoomInfo room = JsonUtility.FromJson<RoomInfo>(ev.Data[1].ToString());
        gameConfig game = JsonUtility.FromJson<gameConfig>(ev.Data[1].ToString());
        game.playerCount = room.capacity;
        game.nofoziCount = room.imposterNo;
        SocketIOComponent.instance.game = game;
        // The server's copy of this player is marked local and given the skins chosen on this
        // device.
        data.isPlayer = true;
        data.hat = SkinsManager.hatNumber;
        data.glasses = SkinsManager.glassesNumber;
        data.shirt = SkinsManager.bodyWaerNumber;
        data.pants = SkinsManager.pantsNumber;
        // mainPlayer and mainPlayerInfo name the same object, and its PlayerAction receives the
        // on-screen buttons.
        mainPlayer = mainPlayerInfo = AddPlayer(data);
        mainPlayerAction = mainPlayer.GetComponent<PlayerAction>();
        mainPlayerAction.useButton = useButton;
        mainPlayerAction.killButton = killButton;
        mainPlayerAction.reportButton = reportButton;
        mainPlayerAction.ventButton = ventButton;
        NetworkConnection.instance.Player = mainPlayer.gameObject;
        uiInstance.roomCode.text = room.id;
        uiInstance.nofoziCapacity.text = room.imposterNo.ToString();
        uiInstance.playerCapacity.text = room.capacity.ToString();
        StartCoroutine(SocketIOComponent.instance.PostData_Corutine_id(data.id));
    }

    void Refused(string reason)
    {
        // Stores the reason as a PlayerPrefs key set to 1, then returns to the scene at build
        // index 0.
        PlayerPrefs.SetInt(reason, 1);
        SceneManager.LoadScene(0);
    }

    void Ping(SocketIOEvent ev)
    {
        PlayerData data = JsonUtility.FromJson<PlayerData>(ev.Data[0].ToString());
        PlayerMovement player = Find(data.id);
        // A ping from an unknown id is how a remote player first appears; later pings only update
        // the stored x and y.
        if (player == null)
        {
            data.isPlayer = false;
            AddPlayer(data);
            uiInstance.ReportLogJoin(data.playerName, data.color);
            return;
        }
        player.myData.x = data.x;
        player.myData.y = data.y;
    }

    void Left(SocketIOEvent ev)
    {
        PlayerData data = JsonUtility.FromJson<PlayerData>(ev.Data[0].ToString());
        PlayerMovement player = Find(data.id);
        // An unknown id is ignored, and the counter is refreshed only after removal.
        if (player == null)
            return;
        players.Remove(player);
        Destroy(player.gameObject);
        uiInstance.ReportLogLeave(data.playerName, data.color);
        uiInstance.playerCounter.text = players.Count + "/" + SocketIOComponent.instance.game.playerCount;
    }

    void StartMatch(SocketIOEvent ev)
    {
        PlayerData[] all = JsonHelper.FromJson<PlayerData>(ev.Data[0].ToString());
        // Only non-imposter tasks count: five crew with three tasks each plus one imposter give
        // tasksTotal 15, while alivePlayers becomes 6.
        tasksTotal = 0;
        foreach (PlayerData data in all)
        {
            PlayerMovement player = Find(data.id);
            if (player == null)
            {
                data.isPlayer = false;
                player = AddPlayer(data);
            }
            player.myData.isImposter = data.isImposter;
            player.myData.task = data.task;
            if (!data.isImposter)
                tasksTotal += data.task;
        }
        gameStarted = true;
        alivePlayers = all.Length;
        uiInstance.pregameLobby.SetActive(false);
        uiInstance.adminPanel.SetActive(false);
        gameConfig game = SocketIOComponent.instance.game;
        // The opening cooldowns for killing, meetings and sabotage come from the game config
        // stored in Joined.
        killButton.GetComponent<Cooldown>().SetColDown(game.startKillCooldown);
        uiInstance.meetCooldown.SetColDown(game.startMeetCooldown);
        uiInstance.sabotageCooldown.SetColDown(game.startSabotageCooldown);
        roleReveal.gameObject.SetActive(true);
        roleReveal.indicatePlayerRole();
    }

    void Kill(SocketIOEvent ev)
    {
        PlayerMovement.killingID kill = JsonUtility.FromJson<PlayerMovement.killingID>(ev.Data[0].ToString());
        PlayerMovement killer = Find(kill.killerID);
        PlayerMovement victim = Find(kill.id);
        // An event naming an unknown killer or victim changes nothing.
        if (killer == null || victim == null)
            return;
        uiInstance.killerColor = killer.myData.color;
        uiInstance.victimColor = victim.myData.color;
        victim.target = killer.gameObject;
        victim.myData.isDead = true;
        alivePlayers--;
    }

    void KillByVote(SocketIOEvent ev)
    {
        PlayerMovement player = Find(JsonUtility.FromJson<PlayerData>(ev.Data[0].ToString()).id);
        if (player == null)
            return;
        player.diedByVote = true;
        player.myData.isDead = true;
        alivePlayers--;
    }

    void Vote(SocketIOEvent ev)
    {
        PlayerData voter = JsonUtility.FromJson<PlayerData>(ev.Data[0].ToString());
        foreach (PlayerCard card in MeetingPanel.GetComponent<Meeting>().playerPanels)
        {
            // A card gains the voter's id when its player's id equals the voter's vote; a vote
            // that matches no card is not recorded.
            if (card.player.myData.id == voter.vote)
                card.votes.Add(voter.id);
        }
    }

    void ChatLine(SocketIOEvent ev)
    {
        myChat line = JsonUtility.FromJson<myChat>(ev.Data[0].ToString());
        PlayerMovement sender = Find(line.senderId);
        // Lines from senders not in players are dropped.
        if (sender != null)
            chat.RecieveMessage(line.content, sender.myData.playerName, sender.myData.color, line.senderId);
    }

    void Venting(SocketIOEvent ev, bool entering)
    {
        PlayerData data = JsonUtility.FromJson<PlayerData>(ev.Data[0].ToString());
        PlayerMovement player = Find(data.id);
        if (player == null)
            return;
        // The sprite is hidden while the player is in a vent and shown again on exit.
        player.mainSprite.enabled = !entering;
        if (entering)
        {
            // Picks the Vent nearest the reported position. The first vent seen is taken, then any
            // strictly closer one replaces it, so with vents 3 and 1 away the one at 1 wins. With
            // no Vent in the scene, vent stays null.
            player.vent = null;
            foreach (Vent vent in FindObjectsOfType<Vent>())
            {
                if (player.vent == null || Vector2.Distance(vent.transform.position, new Vector2(data.x, data.y)) < Vector2.Distance(player.vent.transform.position, new Vector2(data.x, data.y)))
                    player.vent = vent;
            }
            player.inVent = true;
            player.EnterVent();
        }
        else
        {
            player.startExitVault();
            player.ExitVault();
        }
    }

    void Switch(SocketIOEvent ev)
    {
        LightToggle.switchInfo info = JsonUtility.FromJson<LightToggle.switchInfo>(ev.Data[0].ToString());
        // Inactive objects are included, so toggles on hidden panels are updated too.
        foreach (LightToggle toggle in FindObjectsOfType<LightToggle>(true))
        {
            if (toggle.idCode == info._id)
                toggle.switchClick = info._toggle;
        }
    }

    void Lights(bool on)
    {
        // lightPlaces are shown while the power is off. Turning the power off also resets every
        // toggle's switchClick to false; turning it on leaves the toggles as they are.
        electricOff = !on;
        uiInstance.lightWarning.SetActive(!on);
        foreach (GameObject place in lightPlaces)
            place.SetActive(!on);
        if (on)
            return;
        foreach (LightToggle toggle in FindObjectsOfType<LightToggle>(true))
            toggle.switchClick = false;
    }

    void O2Off(SocketIOEvent ev)
    {
        // Shows every oxygen place and the alert, and plays the alert clip on this object's
        // AudioSource.
        o2start = true;
        foreach (GameObject place in o2Places)
            place.SetActive(true);
        o2Alert.SetActive(true);
        GetComponent<AudioSource>().clip = o2AlertSound;
        GetComponent<AudioSource>().Play();
    }

    void O2On(SocketIOEvent ev)
    {
        string position = JsonUtility.FromJson<CheckMiniGame.o2Placement>(ev.Data[0].ToString()).o2Position;
        // o2start is rebuilt as whether any place is still active. With places A and B out,
        // restoring A keeps the alert and sound on; restoring B then turns both off.
        o2start = false;
        foreach (GameObject place in o2Places)
        {
            if (place.GetComponent<Task>().O2place == position)
                place.SetActive(false);
            o2start |= place.activeSelf;
        }
        o2Alert.SetActive(o2start);
        if (!o2start)
            GetComponent<AudioSource>().Stop();
    }

    void TaskDone(SocketIOEvent ev)
    {
        // Each task event adds one, whatever its payload: with tasksTotal 15 and tasksDone 3, the
        // slider reads 0.2 and the label "20%".
        tasksDone++;
        uiInstance.taskSlider.GetComponent<Slider>().value = (float)tasksDone / tasksTotal;
        uiInstance.taskPercentage.text = Mathf.RoundToInt(100f * tasksDone / tasksTotal) + "%";
    }

    void End(SocketIOEvent ev)
    {
        gameEnded = true;
        uiInstance.gameplayPanel.SetActive(false);
        uiInstance.victoryPanel.SetActive(true);
        WinLose winLose = uiInstance.victoryPanel.GetComponent<WinLose>();
        // The first argument is cast from a JSON token to bool, so it must be true or false; it
        // tells WinLose whether the imposters won.
        winLose.imposterWin = (bool)ev.Data[0];
        winLose.ActiveCharacters();
    }
}
