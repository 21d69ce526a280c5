// Scene 1: the game. The objects and references that the game's scripts use: Manager with the UI
// (UIM) and its panels, the player prefab with every part its scripts use, the joystick and the
// use, kill, report and vent buttons, chat, the meeting with its card prefab, the role reveal,
// the end screen, the emergency button, vents, walls, the cameras and the "Canvas"; the tasks
// and their mini-games come from TaskScene.
using Cinemachine;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static class GameScene
    {
        public static readonly int WallLayer = LayerMask.NameToLayer("Wall");

        public static void Build()
        {
            Camera camera = World("Main Camera", null).AddComponent<Camera>();
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            GameObject virtualCamera = World("MainCam", null);
            virtualCamera.tag = "MainCam";
            virtualCamera.AddComponent<CinemachineVirtualCamera>();

            Transform canvas = Ui("Canvas", null).transform;
            canvas.tag = "Canvas";
            canvas.gameObject.AddComponent<Canvas>();
            UIM ui = canvas.gameObject.AddComponent<UIM>();
            GameObject managerObject = World("Manager", null);
            managerObject.AddComponent<AudioSource>();
            Manager manager = managerObject.AddComponent<Manager>();
            manager.uiInstance = ui;
            World("Network", null).AddComponent<NetworkConnection>();

            // Lobby.
            ui.loadingScreen = Ui("Loading", canvas);
            ui.pregameLobby = Ui("Lobby", canvas);
            Transform lobby = ui.pregameLobby.transform;
            ui.roomCode = Label("RoomCode", lobby);
            ui.nofoziCapacity = Label("Imposters", lobby);
            ui.playerCapacity = Label("Capacity", lobby);
            ui.playerCounter = Label("Players", lobby);
            ui.adminPanel = Ui("AdminPanel", lobby, false);
            Button start = Ui<Button>("StartButton", ui.adminPanel.transform);
            start.onClick.AddPersistentListener(manager, "StartGame");
            ui.startGameButton = start.gameObject;
            GameObject colours = Ui("Colours", lobby);
            colours.AddComponent<ColorPallete>();
            foreach (var (name, colour) in new[] { ("Red", Color.red), ("Blue", Color.blue), ("Green", Color.green) })
                Ui<NewBehaviourScript>(name, colours.transform).myColor = colour;

            // Play: joystick and buttons.
            GameObject gameplay = Ui("Gameplay", canvas);
            Transform play = gameplay.transform;
            ui.gameplayPanel = manager.gameplayPanel = gameplay;
            ui.joystick = Ui("Joystick", play);
            ui.joystick.transform.position = new Vector3(200, 200, 0);
            FixedJoystick joystick = ui.joystick.AddComponent<FixedJoystick>();
            joystick.background = (RectTransform)Ui("Background", ui.joystick.transform).transform;
            joystick.background.sizeDelta = new Vector2(200, 200);
            joystick.handle = (RectTransform)Ui("Handle", joystick.background).transform;
            manager.useButton = Button("UseButton", play, PlayerMovement.Actions.Idle);
            manager.killButton = Button("KillButton", play, PlayerMovement.Actions.Kill);
            Lock(manager.killButton.gameObject.AddComponent<Cooldown>(), Cooldown.Actions.Kills, manager.killButton.transform, 1);
            manager.reportButton = Button("ReportButton", play, PlayerMovement.Actions.Meet);
            manager.ventButton = Button("VentButton", play, PlayerMovement.Actions.Vent);
            ui.actionButton = Ui("ActionButton", play, false);
            ui.minimapBtn = Ui("MinimapButton", play, false);
            ui.minimapImage = Ui<Animator>("MinimapImage", play);
            ui.taskList = Ui("TaskList", play, false);
            ui.descriptionPlace = Ui("Descriptions", ui.taskList.transform);
            ui.descriptionText = PlayerLoop.Asset(Ui("Description", null)).AddComponent<Text>();
            ui.taskSlider = Ui("TaskBar", play, false);
            ui.taskSlider.AddComponent<Slider>();
            ui.taskPercentage = Label("Percent", ui.taskSlider.transform, "0%");
            ui.chatButton = Ui("ChatButton", play, false);
            ui.meetCooldown = Lock(Ui<Cooldown>("MeetCooldown", play), Cooldown.Actions.meet, play, 1);
            ui.imposterMinimapbtns = Ui("ImposterMinimap", play, false);
            ui.lightWarning = Ui("LightWarning", play, false);
            ui.exitButton = Ui("Exit", play);
            ui.soundIcon = Ui<Image>("SoundIcon", play).gameObject;
            ui.audioIcon = Ui<Image>("AudioIcon", play).gameObject;
            ui.uiSound = Ui<AudioSource>("UISound", play);

            // The minimap: sabotage buttons for an imposter.
            ui.minimapObj = Ui("Minimap", canvas, false);
            ui.electricityButton = Ui<Button>("ElectricityButton", ui.minimapObj.transform);
            ui.electricityButton.onClick.AddPersistentListener(ui.electricityButton.gameObject.AddComponent<Task>(), "SabotageLight");
            ui.o2Button = Ui<Button>("O2Button", ui.minimapObj.transform);
            ui.o2Button.onClick.AddPersistentListener(ui.o2Button.gameObject.AddComponent<Task>(), "O2Off");
            ui.sabotageCooldown = Lock(Ui<Cooldown>("SabotageCooldown", play), Cooldown.Actions.Sabotages, ui.minimapObj.transform, 2);
            ui.sabotageCooldown.buttons = new[] { ui.electricityButton, ui.o2Button };
            ui.minimapIcon = Ui<SpriteRenderer>("MinimapIcon", ui.minimapObj.transform);
            ui.LightsLobby = new[] { Ui("SecurityLight1", canvas, false), Ui("SecurityLight2", canvas, false) };

            // Banners and indicators.
            ui.ventSection = manager.ventPanel = Ui("VentPanel", canvas, false);
            ui.researcherBanner = Ui("ResearcherBanner", canvas, false);
            ui.nofoziBanner = Ui("ImposterBanner", canvas, false);
            ui.researcherIsDeadBaner = Ui("DeadBanner", canvas, false);
            ui.taskCompletedindicator = Ui("TaskCompleted", canvas, false);
            ui.reportIndicator = Ui("ReportIndicator", canvas, false);
            ui.blackScreen = Ui("BlackScreen", canvas, false);
            ui.killedBy = Ui("KilledBy", canvas, false);
            DeadAnim dead = ui.killedBy.AddComponent<DeadAnim>();
            Set(dead, "killerImage", Ui<Image>("Killer", ui.killedBy.transform));
            Set(dead, "victimImage", Ui<Image>("Victim", ui.killedBy.transform));
            ui.killedByName = Ui<TextMeshProUGUI>("KillerName", ui.killedBy.transform).gameObject;
            ui.logSection = Ui("Log", canvas);
            ui.logObject = PlayerLoop.Asset(Ui("LogLine", null));
            Ui<RTLTextMeshPro>("Action", ui.logObject.transform);
            Ui<RTLTextMeshPro>("Name", ui.logObject.transform);
            manager.o2Alert = Ui("O2Alert", canvas, false);
            manager.visionAll = World("VisionAll", null, 0, 0, false);
            VisionEnabled vision = manager.visionAll.AddComponent<VisionEnabled>();
            vision.disableMasks = new[] { World("BlackMask1", manager.visionAll.transform), World("BlackMask2", manager.visionAll.transform) };
            vision.enableMasks = new[] { World("OthersMask1", manager.visionAll.transform), World("OthersMask2", manager.visionAll.transform) };
            manager.shadowMap = World("ShadowMap", null);
            manager.backgroundMusic = World("Music", managerObject.transform).AddComponent<AudioSource>();
            manager.backgroundMusic.playOnAwake = true;

            // The end screen: a row of slots for each crew size.
            ui.victoryPanel = Ui("Victory", canvas, false);
            WinLose winLose = ui.victoryPanel.AddComponent<WinLose>();
            winLose.characters = new GameObject[10];
            winLose.charactersToDisplay = new WinLose.charactertoDisplay[10];
            for (int i = 0; i < 10; i++)
            {
                winLose.characters[i] = Ui<Image>("Winner" + (i + 1), ui.victoryPanel.transform, false).gameObject;
                Ui<RTLTextMeshPro>("Name", winLose.characters[i].transform);
                winLose.charactersToDisplay[i] = new WinLose.charactertoDisplay { index = new int[i + 1] };
                for (int j = 0; j <= i; j++) winLose.charactersToDisplay[i].index[j] = j;
            }

            BuildMeeting(canvas, ui, manager);
            BuildChat(canvas, ui, manager);
            BuildRoleReveal(canvas, manager);

            manager.skinManager = Assets.Skins().gameObject;

            // The map: walls, the emergency button, two vents.
            Transform map = World("Map", null).transform;
            foreach (var (name, x, y, w, h) in new[] { ("WallNorth", 0f, 9f, 30f, 1f), ("WallSouth", 0f, -9f, 30f, 1f), ("WallMiddle", 0f, -3f, 1f, 4f) })
            {
                GameObject wall = World(name, map, x, y);
                wall.layer = WallLayer;
                wall.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
            }
            Place("EmergencyButton", map, 0, 4, "Meet");
            Vent ventA = VentAt("VentA", map, -6, 0), ventB = VentAt("VentB", map, 6, 0);
            Link(ventA, ventB);
            Link(ventB, ventA);

            manager.playerPrefab = PlayerPrefab(BodyPrefab());
            TaskScene.Build(map, canvas, manager);
        }

        static JoyButton Button(string name, Transform parent, PlayerMovement.Actions activity)
        {
            JoyButton button = Ui<Image>(name, parent, false).gameObject.AddComponent<JoyButton>();
            button.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.2f);
            button.activity = activity;
            return button;
        }

        /// <summary>A cooldown with its lockers, each showing the seconds left.</summary>
        static Cooldown Lock(Cooldown cooldown, Cooldown.Actions mode, Transform parent, int lockers)
        {
            cooldown.modes = mode;
            cooldown.locker = new GameObject[lockers];
            cooldown.timerTxt = new Text[lockers];
            for (int i = 0; i < lockers; i++)
            {
                cooldown.locker[i] = Ui(cooldown.name + "Locker" + (i + 1), parent, false);
                cooldown.timerTxt[i] = Label("Seconds", cooldown.locker[i].transform);
            }
            return cooldown;
        }

        /// <summary>A place in the map that a player's Interact touches, with its highlight.</summary>
        public static Task Place(string name, Transform map, float x, float y, string tag, bool active = true)
        {
            GameObject place = World(name, map, x, y);
            place.tag = tag;
            place.AddComponent<BoxCollider2D>().isTrigger = true;
            Task task = place.AddComponent<Task>();
            task.activateMode = World("Highlight", place.transform, 0, 0, false);
            place.SetActive(active);
            return task;
        }

        static Vent VentAt(string name, Transform map, float x, float y)
        {
            GameObject go = World(name, map, x, y);
            go.tag = "Vent";
            go.AddComponent<Animator>();
            go.AddComponent<BoxCollider2D>().isTrigger = true;
            Vent vent = go.AddComponent<Vent>();
            vent.connectedVents = Ui("Arrows", go.transform, false);
            return vent;
        }

        static void Link(Vent from, Vent to)
        {
            Button arrow = Ui<Button>("To" + to.name, from.connectedVents.transform);
            arrow.onClick.AddPersistentListener(from, "TransformPlayer", to.gameObject);
        }

        static void BuildMeeting(Transform canvas, UIM ui, Manager manager)
        {
            GameObject panel = Ui("Meeting", canvas, false);
            ui.meetingPanel = manager.MeetingPanel = panel;
            Meeting meeting = panel.AddComponent<Meeting>();
            meeting.panel = Ui("Cards", panel.transform);
            Button verify = Ui<Button>("Verify", panel.transform, false), reject = Ui<Button>("Reject", panel.transform, false);
            verify.onClick.AddPersistentListener(meeting, "verifyPlayer");
            reject.onClick.AddPersistentListener(meeting, "rejectChoice");
            meeting.verifyButton = verify.gameObject;
            meeting.Rejectbutton = reject.gameObject;
            ui.waitType = Label("WaitType", panel.transform);
            ui.Counter = Label("Counter", panel.transform);
            GameObject voted = PlayerLoop.Asset(Ui("VotedIcon", null));
            voted.AddComponent<Image>();
            Set(meeting, "votedicon", voted);
            Set(meeting, "Chatbutton", Ui("ChatButton", panel.transform));
            GameObject whoToKick = Ui("WhoToKick", panel.transform, false);
            Set(meeting, "whoTokick", whoToKick);
            Set(meeting, "characterImage", Ui<Image>("Character", whoToKick.transform).gameObject);
            Set(meeting, "characterName", Ui<RTLTextMeshPro>("Name", whoToKick.transform));

            GameObject card = PlayerLoop.Asset(Ui("PlayerCard", null));
            PlayerCard playerCard = card.AddComponent<PlayerCard>();
            playerCard.voteBtn = Ui<Button>("Vote", card.transform);
            playerCard.voteBtn.onClick.AddPersistentListener(playerCard, "selectPlayer");
            playerCard.voteBtn.onClick.AddPersistentListener(meeting, "selectPlayer");
            playerCard.playerName = Label("Name", card.transform);
            playerCard.characterIcon = Ui<Image>("Icon", card.transform);
            playerCard.background = Ui<Image>("Background", card.transform);
            playerCard.charBG = Ui<Image>("IconBackground", card.transform);
            playerCard.selectedbtn = Ui("Selected", card.transform, false);
            playerCard.voteCountertxt = Label("Votes", card.transform);
            playerCard.voteCountertxt.gameObject.SetActive(false);
            playerCard.playerVotedSection = Ui("Voters", card.transform);
            playerCard.darkenground = Ui("Dead", card.transform, false);
            playerCard.iReported = Ui("Reporter", card.transform, false);
            meeting.playerPanel = playerCard;

            ui.verifyReport = Ui("VerifyReport", canvas, false);
            Ui<Button>("Confirm", ui.verifyReport.transform).onClick.AddPersistentListener(manager, "ReportMessage");
        }

        static void BuildChat(Transform canvas, UIM ui, Manager manager)
        {
            ui.chatPanel = Ui("Chat", canvas, false);
            Chat chat = manager.chat = ui.chatPanel.AddComponent<Chat>();
            chat.chatPanel = Ui("Content", Ui<ScrollRect>("Scroll", ui.chatPanel.transform).transform);
            chat.chatInput = Ui<RTLTextMeshPro>("Typed", ui.chatPanel.transform);
            chat.inputBox = Ui<TMP_InputField>("Input", ui.chatPanel.transform);
            chat.inputBox.onValueChanged.AddPersistentListener(chat, "NoNumberInChat", chat.inputBox);
            Button send = Ui<Button>("Send", ui.chatPanel.transform);
            send.onClick.AddPersistentListener(chat, "SendMessage");
            chat.sendButton = send.gameObject;
            chat.notifIcon = Ui("ChatBadge", ui.gameplayPanel.transform, false);
            chat.notifIconSession = Ui("ChatBadge", ui.meetingPanel.transform, false);

            GameObject line = PlayerLoop.Asset(Ui("Message", null));
            Messages message = line.AddComponent<Messages>();
            message.content = Ui<RTLTextMeshPro>("Content", line.transform);
            message.playerName = Label("Name", line.transform);
            message.picture = Ui<Image>("Picture", line.transform);
            message.backpic = Ui<Image>("Back", line.transform);
            message.button = Ui<Button>("Report", line.transform);
            message.button.onClick.AddPersistentListener(message, "AreYouSure");
            chat.message = line;
        }

        static void BuildRoleReveal(Transform canvas, Manager manager)
        {
            GameObject panel = Ui("RoleReveal", canvas, false);
            NofoziIndicator reveal = manager.roleReveal = panel.AddComponent<NofoziIndicator>();
            var pictures = new RectTransform[10];
            for (int i = 0; i < pictures.Length; i++)
            {
                pictures[i] = (RectTransform)Ui<Image>("Character" + (i + 1), panel.transform, false).transform;
                Ui<RTLTextMeshPro>("Name", pictures[i]);
            }
            Set(reveal, "characterPics", pictures);
            Set(reveal, "nofoziGround", Ui("ImposterGround", panel.transform, false));
            Set(reveal, "researcherGround", Ui("ResearcherGround", panel.transform, false));
        }

        static GameObject BodyPrefab()
        {
            GameObject body = PlayerLoop.Asset(World("Body", null));
            body.tag = "Buddy";
            Body parts = body.AddComponent<Body>();
            parts.body = body.AddComponent<SpriteRenderer>();
            parts.holo = World("Holo", body.transform).AddComponent<SpriteRenderer>();
            body.AddComponent<BoxCollider2D>().isTrigger = true;
            body.AddComponent<Task>().activateMode = World("Highlight", body.transform, 0, 0, false);
            return body;
        }

        static SpriteRenderer Part(string name, GameObject player, bool skin = false, bool active = true)
        {
            SpriteRenderer sprite = World(name, player.transform, 0, 0, active).AddComponent<SpriteRenderer>();
            if (skin) sprite.gameObject.AddComponent<Skin>();
            return sprite;
        }

        static GameObject PlayerPrefab(GameObject ghost)
        {
            GameObject p = PlayerLoop.Asset(World("Player", null));
            p.tag = "Player";
            p.layer = LayerMask.NameToLayer("Player");
            p.AddComponent<SpriteRenderer>();
            p.AddComponent<Animator>();
            p.AddComponent<Rigidbody2D>();
            p.AddComponent<BoxCollider2D>().enabled = false;
            p.AddComponent<AudioSource>();
            PlayerMovement m = p.AddComponent<PlayerMovement>();
            p.AddComponent<PlayerAction>();
            m.myData = new PlayerData("", "", false, "", 0, "", 0, "0", "0", "0", "0");
            m.movementSpeed = 3;
            m.glasses = Part("Glasses", p, true).gameObject;
            m.defaultGlass = Part("DefaultGlass", p).gameObject;
            m.hatsSprite = Part("Hats", p, true);
            m.hats = m.hatsSprite.gameObject;
            m.pantSprite = Part("Pants", p, true);
            m.pants = m.pantSprite.gameObject;
            m.bodySprite = Part("BodyWear", p, true);
            m.bodyWear = m.bodySprite.gameObject;
            m.namePlate = World("NamePlate", p.transform);
            m.namePlate.AddComponent<TextMeshPro>();
            m.namePlate.AddComponent<NamePlate>();
            m.ghost = ghost;
            m.killRange = World("KillRange", p.transform, 0, 0, false);
            m.killRange.AddComponent<BoxCollider2D>().isTrigger = true;
            m.killRange.AddComponent<Kill>();
            m.wallPhysic = World("WallPhysic", p.transform);
            m.killingsource = World("KillSound", p.transform).AddComponent<AudioSource>();
            m.interactObject = World("Interact", p.transform);
            m.interactObject.AddComponent<BoxCollider2D>().isTrigger = true;
            m.interactObject.AddComponent<Interact>();
            GameObject laser = World("IntroLaser", p.transform);
            laser.AddComponent<AudioSource>();
            laser.AddComponent<IntroFun>();
            Set(m, "introLaser", laser);
            m.myIcon = Part("Icon", p);
            m.minimapIcon = World("MinimapIcon", p.transform);
            m.shadow = Part("Shadow", p).gameObject;
            m.maskLight = World("MaskLight", p.transform);
            m.maskLight.AddComponent<MeshFilter>();
            m.maskLight.AddComponent<FieldofView>().layerMask = 1 << WallLayer;
            m.playerVision = World("Vision", p.transform, 0, 0, false);
            FieldOfView2 view = m.playerVision.AddComponent<FieldOfView2>();
            view.viewMeshfilter = m.playerVision.AddComponent<MeshFilter>();
            view.viewRadius = 17.96f;
            view.meshResloution = 0.5f;
            view.edgeResolveItteration = 4;
            view.edgeDstThreshhold = 0.5f;
            view.targetMask = 1 << p.layer;
            view.obstacleMask = 1 << WallLayer;
            m.ventGuyAnim = Part("VentGuy", p).gameObject;
            Set(m, "ventGuyGlass", Part("VentGuyGlass", p));
            m.arrowTotask = World("Arrow", p.transform, 0, 0, false);
            m.arrowTotask.AddComponent<SpriteRenderer>();
            m.arrowTotask.AddComponent<Pointer>().player = m;
            m.checkSorting = World("CheckSorting", p.transform, 0, 0, false);
            m.checkSorting.tag = "Player";
            m.checkSorting.AddComponent<BoxCollider2D>().isTrigger = true;
            m.checkSorting.AddComponent<CheckSorting>();
            m.deadCharacter = Part("DeadCharacter", p, false, false);
            m.glassesDeadCharacter = Part("DeadGlasses", m.deadCharacter.gameObject);
            GameObject sensor = World("ImposterSensor", p.transform);
            sensor.AddComponent<BoxCollider2D>().isTrigger = true;
            sensor.AddComponent<Imposter>();
            return p;
        }
    }
}
