// The game scene's tasks: TaskManager with its short tasks, each a place in the map whose panel
// (a prefab that the use button clones) carries CheckMiniGame and one mini-game; the sabotage
// repair places (lights, and two oxygen places), the security place and the electrical doors.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Builds the game scene's task objects. GameScene supplies the map, the canvas and the
    /// Manager.
    /// </summary>
    public static class TaskScene
    {
        public static void Build(Transform map, Transform canvas, Manager manager)
        {
            TaskManager taskManager = World("TaskManager", null).AddComponent<TaskManager>();
            // The list starts empty on each call, and the loop below fills it.
            taskManager.shortTask = new List<TaskManager.Task>();
            // The tuple's order sets each task's id and its spot on the map.
            var panels = new List<(string name, GameObject panel, string description)>
            {
                ("Fuel", Fuel(), "Fill the engine's tank"),
                ("FuelCan", Fueling(false), "Fill the fuel can"),
                ("Flowers", Fueling(true), "Water the flowers"),
                ("Trash", Trash(), "Empty the trash"),
                ("Download", Download(), "Download the data"),
                ("Virus", Virus(), "Kill the viruses"),
                ("Card", Card(), "Swipe your card"),
                ("Blocks", Blocks(), "Turn the blocks back"),
                ("Cage", Cage(), "Open the cage doors"),
                ("Capacitor", Capacitor(), "Charge the reservoir"),
                ("Broom", Broom(), "Sweep the rubbish away"),
                ("Charge", Charge(), "Collect the coins"),
            };
            for (int i = 0; i < panels.Count; i++)
            {
                // Column i % 6 gives x = -12 + 4.8 × column, from -12 up to 12. The first six
                // tasks sit at y 7 and the rest at y -7. For example, Card (i 6) lands at (-12,
                // -7) as "CardTask" with id 7.
                Task place = GameScene.Place(panels[i].name + "Task", map, -12 + 4.8f * (i % 6), i < 6 ? 7 : -7, "Task", false);
                place.taskPanel = panels[i].panel;
                // Ids start at 1, not 0.
                taskManager.shortTask.Add(new TaskManager.Task { id = i + 1, taskPlace = place.gameObject, taskDescription = panels[i].description });
            }

            // The lights fix uses the Lights panel. The O2 places use the Keypad panel at (10, 3)
            // and the Hands panel at (10, -3); only B sets up.
            Task lights = GameScene.Place("LightsFix", map, -10, 3, "Sabotage", false);
            lights.lightSabotage = true;
            lights.taskPanel = Lights(canvas);
            Task o2A = GameScene.Place("O2FixA", map, 10, 3, "Sabotage", false);
            o2A.o2Sabotage = true;
            o2A.O2place = "A";
            o2A.taskPanel = Keypad(canvas);
            Task o2B = GameScene.Place("O2FixB", map, 10, -3, "Sabotage", false);
            o2B.o2Sabotage = true;
            o2B.O2place = "B";
            o2B.up = true;
            o2B.taskPanel = Hands(canvas);
            // The manager gets the lights place as a one-item array and both O2 places as a
            // two-item array.
            manager.lightPlaces = new[] { lights.gameObject };
            manager.o2Places = new[] { o2A.gameObject, o2B.gameObject };

            Task security = GameScene.Place("SecurityDesk", map, -10, -3, "Security");
            // The security panel is built as a hidden canvas panel with sabotageTask set. Its
            // CheckMiniGame gets the lobby lights from manager.uiInstance and the desk as
            // taskPlace.
            security.taskPanel = Panel("SecurityPanel", canvas, true);
            security.taskPanel.tag = "Security";
            security.taskPanel.GetComponent<CheckMiniGame>().lights = manager.uiInstance.LightsLobby;
            security.taskPanel.GetComponent<CheckMiniGame>().taskPlace = security.gameObject;

            ElectricalDoor doors = World("ElectricalDoor", map, 0, -8).AddComponent<ElectricalDoor>();
            doors.activated = true;
            // The two doors sit at x -1 and x 1 relative to the ElectricalDoor at (0, -8), each
            // with its own Animator.
            doors.doors = new[] { World("DoorLeft", doors.transform, -1, 0), World("DoorRight", doors.transform, 1, 0) };
            foreach (GameObject door in doors.doors) door.AddComponent<Animator>();
        }

        /// <summary>A mini-game's panel with CheckMiniGame and a close button: a prefab, or a hidden
        /// panel of the scene for a sabotage.</summary>
        static GameObject Panel(string name, Transform canvas = null, bool sabotage = false, bool ui = true)
        {
            // With a canvas, the panel is a hidden object of the scene. Without one, it becomes a
            // prefab, made as a UI object or, when ui is false (only for Broom), as a world
            // object.
            GameObject panel = canvas != null ? Ui(name, canvas, false) : PlayerLoop.Asset(ui ? Ui(name, null) : World(name, null));
            CheckMiniGame check = panel.AddComponent<CheckMiniGame>();
            check.sabotageTask = sabotage;
            Button close = Ui<Button>("Close", panel.transform);
            // The close button calls ExitMiniGame by name on this panel's own CheckMiniGame.
            close.onClick.AddPersistentListener(check, "ExitMiniGame");
            check.closeButton = close.gameObject;
            return panel;
        }

        /// <summary>
        /// Unity clamps fillAmount to 0–1. Callers pass 1 for full and 0 for empty.
        /// </summary>
        static Image Fill(string name, Transform parent, float amount)
        {
            Image image = Ui<Image>(name, parent);
            image.fillAmount = amount;
            return image;
        }

        static GameObject Fuel()
        {
            GameObject panel = Panel("FuelPanel");
            EmptyingFuel game = panel.AddComponent<EmptyingFuel>();
            // The source starts full, while the tank and the three pipes start empty.
            game.fuel = Fill("Source", panel.transform, 1);
            game.objectToFuel = Fill("Tank", panel.transform, 0);
            game.pipeFuel = new[] { Fill("Pipe1", panel.transform, 0), Fill("Pipe2", panel.transform, 0), Fill("Pipe3", panel.transform, 0) };
            game.darkLight = Ui("DarkLight", panel.transform);
            return panel;
        }

        static GameObject Fueling(bool empty)
        {
            // The flag picks both the panel and the start state. With true it builds FlowersPanel
            // with the pipe full; with false it builds FuelCanPanel with the pipe empty. The hose
            // always starts at 0.
            GameObject panel = Panel(empty ? "FlowersPanel" : "FuelCanPanel");
            Fueling game = panel.AddComponent<Fueling>();
            game.emptyfuel = empty;
            game.pipePink = Fill("Pipe", panel.transform, empty ? 1 : 0);
            game.lolePink = Fill("Hose", panel.transform, 0);
            game.kidFlower = Ui("Flower", panel.transform);
            // The bloom starts hidden beside the visible flower. greenLight is set by name.
            game.completedFlower = Ui("Bloom", panel.transform, false);
            Set(game, "greenLight", Ui<Image>("Light", panel.transform));
            return panel;
        }

        static GameObject Trash()
        {
            GameObject panel = Panel("TrashPanel");
            EmptyingTrashes game = panel.AddComponent<EmptyingTrashes>();
            // The lever and the bin are Animators. The red bar starts empty.
            game.pullingDown = Ui<Animator>("Lever", panel.transform);
            game.vibrateTrash = Ui<Animator>("Bin", panel.transform);
            game.redBar = Fill("Bar", panel.transform, 0);
            return panel;
        }

        static GameObject Download()
        {
            GameObject panel = Panel("DownloadPanel");
            cheekMissionOfDownload game = panel.AddComponent<cheekMissionOfDownload>();
            // The title label is given the text "Download", and the bar starts empty.
            game.text = Label("Title", panel.transform, "Download");
            game.mainSlider = Fill("Bar", panel.transform, 0);
            game.percentage = Label("Percent", panel.transform);
            return panel;
        }

        static GameObject Virus()
        {
            GameObject panel = Panel("VirusPanel");
            VirusKilling game = panel.AddComponent<VirusKilling>();
            // The virus prefab is a world object tagged "miniCoin", with a sprite, a rigidbody, a
            // trigger collider, three palette colours and a "Core" child with its own sprite.
            GameObject virus = PlayerLoop.Asset(World("Virus", null));
            virus.tag = "miniCoin";
            virus.AddComponent<SpriteRenderer>();
            virus.AddComponent<Rigidbody2D>();
            virus.AddComponent<BoxCollider2D>().isTrigger = true;
            Virus part = virus.AddComponent<Virus>();
            part.pallets = new[] { Color.red, Color.green, Color.blue };
            part.child = World("Core", virus.transform);
            part.child.AddComponent<SpriteRenderer>();
            game.virus = virus;
            game.spawnPoints = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                game.spawnPoints[i] = Ui("Spawn" + (i + 1), panel.transform).transform;
                // The three spawn points sit at x -200, 0 and 200, at y -150, and each has
                // forceDir (0, 32).
                game.spawnPoints[i].localPosition = new Vector3(-200 + 200 * i, -150, 0);
                game.spawnPoints[i].gameObject.AddComponent<VirusPositions>().forceDir = new Vector2(0, 32);
            }
            game.parent = Ui("Field", panel.transform);
            // The score is a separate Text prefab, not a child of the panel. maxScore is 10.
            game.scoreText = PlayerLoop.Asset(Ui("Score", null));
            game.scoreText.AddComponent<Text>();
            game.maxScore = 10;
            Ui<BoxCollider2D>("Magnifier", panel.transform).gameObject.AddComponent<VirusMagnifier>();
            return panel;
        }

        static GameObject Card()
        {
            GameObject panel = Panel("CardPanel");
            swipeTask game = panel.AddComponent<swipeTask>();
            swipeCard card = Ui<swipeCard>("Card", panel.transform);
            // The card starts at (-300, -3), just below the Reader at (-300, 0), with its collider
            // disabled.
            card.transform.localPosition = new Vector3(-300, -3, 0);
            card.gameObject.AddComponent<BoxCollider2D>().enabled = false;
            card.pointToGo = Ui("Reader", panel.transform).transform;
            card.pointToGo.localPosition = new Vector3(-300, 0, 0);
            game.points = new swipePoint[3];
            for (int i = 0; i < 3; i++)
            {
                game.points[i] = Ui<swipePoint>("Point" + (i + 1), panel.transform);
                // The three swipe points sit at x -150, 0 and 150, each with a trigger collider.
                game.points[i].transform.localPosition = new Vector3(-150 + 150 * i, 0, 0);
                game.points[i].gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            }
            return panel;
        }

        static GameObject Blocks()
        {
            GameObject panel = Panel("BlocksPanel");
            manageBlouk game = panel.AddComponent<manageBlouk>();
            game.blocks = new GameObject[4];
            game.blockPlace = new List<GameObject>();
            for (int i = 0; i < 4; i++)
            {
                game.blocks[i] = Ui<Image>("Block" + (i + 1), panel.transform).gameObject;
                game.blocks[i].AddComponent<Rotat>();
                GameObject slot = Ui("Slot" + (i + 1), panel.transform);
                // The slots sit at x -150, -50, 50 and 150. Each block gets a Rotat.
                slot.transform.localPosition = new Vector3(-150 + 100 * i, 0, 0);
                game.blockPlace.Add(slot);
            }
            // Arrays are references, so trueBlack and blocks are one array, and a change through
            // either field shows in both.
            game.trueBlack = game.blocks;
            return panel;
        }

        static GameObject Cage()
        {
            GameObject panel = Panel("CagePanel");
            CageDoors game = panel.AddComponent<CageDoors>();
            game.doors = new GameObject[3];
            game.blackscreen = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // Only the first door and its dark screen start visible; doors 2 and 3 are built
                // hidden.
                game.doors[i] = Ui("Door" + (i + 1), panel.transform, i == 0);
                game.blackscreen[i] = Ui("Dark" + (i + 1), panel.transform, i == 0);
                Transform door = game.doors[i].transform;
                Transform left = Ui("Left", door).transform, right = Ui("Right", door).transform;
                left.localPosition = new Vector3(-150, 0, 0);
                right.localPosition = new Vector3(150, 0, 0);
                Marker marker = Ui<Marker>("Marker", door);
                marker.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
                marker.speed = 200;
                marker.startPoint = left;
                marker.endPoint = right;
                // Each marker has speed 200 and starts at its door's Left point (-150). The marker
                // and the target share the same Left and Right points, at ±150.
                marker.transform.localPosition = left.localPosition;
                Target target = Ui<Target>("Target", door);
                target.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
                target.startPoint = left;
                target.endPoint = right;
                // Each door's Door component gets that door's marker object.
                game.doors[i].AddComponent<Door>().Marker = marker.gameObject;
            }
            // A single Hit button serves all three doors and calls CageDoors.HitTarget.
            Ui<Button>("Hit", panel.transform).onClick.AddPersistentListener(game, "HitTarget");
            return panel;
        }

        static GameObject Capacitor()
        {
            GameObject panel = Panel("CapacitorPanel");
            cheekMissionOfCapacitor game = panel.AddComponent<cheekMissionOfCapacitor>();
            game.objects = new GameObject[3];
            game.positions = new List<RectTransform>();
            for (int i = 0; i < 3; i++)
            {
                game.objects[i] = Ui<Image>("Capacitor" + (i + 1), panel.transform).gameObject;
                RectTransform slot = (RectTransform)Ui("Socket" + (i + 1), panel.transform).transform;
                // The sockets sit at x -100, 0 and 100, at y 100.
                slot.anchoredPosition = new Vector2(-100 + 100 * i, 100);
                game.positions.Add(slot);
            }
            swipe_up reservoir = Ui<swipe_up>("Reservoir", panel.transform);
            reservoir.mainSlider = Ui<Slider>("Lever", panel.transform);
            reservoir.mainSlider.maxValue = 100;
            // The lever slider runs up to 100 and calls swipe_up.test whenever its value changes.
            // The Level mask below reads the same slider.
            reservoir.mainSlider.onValueChanged.AddPersistentListener(reservoir, "test");
            Set(Ui<slidablemask>("Level", panel.transform), "slider", reservoir.mainSlider);
            return panel;
        }

        static GameObject Broom()
        {
            GameObject panel = Panel("BroomPanel", null, false, false);
            panel.AddComponent<broom>();
            // The world panel is pushed to z 10. Its parts use world units rather than UI pixels.
            panel.transform.localPosition = new Vector3(0, 0, 10);
            for (int i = 0; i < 3; i++)
            {
                // The three rubbish pieces sit at x -2, 0 and 2, at y 1. Each is tagged "rubbish"
                // and has a rigidbody and a solid collider.
                GameObject rubbish = World("Rubbish" + (i + 1), panel.transform, -2 + 2 * i, 1);
                rubbish.tag = "rubbish";
                rubbish.AddComponent<Rigidbody2D>();
                rubbish.AddComponent<BoxCollider2D>();
                rubbish.AddComponent<Rubbish>();
            }
            GameObject bin = World("Bin", panel.transform, 0, -3);
            bin.AddComponent<BoxCollider2D>().isTrigger = true;
            // The bin at (0, -3) is a trigger with a Destroyer.
            bin.AddComponent<Destroyer>();
            GameObject floor = World("Floor", panel.transform, 0, -4);
            // The floor is a solid 10 × 1 collider at y -4 carrying DestroyTrashes.
            floor.AddComponent<BoxCollider2D>().size = new Vector2(10, 1);
            floor.AddComponent<DestroyTrashes>();
            GameObject brush = World("Brush", panel.transform, 3, 0);
            // The brush at (3, 0) is a trigger tagged "broom".
            brush.tag = "broom";
            brush.AddComponent<BoxCollider2D>().isTrigger = true;
            return panel;
        }

        static GameObject Charge()
        {
            GameObject panel = Panel("ChargePanel");
            panel.AddComponent<cheekMissionOfCharghesh>();
            for (int i = 0; i < 3; i++)
            {
                GameObject coin = Ui("Coin" + (i + 1), panel.transform);
                // The coins share the "miniCoin" tag with the virus prefab.
                coin.tag = "miniCoin";
                coin.AddComponent<BoxCollider2D>().isTrigger = true;
            }
            GameObject charger = Ui("Charger", panel.transform);
            // The charger is a trigger with a Destroyer.
            charger.AddComponent<BoxCollider2D>().isTrigger = true;
            charger.AddComponent<Destroyer>();
            return panel;
        }

        static GameObject Lights(Transform canvas)
        {
            GameObject panel = Panel("LightsPanel", canvas, true);
            LightOffTask game = panel.AddComponent<LightOffTask>();
            game.radar = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                GameObject s = Ui("Switch" + (i + 1), panel.transform);
                LightToggle toggle = s.AddComponent<LightToggle>();
                // The switches are numbered "1" to "5" through idCode.
                toggle.idCode = (i + 1).ToString();
                Set(toggle, "togglePosition", (RectTransform)Ui("Handle", s.transform).transform);
                RectTransform on = (RectTransform)Ui("On", s.transform).transform, off = (RectTransform)Ui("Off", s.transform).transform;
                // The handle's two stops sit 30 above and 30 below the switch. OffLight starts
                // visible and OnLight hidden.
                on.anchoredPosition = new Vector2(0, 30);
                off.anchoredPosition = new Vector2(0, -30);
                Set(toggle, "onPosition", on);
                Set(toggle, "offPosition", off);
                Set(toggle, "onRadar", Ui("OnLight", s.transform, false));
                Set(toggle, "offRadar", Ui("OffLight", s.transform));
                Set(toggle, "lightSound", s.AddComponent<AudioSource>());
                // radar holds the switch objects themselves, in id order.
                game.radar[i] = s;
            }
            game.indicator = Ui("Indicator", panel.transform);
            Lighter lighter = Ui<Lighter>("Lighter", panel.transform);
            lighter.gameObject.AddComponent<Image>();
            // The Lighter gets an Image and starts with lightOn set.
            lighter.lightOn = true;
            return panel;
        }

        static GameObject Keypad(Transform canvas)
        {
            GameObject panel = Panel("KeypadPanel", canvas, true);
            panel.AddComponent<AudioSource>();
            Code_Sabotage game = panel.AddComponent<Code_Sabotage>();
            // The typed text and the code label are set by name as inputfield and codefield.
            // setCode is assigned a fixed string.
            Set(game, "inputfield", Label("Typed", panel.transform));
            Set(game, "codefield", Label("Code", panel.transform));
            game.setCode = "4271";
            return panel;
        }

        static GameObject Hands(Transform canvas)
        {
            GameObject panel = Panel("HandPanel", canvas, true);
            HandDownSabotage game = panel.AddComponent<HandDownSabotage>();
            // The panel's own hand, and the prefab of the one that Start places at the second hand.
            Ui<Image>("Hand", panel.transform).gameObject.AddComponent<Hand>();
            GameObject hand = PlayerLoop.Asset(Ui<Image>("Hand", null).gameObject);
            hand.AddComponent<Hand>();
            Set(game, "hand", hand);
            GameObject handPos = Ui("SecondHand", panel.transform);
            // The SecondHand marker sits 120 below the panel's centre.
            handPos.transform.localPosition = new Vector3(0, -120, 0);
            Set(game, "handPos", handPos);
            // The two lights and the Granted and Rejected results all start hidden.
            game.light_down = Ui("LightDown", panel.transform, false);
            game.light_up = Ui("LightUp", panel.transform, false);
            game.granted = Ui("Granted", panel.transform, false);
            game.rejected = Ui("Rejected", panel.transform, false);
            Set(game, "sound", panel.AddComponent<AudioSource>());
            return panel;
        }
    }
}
