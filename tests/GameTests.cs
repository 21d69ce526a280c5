// Jobs 18 to 20, 22 to 27, 29 to 31: the game scene as the start builds it, the local player
// against other players played through raw sockets, on the server stand-in.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Drives the local player through Do commands and other players through FakePlayer sockets,
    /// then waits with Until or Frames before asserting on the scene.
    /// </summary>
    public class GameTests : SceneTest
    {
        static PlayerMovement Me { get { return Manager.Instance.mainPlayer; } }
        /// <summary>
        /// Matches by the id the server gave the FakePlayer and returns null until the game has
        /// spawned that player, so tests wait for a non-null result first.
        /// </summary>
        static PlayerMovement Of(FakePlayer fake) { return Manager.Instance.players.Find(p => p.myData.id == fake.Data.id); }
        /// <summary>
        /// Finds the meeting card whose player has the fake's id, or null when no card matches.
        /// </summary>
        static PlayerCard Card(FakePlayer fake) { return Manager.Instance.MeetingPanel.GetComponent<Meeting>().playerPanels.Find(c => c.player.myData.id == fake.Data.id); }

        /// <summary>
        /// A socket event's arguments arrive as a JSON array, and only the first argument is parsed
        /// with JsonUtility into T.
        /// </summary>
        static T Data<T>(Newtonsoft.Json.Linq.JArray data) { return JsonUtility.FromJson<T>(data[0].ToString()); }

        /// <summary>
        /// The vote travels inside the voter's whole PlayerData: its vote field is set to the voted
        /// player's id, then the data is sent as the vote event.
        /// </summary>
        static void Vote(FakePlayer voter, FakePlayer voted)
        {
            voter.Data.vote = voted.Data.id;
            voter.Emit("vote", JsonUtility.ToJson(voter.Data));
        }

        [Fact]
        public void TheLocalPlayerAppearsWithItsSkinsAndOthersComeAndGoWithTheLog()
        {
            // Set before entering so the local player spawns wearing the cap, and 0.2 s later the
            // hat's Skin must carry that tag and an animator.
            SkinsManager.hatNumber = "cap";
            PlayerMovement me = Enter();
            Frames(0.2f);
            Assert.Equal("cap", me.hats.GetComponent<Skin>().skin.tag);
            Assert.True(me.hats.GetComponent<Skin>().animator != null);
            // Alone in the room the lobby shows 1/10 and the admin panel, while a player who joins
            // after must not be admin.
            Assert.Equal(("1/10", true), (Text("Lobby/Players"), Active("Lobby/AdminPanel")));
            FakePlayer bob = Fake().Join(me.myData.roomId, "Bob");
            Assert.False(bob.Data.admin);
            // The joiner counts only after its ping at (3, 1) arrives, and its join is logged with
            // its name and join action text.
            bob.Ping(3, 1);
            Assert.True(Until(() => Manager.Instance.players.Count == 2));
            Assert.True(Printed("LogLine(Clone)/Name = Bob") && Printed("Action = متصل شد"));
            // A remote player's data must have isPlayer false.
            Assert.False(Find("@Bob").GetComponent<PlayerMovement>().myData.isPlayer);
            Assert.Equal("2/10", Text("Lobby/Players"));
            // Closing the fake's socket must count as leaving: the list drops back to one and the
            // leave action text is logged.
            bob.Dispose();
            Assert.True(Until(() => Manager.Instance.players.Count == 1));
            Assert.True(Printed("Action = خارج شد"));
        }

        [Theory]
        [InlineData("wrong", "WrongCode")]
        [InlineData("full", "RoomFull")]
        [InlineData("started", "MatchStarted")]
        public void ARefusedJoinReturnsToTheMenuWithItsError(string room, string error)
        {
            // NOSUCH matches no room and gives WrongCode. The other cases need a real room of
            // capacity 2 filled by two players, and for the started case the host also starts the
            // match.
            string code = "NOSUCH";
            if (room != "wrong")
            {
                FakePlayer host = Fake().Host("Host", 2);
                Fake().Join(host.RoomId, "Second");
                if (room == "started") host.Emit("start");
                code = host.RoomId;
            }
            // Marks the terms as read, as ReadTerms does in the menu flow, so the refused join
            // lands on the notifications, which CheckNotif2 and isBanned then step through to the
            // error.
            PlayerPrefs.SetInt("haveRead", 1);
            ToGame(code);
            Assert.True(Until(() => PlayerLoop.SceneIndex == 0 && Active("Notifications/News")));
            Do("call SocketIOComponent.CheckNotif2");
            Do("call SocketIOComponent.isBanned");
            Assert.True(Active("Canvas/" + error));
        }

        [Fact]
        public void TheJoystickMovesThePlayerAndOthersFollowTheirPings()
        {
            PlayerMovement me = Enter();
            FakePlayer bob = Fake().Join(me.myData.roomId, "Bob");
            // The joystick held fully right for 1 s must move the player about 3 units (2.7 to
            // 3.3), facing right, with the camera following on x.
            float x = me.transform.position.x;
            Do("press Joystick 100 0");
            Frames(1f);
            Do("release Joystick");
            Assert.InRange(me.transform.position.x - x, 2.7f, 3.3f);
            Assert.False(me.mainSprite.flipX);
            Assert.Equal(me.transform.position.x, Camera.main.transform.position.x, 3);
            // The last ping the joiner received must put the local player more than 2.5 units
            // right of the start, so movement reaches the others.
            Assert.True(Until(() => Data<PlayerData>(bob.Next("ping", bob.Count("ping") - 1)).x > x + 2.5f));
            Do("press Joystick -100 0");
            Frames(0.2f);
            Do("release Joystick");
            Assert.True(me.mainSprite.flipX);

            // Ping(5, 2) spawns the remote player, and its IntroFunction is called before the next
            // ping moves it.
            bob.Ping(5, 2);
            Assert.True(Until(() => Of(bob) != null));
            Frames(0.1f);
            Do("call @Bob/IntroLaser:IntroFun.IntroFunction");
            bob.Ping(8, 2);
            // Once the data says x = 8 the transform eases toward it rather than jumping: 0.3 s
            // later it sits between 6 and 7.9.
            Assert.True(Until(() => Of(bob).myData.x == 8));
            Frames(0.3f);
            Assert.InRange(Of(bob).transform.position.x, 6f, 7.9f);
            Assert.Equal("Bob", Of(bob).namePlate.GetComponent<TMPro.TextMeshPro>().text);

            // The remote player is placed higher (y 2) than the local one (y 1), and once their
            // CheckSorting colliders touch its sprite must take sorting order 9.
            me.transform.position = new Vector3(0, 1, 0);
            Of(bob).transform.position = new Vector3(0, 2, 0);
            Do("touch @me/CheckSorting @Bob/CheckSorting");
            Frames(0.1f);
            Assert.Equal(9, Of(bob).mainSprite.sortingOrder);
        }

        [Fact]
        public void CrewSeesTheirRoleTasksAndArrow()
        {
            // As crew the local player gets the researcher banner, 12 tasks each with a line in
            // the task list, and the arrow aimed at the nearest task.
            Match(imposter: false);
            Assert.True(Active("Canvas/ResearcherBanner"));
            Assert.False(Active("Canvas/RoleReveal"));
            Assert.Equal(12, Me.playerTasks.Count);
            Assert.Equal(12, Find("TaskList/Descriptions").transform.childCount);
            Assert.Equal("Fill the engine's tank", Me.playerTasks.First(t => t.taskPlace.name == "FuelTask").taskPlace.GetComponent<Task>().taskdescription.GetComponent<Text>().text);
            Assert.Equal(Nearest(), Me.arrowTotask.GetComponent<Pointer>().target);
            Assert.True(Active("Gameplay/UseButton") && !Active("Gameplay/KillButton"));
            Assert.True(Manager.Instance.inAction);
            // The meeting cooldown starts with the match, and after 0.5 s the minimap button and
            // its electricity button can be used.
            Assert.True(Manager.Instance.uiInstance.meetCooldown.startTimer);
            Frames(0.5f);
            Assert.True(Active("Gameplay/MinimapButton") && Find("Minimap/ElectricityButton").GetComponent<Button>().interactable);
        }

        [Fact]
        public void AnImposterSeesTheKillButtonLockedAndSabotagesFromTheMap()
        {
            // As imposter there are no tasks, and the kill locker reads 9 after 0.5 s, so the kill
            // cooldown counts down from about 10 s.
            Match(imposter: true);
            Assert.True(Active("Canvas/ImposterBanner"));
            Assert.True(Active("Gameplay/KillButton") && Active("Gameplay/VentButton"));
            Assert.Equal(0, Me.playerTasks.Count);
            Frames(0.5f);
            Assert.Equal("9", Text("KillButtonLocker1/Seconds"));
            // With nothing to use nearby the use button is in Sabotage mode and opens the minimap.
            Assert.Equal(PlayerMovement.Actions.Sabotage, Manager.Instance.useButton.activity);
            Do("press UseButton");
            Assert.True(Active("Canvas/Minimap"));
            // The first tap changes nothing, while the same tap after 10 s turns the lights off,
            // so sabotage waits out its own period.
            Do("tap Minimap/ElectricityButton");
            Assert.False(Manager.Instance.electricOff);
            Frames(10f);
            Do("tap Minimap/ElectricityButton");
            Assert.True(Until(() => Manager.Instance.electricOff));
        }

        [Fact]
        public void AnImposterKillsWithTheButtonAndTheKillingBlow()
        {
            // With 4 players, 10.5 s clears the kill cooldown, and touching the first fake with
            // KillRange makes the kill button available.
            Match(imposter: true, players: 4);
            Frames(10.5f);
            Do("touch @me/KillRange @Fake0");
            Frames(0.1f);
            Assert.True(Manager.Instance.killButton.availableToUse);
            Do("press KillButton");
            // The kill goes through the server: a different fake receives a kill event whose
            // victim id is the first fake's.
            Assert.Equal(fakes[0].Data.id, Data<PlayerMovement.killingID>(fakes[1].Next("kill")).id);
            Assert.True(Of(fakes[0]).myData.isDead);
            Assert.True(Manager.Instance.killButton.GetComponent<Cooldown>().startTimer);
            // KillingBlow, called here by hand, tags the victim Dead, and a Body clone appears by
            // the next frame.
            Do("call @me:PlayerMovement.KillingBlow");
            Assert.Equal("Dead", Of(fakes[0]).tag);
            Frames(0.1f);
            Assert.NotNull(GameObject.Find("Body(Clone)"));
        }

        [Fact]
        public void AKilledPlayerBecomesAGhostAndSeesItsKiller()
        {
            // A crew match in which a fake reports a kill naming the local player, so the relayed
            // event must mark the local player dead.
            Match(imposter: false, players: 4);
            FakePlayer imposter = fakes[2];
            imposter.Emit("kill", JsonUtility.ToJson(new PlayerMovement.killingID { killerID = imposter.Data.id, id = Me.myData.id }));
            Assert.True(Until(() => Me.myData.isDead));
            Frames(0.1f);
            Assert.True(Active("Canvas/KilledBy") && Active("Canvas/DeadBanner") && Active("@me/DeadCharacter"));
            // The killer panel takes that player's name and colour from its data.
            Assert.Equal("Fake3", Find("KilledBy/KillerName").GetComponent<TMPro.TextMeshProUGUI>().text);
            Assert.Equal(Of(imposter).myData.color, Find("KilledBy/Killer").GetComponent<Image>().color);
            Assert.NotNull(GameObject.Find("Body(Clone)"));
            // As a ghost the vision has no black mask, Find throws ArgumentException when nothing
            // matches, and the others' mask sits at y -3.7.
            Assert.True(Active("VisionAll"));
            Assert.Throws<System.ArgumentException>(() => Find("VisionAll/BlackMask1"));
            Assert.Equal(-3.7f, Find("VisionAll/OthersMask1").transform.localPosition.y);
        }

        [Fact]
        public void ReportingABodyCallsTheMeetingForAll()
        {
            // The body comes from a relayed kill, and the report button becomes available once the
            // Interact collider touches it.
            Match(imposter: false, players: 4);
            fakes[2].Emit("kill", JsonUtility.ToJson(new PlayerMovement.killingID { killerID = fakes[2].Data.id, id = fakes[0].Data.id }));
            Assert.True(Until(() => GameObject.Find("Body(Clone)") != null));
            Assert.False(Manager.Instance.reportButton.availableToUse);
            Do("touch @me/Interact Body(Clone)");
            Assert.True(Manager.Instance.reportButton.availableToUse);
            Do("press ReportButton");
            Assert.True(Active("Canvas/Meeting"));
            // Reporting sends a session event that another fake must receive, and the meeting
            // shows one card per player with the dead one darkened.
            fakes[1].Next("session");
            Frames(0.1f);
            Assert.Equal(4, Find("Meeting/Cards").transform.childCount);
            Assert.True(Card(fakes[0]).darkenground.activeSelf);
        }

        [Fact]
        public void TheEmergencyButtonCallsAMeetingOnlyOnceTheMeetCooldownIsOver()
        {
            // Inside the meet cooldown the emergency button is highlighted and puts the use button
            // in Meet mode, but a locker covers it and pressing opens nothing.
            Match(imposter: false);
            Do("touch @me/Interact EmergencyButton");
            Assert.Equal(PlayerMovement.Actions.Meet, Manager.Instance.useButton.activity);
            Assert.True(Active("EmergencyButton/Highlight"));
            Frames(0.1f);
            Assert.True(Active("Gameplay/MeetCooldownLocker1"));
            Do("press UseButton");
            Do("release UseButton");
            Assert.False(Active("Canvas/Meeting"));
            // Leaving the trigger sets the use button back to Idle and removes the locker. After
            // 10 s the cooldown is gone, and pressing opens the meeting and sends the caller's id
            // in the session event.
            Do("leave @me/Interact EmergencyButton");
            Frames(0.1f);
            Assert.Equal(PlayerMovement.Actions.Idle, Manager.Instance.useButton.activity);
            Assert.False(Manager.Instance.useButton.disabled || Active("Gameplay/MeetCooldownLocker1"));
            Frames(10f);
            Assert.False(Active("Gameplay/MeetCooldown"));
            Do("touch @me/Interact EmergencyButton");
            Do("press UseButton");
            Assert.True(Active("Canvas/Meeting"));
            Assert.Contains(Me.myData.id, fakes[0].Next("session")[0].ToString());
        }

        /// <summary>
        /// Starts a crew match and a meeting sent by a fake, and the vote buttons must show only
        /// after 15.1 s, past the discussion time.
        /// </summary>
        void Meeting(int players)
        {
            Match(imposter: false, players: players);
            fakes[0].Emit("session", JsonUtility.ToJson(fakes[0].Data));
            Assert.True(Until(() => Active("Canvas/Meeting")));
            Frames(15.1f);
            Assert.True(Active("Cards/PlayerCard(Clone)[1]/Vote"));
        }

        [Fact]
        public void VotesAreCountedAndTheMostVotedIsEjected()
        {
            // The local player votes for the card at index 3 and confirms, and the fakes vote by
            // event: the imposter ends with 2 votes (one the local player's) and the first fake
            // with 1.
            Meeting(4);
            FakePlayer imposter = fakes[2];
            Do("tap Cards/PlayerCard(Clone)[3]/Vote");
            Do("tap Meeting/Verify");
            Vote(fakes[0], imposter);
            Vote(fakes[1], fakes[0]);
            Assert.True(Until(() => Card(imposter).votes.Count == 2 && Card(fakes[0]).votes.Count == 1));
            Assert.Contains(Me.myData.id, Card(imposter).votes);
            // After 15.1 s of voting and 9 s more, the most voted is named. 3 s later that player
            // is dead, the meeting is closed, the meet cooldown runs again, and sessionEnd must
            // reach a fake.
            Frames(15.1f + 9f);
            Assert.True(Active("Meeting/WhoToKick"));
            Assert.Equal("Fake3", Text("WhoToKick/Name"));
            Frames(3f);
            Assert.True(Of(imposter).myData.isDead);
            Assert.False(Active("Canvas/Meeting"));
            Assert.True(Active("Gameplay/MeetCooldown"));
            fakes[0].Next("sessionEnd");
        }

        [Fact]
        public void ATieEjectsNobody()
        {
            // With three players each fake votes for the other and the local player abstains, a 1
            // to 1 tie, so nobody is named or killed.
            Meeting(3);
            Vote(fakes[0], fakes[1]);
            Vote(fakes[1], fakes[0]);
            Assert.True(Until(() => Card(fakes[0]).votes.Count == 1 && Card(fakes[1]).votes.Count == 1));
            Frames(15.1f + 9f);
            Assert.False(Active("Meeting/WhoToKick"));
            Frames(1f);
            Assert.False(Active("Canvas/Meeting"));
            Assert.True(Manager.Instance.players.All(p => !p.myData.isDead));
            fakes[0].Next("sessionEnd");
        }

        [Fact]
        public void ChatLinesGoBothWaysWithoutDigitsAndTheOldestGoAfterTwentyFive()
        {
            // Send with empty input sends nothing, and typed digits are dropped, leaving "hi ", so
            // exactly one chat event reaches the other player.
            Match(imposter: false);
            FakePlayer other = fakes[0];
            Do("show Canvas/Chat");
            Do("tap Chat/Send");
            Do("type Chat/Input hi 42");
            Assert.Equal("hi ", Text("Chat/Input"));
            Do("tap Chat/Send");
            Assert.Equal("hi ", Data<myChat>(other.Next("chat")).content);
            Assert.Equal(1, other.Count("chat"));
            // Of 30 incoming lines the inbox keeps 24, the newest last.
            for (int i = 0; i < 30; i++) other.Emit("chat", JsonUtility.ToJson(new myChat { senderId = other.Data.id, content = "line " + i }));
            Chat chat = Manager.Instance.chat;
            Assert.True(Until(() => chat.inbox.Last().GetComponent<Messages>().content.text == "line 29"));
            Assert.Equal(24, chat.inbox.Count);
            Messages line = chat.inbox.Last().GetComponent<Messages>();
            // The sender's name shows with a leading colon. AreYouSure on a line opens the report
            // check, and confirming closes it and shows the report indicator.
            Assert.Equal(":Fake0", line.playerName.text);
            line.AreYouSure();
            Assert.True(Active("Canvas/VerifyReport"));
            Do("tap VerifyReport/Confirm");
            Assert.False(Active("Canvas/VerifyReport"));
            Assert.True(Active("Canvas/ReportIndicator"));
        }

        [Fact]
        public void AnImposterVentsBetweenVentsSeenByOthers()
        {
            // Both Interact and ImposterSensor touch VentA, which puts the sensor in Vent.
            // Pressing vent sends a vent event and snaps the player onto VentA, and EnterVent,
            // called by hand, opens the panel and arrows.
            Match(imposter: true);
            FakePlayer other = fakes[0];
            Do("touch @me/Interact VentA");
            Do("touch @me/ImposterSensor VentA");
            Assert.Equal(Imposter.Action.Vent, Find("@me/ImposterSensor").GetComponent<Imposter>().status);
            Do("press VentButton");
            other.Next("vent");
            Assert.Equal(Find("VentA").transform.position, Me.transform.position);
            Do("call @me:PlayerMovement.EnterVent");
            Assert.True(Active("Canvas/VentPanel") && Active("VentA/Arrows"));
            Assert.Equal(PlayerMovement.Actions.InsideVent, Manager.Instance.ventButton.activity);
            // The ToVentB arrow moves the player to VentB. Pressing again sends ventOut, and
            // ExitVault brings back the gameplay canvas with the button in Vent mode.
            Do("tap VentA/Arrows/ToVentB");
            Assert.Equal(Find("VentB").transform.position, Me.transform.position);
            Do("press VentButton");
            other.Next("ventOut");
            Do("call @me:PlayerMovement.ExitVault");
            Assert.True(Active("Canvas/Gameplay"));
            Assert.Equal(PlayerMovement.Actions.Vent, Manager.Instance.ventButton.activity);

            // Another player's vent event hides its name plate and places it at VentB, and ventOut
            // shows its sprite and name plate again.
            other.Ping(6, 0);
            other.Emit("vent", JsonUtility.ToJson(other.Data));
            Assert.True(Until(() => Of(other) != null && Of(other).inVent));
            Assert.False(Of(other).namePlate.activeSelf);
            Assert.Equal(Find("VentB").transform.position, Of(other).transform.position);
            other.Emit("ventOut", JsonUtility.ToJson(other.Data));
            Assert.True(Until(() => Of(other).mainSprite.enabled));
            Assert.True(Of(other).namePlate.activeSelf);
        }

        [Fact]
        public void LightsAndOxygenAreSabotagedForAllAndRepairedByTheirTasks()
        {
            // A lightOff from another player turns the lights off here, with a fix point on the
            // map and a warning.
            Match(imposter: false);
            FakePlayer imposter = fakes[0];
            imposter.Emit("lightOff", JsonUtility.ToJson(imposter.Data));
            Assert.True(Until(() => Manager.Instance.electricOff));
            Assert.True(Active("Map/LightsFix") && Active("Gameplay/LightWarning"));
            Do("touch @me/Interact LightsFix");
            Do("press UseButton");
            Frames(0.1f);
            // The panel's Lighter starts white and is gray after 1 s.
            Assert.Equal(Color.white, Find("LightsPanel/Lighter").GetComponent<Image>().color);
            Frames(1f);
            Assert.Equal(Color.gray, Find("LightsPanel/Lighter").GetComponent<Image>().color);
            // A relayed lightToggle sets switch 1's switchClick. The local taps are one on switch
            // 1 and then one on each of switches 1 to 5, six taps, so the other player must
            // receive lightToggle indices 0 to 5, and the lights come back within 0.6 s.
            imposter.Emit("lightToggle", JsonUtility.ToJson(new LightToggle.switchInfo { _id = "1", _toggle = true }));
            Assert.True(Until(() => Find("LightsPanel/Switch1").GetComponent<LightToggle>().switchClick));
            Do("tap LightsPanel/Switch1");
            for (int i = 1; i <= 5; i++) Do("tap LightsPanel/Switch" + i);
            imposter.Next("lightToggle", 5);
            Frames(0.6f);
            Assert.True(Until(() => !Manager.Instance.electricOff));
            Assert.False(Active("Map/LightsFix"));

            // o2Off starts the alert and the alarm sound. A wrong digit is cleared on Verify, and
            // the four digits entered next clear fix A, but the sabotage stays on until fix B.
            imposter.Emit("o2Off", JsonUtility.ToJson(imposter.Data));
            Assert.True(Until(() => Manager.Instance.o2start));
            Assert.True(Active("Canvas/O2Alert") && Manager.Instance.GetComponent<AudioSource>().isPlaying);
            Frames(1.3f);
            Do("touch @me/Interact O2FixA");
            Do("press UseButton");
            Do("call KeypadPanel:Code_Sabotage.textinput 9");
            Do("call KeypadPanel:Code_Sabotage.Verify");
            Assert.Equal("", Text("KeypadPanel/Typed"));
            foreach (char digit in "4271") Do("call KeypadPanel:Code_Sabotage.textinput " + digit);
            Do("call KeypadPanel:Code_Sabotage.Verify");
            Assert.True(Until(() => !Active("Map/O2FixA")));
            Assert.True(Manager.Instance.o2start);
            Frames(1.3f);
            Do("touch @me/Interact O2FixB");
            Do("press UseButton");
            Frames(0.1f);
            // Fix B is pressed with two hands, and after 3.1 s access is granted and the O2
            // sabotage ends.
            Do("press HandPanel/Hand");
            Do("press HandPanel/Hand(Clone)");
            Frames(3.1f);
            Assert.True(Active("HandPanel/Granted"));
            Assert.True(Until(() => !Manager.Instance.o2start));
            Assert.False(Active("Canvas/O2Alert"));
        }

        [Fact]
        public void VotingOutTheImposterWinsForTheCrew()
        {
            // killByVote on the only imposter ends the game with a crew victory, marking it dead
            // by vote, and the local player Tester is the only winner shown.
            Match(imposter: false);
            fakes[0].Emit("killByVote", JsonUtility.ToJson(fakes[0].Data));
            Assert.True(Until(() => Manager.Instance.gameEnded));
            Assert.True(Of(fakes[0]).diedByVote && Of(fakes[0]).myData.isDead);
            Assert.True(Active("Canvas/Victory") && !Active("Canvas/Gameplay"));
            Assert.Equal("Tester", Text("Winner1/Name"));
            Assert.False(Active("Victory/Winner2"));
        }

        [Fact]
        public void SoundIsMutedAndRestoredInTheGame()
        {
            // Here audio 1 means muted, so at entry every source is disabled. MuteAudio flips the
            // pref to 0, enabling all four and whitening the icon, and a second call disables them
            // again.
            PlayerPrefs.SetInt("audio", 1);
            PlayerMovement me = Enter();
            Assert.False(me.GetComponentInChildren<IntroFun>(true).GetComponent<AudioSource>().enabled);
            // True only when all four sources are enabled.
            bool Sounds() { return Manager.Instance.GetComponent<AudioSource>().enabled && me.GetComponent<AudioSource>().enabled && me.killingsource.enabled && Manager.Instance.uiInstance.uiSound.enabled; }
            Assert.False(Sounds());
            Do("call UIM.MuteAudio");
            Assert.Equal((0, true, Color.white), (PlayerPrefs.GetInt("audio"), Sounds(), Find("Gameplay/AudioIcon").GetComponent<Image>().color));
            Do("call UIM.MuteAudio");
            Assert.False(Manager.Instance.GetComponent<AudioSource>().enabled || me.killingsource.enabled);
            Assert.True(Manager.Instance.backgroundMusic.isPlaying);
            // music 1 means muted: MuteMusic stops the background music and a second call restarts
            // it.
            Do("call UIM.MuteMusic");
            Assert.Equal((1, false), (PlayerPrefs.GetInt("music"), Manager.Instance.backgroundMusic.isPlaying));
            Do("call UIM.MuteMusic");
            Assert.True(Manager.Instance.backgroundMusic.isPlaying);
        }

        [Fact]
        public void ThePaletteTakesAColourAndGivesTheLocalPlayerBack()
        {
            // GetColor takes the Blue swatch as the palette's selection. The test clears isPlayer
            // first so that ClosePanel can be seen setting it back to true.
            PlayerMovement me = Enter();
            Do("call ColorPallete.GetColor Colours/Blue");
            Assert.Equal(Color.blue, Find("Lobby/Colours").GetComponent<ColorPallete>().SelectedColor);
            me.myData.isPlayer = false;
            Do("call ColorPallete.ClosePanel");
            Assert.True(me.myData.isPlayer);
        }
    }
}
