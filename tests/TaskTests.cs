// Job 21 (tasks and mini-games), 28 (vision; death vision in GameTests): a crew member's tasks in the game scene as the start
// builds it, each played through its panel's CheckMiniGame to the end.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Example;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts a two-player match in which the local player is crew and fakes[0] is the
    /// hosting imposter. It then plays one task panel to its end. With twelve tasks per crew
    /// member, finishing one leaves 11.
    /// </summary>
    public class TaskTests : SceneTest
    {
        /// <summary>
        /// Read anew on each use, because every test builds a fresh scene with its own manager.
        /// </summary>
        static PlayerMovement Me { get { return Manager.Instance.mainPlayer; } }

        public TaskTests() { Match(imposter: false); }

        /// <summary>Walks to the task's place and presses use; the panel that opens.</summary>
        static GameObject Open(string place)
        {
            // Moving onto the place and touching its Interact collider puts the task in reach.
            // Pressing and releasing use then opens the panel, and one short frame step lets it
            // appear before activeTask is read.
            Me.transform.position = Find("Map/" + place).transform.position;
            Do("touch @me/Interact " + place);
            Do("press UseButton");
            Do("release UseButton");
            Frames(0.1f);
            return Me.activeTask;
        }

        /// <summary>
        /// Checks everything one finished task changes, in the order it happens. First the panel's
        /// completed flag and the TaskCompleted banner. Then the imposter's socket must receive the
        /// task event. After 1.3 seconds the panel is expected closed, the place hidden, the task
        /// gone from the list and the arrow moved to the nearest remaining place.
        /// </summary>
        void Done(string place, GameObject panel)
        {
            Assert.True(panel.GetComponent<CheckMiniGame>().gameCompleted);
            Assert.True(Active("Canvas/TaskCompleted"));
            // Keeps the engine running until the server relays the finished task to the other
            // player.
            fakes[0].Next("task");
            Frames(1.3f);
            Assert.False(panel.activeSelf);
            Assert.False(Active("Map/" + place));
            Assert.DoesNotContain(Me.playerTasks, t => t.taskPlace.name == place);
            Assert.Equal(Nearest(), Me.arrowTotask.GetComponent<Pointer>().target);
            Assert.Equal(11, Find("TaskList/Descriptions").transform.childCount);
            // One task out of twelve is 8.33 percent, shown as 8%. Until is used because the bar
            // may update only after the server answers.
            Assert.True(Until(() => Text("TaskBar/Percent") == "8%"));
        }

        [Fact]
        public void FuelFillsThePipesThenTheTank()
        {
            // Pumps for a second, then stops. Two seconds after stopping, the first pipe is
            // expected empty again. A further 6.6 seconds of pumping must fill the tank.
            GameObject panel = Open("FuelTask");
            Do("call FuelPanel(Clone):EmptyingFuel.StartFuel");
            Frames(1f);
            Do("call FuelPanel(Clone):EmptyingFuel.StopFuel");
            Frames(2f);
            Assert.Equal(0f, Find("FuelPanel(Clone)/Pipe1").GetComponent<Image>().fillAmount);
            Do("call FuelPanel(Clone):EmptyingFuel.StartFuel");
            Frames(6.6f);
            Assert.Equal(1f, Find("FuelPanel(Clone)/Tank").GetComponent<Image>().fillAmount);
            Done("FuelTask", panel);
        }

        [Fact]
        public void TheFuelCanFillsInFiveSeconds()
        {
            // Not done at 4.5 seconds but done by 5.1, so the can takes about five seconds.
            GameObject panel = Open("FuelCanTask");
            Do("call FuelCanPanel(Clone):Fueling.fueling");
            Frames(4.5f);
            Assert.False(panel.GetComponent<CheckMiniGame>().gameCompleted);
            Frames(0.6f);
            Done("FuelCanTask", panel);
        }

        [Fact]
        public void TheFlowersAreWateredByEmptyingThePipe()
        {
            // After 5.1 seconds the bloom is expected shown in place of the flower.
            GameObject panel = Open("FlowersTask");
            Do("call FlowersPanel(Clone):Fueling.fueling");
            Frames(5.1f);
            Assert.True(Active("FlowersPanel(Clone)/Bloom") && !Active("FlowersPanel(Clone)/Flower"));
            Done("FlowersTask", panel);
        }

        [Fact]
        public void TheTrashEmptiesWhileTheLeverIsHeld()
        {
            // Starting sets the lever animator's Trash flag. One second of holding, then two
            // seconds released, leaves the task open. A further 1.6 seconds of holding finishes
            // it.
            GameObject panel = Open("TrashTask");
            Do("call TrashPanel(Clone):EmptyingTrashes.trashing");
            Assert.True(Find("TrashPanel(Clone)/Lever").GetComponent<Animator>().GetBool("Trash"));
            Frames(1f);
            Do("call TrashPanel(Clone):EmptyingTrashes.stopTrashing");
            Frames(2f);
            Assert.False(panel.GetComponent<CheckMiniGame>().gameCompleted);
            Do("call TrashPanel(Clone):EmptyingTrashes.trashing");
            Frames(1.6f);
            Done("TrashTask", panel);
        }

        [Fact]
        public void TheDownloadTakesTenSecondsAndAClosedPanelLeavesTheTask()
        {
            // Five seconds shows 50%, so the full download takes ten seconds. Closing the panel
            // returns to gameplay with the task still listed.
            GameObject panel = Open("DownloadTask");
            Do("call DownloadPanel(Clone):cheekMissionOfDownload.Download");
            Frames(5f);
            Assert.Equal("50%", Text("DownloadPanel(Clone)/Percent"));
            Do("tap DownloadPanel(Clone)/Close");
            Assert.False(panel.activeSelf);
            Assert.True(Active("Map/DownloadTask") && Active("Canvas/Gameplay"));
            Assert.Contains(Me.playerTasks, t => t.taskPlace.name == "DownloadTask");
            Frames(4.1f);
            // Unity's bool conversion of an object is false once it is destroyed, so 4.1 seconds
            // after closing the panel must be gone.
            Assert.False(panel);

            panel = Open("DownloadTask");
            // A reopened panel is a new one with its bar at zero, so the earlier progress is not
            // kept and all ten seconds are needed again.
            Assert.Equal(0f, Find("DownloadPanel(Clone)/Bar").GetComponent<Image>().fillAmount);
            Do("call DownloadPanel(Clone):cheekMissionOfDownload.Download");
            Frames(10.2f);
            Done("DownloadTask", panel);
        }

        [Fact]
        public void ASabotageOrAMeetingClosesAnOpenTaskAndLeavesIt()
        {
            // The imposter's lightOff event must close an open panel while the task place stays on
            // the map. The session event must do the same.
            GameObject panel = Open("TrashTask");
            fakes[0].Emit("lightOff", JsonUtility.ToJson(fakes[0].Data));
            Assert.True(Until(() => !panel.activeSelf));
            Assert.True(Active("Map/TrashTask"));
            fakes[0].Emit("lightOn", JsonUtility.ToJson(fakes[0].Data));
            Assert.True(Until(() => !Manager.Instance.electricOff));
            // Leaving the trigger first makes the next touch inside Open a fresh entry.
            Do("leave @me/Interact TrashTask");
            panel = Open("TrashTask");
            fakes[0].Emit("session", JsonUtility.ToJson(fakes[0].Data));
            Assert.True(Until(() => !panel.activeSelf));
            Assert.Contains(Me.playerTasks, t => t.taskPlace.name == "TrashTask");
        }

        [Fact]
        public void TenVirusesTappedKillTheVirusAndTheMagnifierEnlargesThem()
        {
            // Steps in 0.2-second frames, at most 200 of them, until ten viruses are tapped. The
            // magnifier is retried on each found virus until one's scale doubles.
            GameObject panel = Open("VirusTask");
            VirusKilling game = panel.GetComponent<VirusKilling>();
            bool magnified = false;
            for (int i = 0; i < 200 && game.score < 10; i++)
            {
                Frames(0.2f);
                GameObject virus = GameObject.FindWithTag("miniCoin");
                if (virus == null) continue;
                if (!magnified)
                {
                    float size = virus.transform.localScale.x;
                    Do("touch VirusPanel(Clone)/Magnifier " + virus.Path());
                    magnified = virus.transform.localScale.x == size * 2;
                }
                PlayerLoop.PointerDown(virus, virus.transform.position);
            }
            Frames(0.1f);
            Assert.True(magnified);
            // The score text is expected to begin with 10/10 once the tenth virus is tapped.
            Assert.StartsWith("10/10", game.text.GetComponent<Text>().text);
            Done("VirusTask", panel);
        }

        [Fact]
        public void TheCardMustPassItsPointsInOrder()
        {
            // Pressing the card should bring it onto the reader within half a second.
            GameObject panel = Open("CardTask");
            Do("press CardPanel(Clone)/Card");
            Frames(0.5f);
            Assert.Equal(Find("CardPanel(Clone)/Reader").transform.position, Find("CardPanel(Clone)/Card").transform.position);
            // Touching the points out of order (2, 1, 3) must not finish the swipe.
            foreach (string point in new[] { "Point2", "Point1", "Point3" }) Do("touch CardPanel(Clone)/Card CardPanel(Clone)/" + point);
            Assert.False(panel.GetComponent<swipeTask>().gameFinished);
            foreach (string point in new[] { "Point1", "Point2", "Point3" })
            {
                // Each point is left before it is touched, so every touch counts as a new entry,
                // this time in the order 1, 2, 3.
                Do("leave CardPanel(Clone)/Card CardPanel(Clone)/" + point);
                Do("touch CardPanel(Clone)/Card CardPanel(Clone)/" + point);
            }
            Assert.True(panel.GetComponent<swipeTask>().gameFinished);
            Done("CardTask", panel);
        }

        [Fact]
        public void TheBlocksAreTurnedBackAQuarterAtATime()
        {
            // At least one block must start turned. Each tap is expected to set the block's
            // rotation to its quarter count times 90 degrees, and it is tapped until that block
            // reports aligned.
            GameObject panel = Open("BlocksTask");
            Rotat[] blocks = panel.GetComponentsInChildren<Rotat>();
            Assert.Contains(blocks, b => !b.cheek);
            foreach (Rotat block in blocks)
                while (!block.cheek)
                {
                    // Checked before every tap, so completion can come only after the last block
                    // is aligned.
                    Assert.False(panel.GetComponent<CheckMiniGame>().gameCompleted);
                    Do("tap " + block.gameObject.Path());
                    Assert.Equal(block.a * 90f, block.transform.eulerAngles.z, 1);
                }
            Frames(0.1f);
            Done("BlocksTask", panel);
        }

        [Fact]
        public void EachCageDoorOpensOnlyWhenItsMarkerIsOnTarget()
        {
            // The marker is expected to move by itself over half a second. A hit while it is off
            // target leaves the first door shut. Then each door in turn opens only after its
            // marker touches its target.
            GameObject panel = Open("CageTask");
            Vector3 start = Find("CagePanel(Clone)/Door1/Marker").transform.position;
            Frames(0.5f);
            Assert.NotEqual(start, Find("CagePanel(Clone)/Door1/Marker").transform.position);
            Do("tap CagePanel(Clone)/Hit");
            Assert.True(Active("CagePanel(Clone)/Door1"));
            for (int door = 1; door <= 3; door++)
            {
                Do("touch CagePanel(Clone)/Door" + door + "/Marker CagePanel(Clone)/Door" + door + "/Target");
                Do("tap CagePanel(Clone)/Hit");
                Assert.False(Active("CagePanel(Clone)/Door" + door));
            }
            Frames(0.1f);
            Done("CageTask", panel);
        }

        [Fact]
        public void TheReservoirLeverPulledToTheTopChargesTheCapacitors()
        {
            // Sliding to 50 raises the reservoir to y 50 and moves the level, but does not finish
            // the task. Sliding to 100 finishes it and locks the lever.
            GameObject panel = Open("CapacitorTask");
            Vector3 level = Find("CapacitorPanel(Clone)/Level").transform.position;
            Do("slide CapacitorPanel(Clone)/Lever 50");
            Assert.False(panel.GetComponent<CheckMiniGame>().gameCompleted);
            Assert.Equal(50f, Find("CapacitorPanel(Clone)/Reservoir").GetComponent<RectTransform>().anchoredPosition.y);
            Assert.NotEqual(level, Find("CapacitorPanel(Clone)/Level").transform.position);
            Do("slide CapacitorPanel(Clone)/Lever 100");
            Assert.False(Find("CapacitorPanel(Clone)/Lever").GetComponent<Slider>().interactable);
            Done("CapacitorTask", panel);
        }

        [Fact]
        public void TheBroomTaskEndsWhenNoRubbishIsLeft()
        {
            // The panel hangs under the camera. A drag to screen point (960,540) is expected to
            // put the rubbish at the camera's x.
            GameObject panel = Open("BroomTask");
            Assert.Equal(Camera.main.transform, panel.transform.parent);
            PlayerLoop.Drag(Find("BroomPanel(Clone)/Rubbish1"), new Vector2(960, 540));
            Assert.Equal(Camera.main.transform.position.x, Find("BroomPanel(Clone)/Rubbish1").transform.position.x, 2);
            Do("touch BroomPanel(Clone)/Rubbish1 BroomPanel(Clone)/Bin");
            Do("leave BroomPanel(Clone)/Rubbish1 BroomPanel(Clone)/Bin");
            // Rubbish2 touches the floor rather than the bin, and the task is still open
            // afterwards. It ends only once Rubbish3 is dropped in the bin.
            Do("touch BroomPanel(Clone)/Rubbish2 BroomPanel(Clone)/Floor");
            Frames(0.1f);
            Assert.False(panel.GetComponent<CheckMiniGame>().gameCompleted);
            Do("touch BroomPanel(Clone)/Rubbish3 BroomPanel(Clone)/Bin");
            Do("leave BroomPanel(Clone)/Rubbish3 BroomPanel(Clone)/Bin");
            Frames(0.1f);
            Done("BroomTask", panel);
        }

        [Fact]
        public void ChargingEndsWhenEveryCoinIsTaken()
        {
            // Each of the three coins touches and leaves the charger. The task must stay open
            // until the third one.
            GameObject panel = Open("ChargeTask");
            for (int coin = 1; coin <= 3; coin++)
            {
                Assert.False(panel.GetComponent<CheckMiniGame>().gameCompleted);
                Do("touch ChargePanel(Clone)/Coin" + coin + " ChargePanel(Clone)/Charger");
                Do("leave ChargePanel(Clone)/Coin" + coin + " ChargePanel(Clone)/Charger");
                Frames(0.1f);
            }
            Done("ChargeTask", panel);
        }

        [Fact]
        public void SecurityShowsTheWholeMapUntilItCloses()
        {
            // The desk swaps the player's own vision for the whole-map view. Closing the panel
            // swaps it back.
            Open("SecurityDesk");
            Assert.True(Active("Canvas/SecurityPanel") && Active("Canvas/SecurityLight1") && Active("VisionAll"));
            Assert.False(Me.playerVision.activeSelf);
            Do("tap SecurityPanel/Close");
            Assert.False(Active("Canvas/SecurityPanel") || Active("VisionAll"));
            Assert.True(Me.playerVision.activeSelf);
            Frames(15f);
            Assert.True(Find("ElectricalDoor/DoorLeft").GetComponent<Animator>().GetBool("OpenDoor"));
        }

        [Fact]
        public void VisionStopsAtWallsAndChatHidesIt()
        {
            // Standing at (0,1), the straight-up ray of the redrawn view mesh must stop at 7.5,
            // well short of the 17.96 radius restored after chat. The mask light is expected to
            // reach 8.5. Opening chat sets the view radius to zero.
            Me.transform.position = new Vector3(0, 1, 0);
            Frames(0.1f);
            Me.playerVision.GetComponent<FieldOfView2>().drawFieldOfView();
            Vector3[] view = Me.playerVision.GetComponent<MeshFilter>().mesh.vertices;
            Assert.True(view.Length > 181);
            Assert.Equal(7.5f, view.Where(v => System.Math.Abs(v.x) < 0.01f && v.y > 0).Max(v => v.y), 1);
            Assert.Contains(Me.maskLight.GetComponent<MeshFilter>().mesh.vertices, v => System.Math.Abs(v.y - 8.5f) < 0.01f);
            Do("show Canvas/Chat");
            Assert.Equal(0f, Me.playerVision.GetComponent<FieldOfView2>().viewRadius);
            Do("hide Canvas/Chat");
            Assert.Equal(17.96f, Me.playerVision.GetComponent<FieldOfView2>().viewRadius);
        }
    }
}
