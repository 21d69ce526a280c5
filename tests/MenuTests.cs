// Jobs 1 to 17: the menu scene as the start builds it, against the server stand-in.
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : SceneTest
    {
        /// <summary>
        /// Searches inactive objects too, so it finds UI in closed panels, and First throws if
        /// nothing matches.
        /// </summary>
        static T First<T>(System.Func<T, bool> which) where T : Object { return Object.FindObjectsOfType<T>(true).First(which); }

        /// <summary>
        /// Reads the server's user record for a device id over HTTP and blocks on the result so the
        /// steps stay in order.
        /// </summary>
        JObject Profile(string device)
        {
            using (var http = new HttpClient())
                return JObject.Parse(http.GetStringAsync(server.Http + "/user?uniqueId=" + device).Result);
        }

        [Fact]
        public void ConnectingFillsTheLoadingBarAndShowsTheProfile()
        {
            Menu();
            // Each loading step prints its percent. A new profile shows 100 coins, 60 diamonds and
            // 0 gifts, and its referral code must match the server's.
            foreach (string percent in new[] { "10%", "50%", "70%", "100%" }) Assert.True(Printed("Percent = " + percent));
            Assert.Equal("100", Text("MainMenu/Coins"));
            Assert.Equal("60", Text("MainMenu/Diamonds"));
            Assert.Equal(Profile(PlayerLoop.DeviceId)["referral_code"].ToString(), Text("MainMenu/ReferralCode"));
            Assert.Equal("0", Text("MainMenu/GiftCount"));
            Assert.Equal(Color.white, Find("MainMenu/Crown").GetComponent<Image>().color);
        }

        [Fact]
        public void ARefusedConnectionShowsTheVersionErrorAndRetryConnects()
        {
            // Port 1 on the loopback refuses the connection, which gives the version error with
            // the network object off. Pointing back at the server and retrying reaches the news.
            GetInfo.socketAddress = "ws://127.0.0.1:1";
            PlayerPrefs.SetInt("haveRead", 1);
            PlayerLoop.LoadScene(0);
            Assert.True(Until(() => Active("Canvas/VersionError")));
            Assert.False(Find("Network").activeSelf);
            GetInfo.socketAddress = server.Socket;
            Do("call SocketIOComponent.retry");
            Assert.True(Until(() => Active("Notifications/News")));
        }

        [Fact]
        public void NotificationsShowNewsThenMessagesThenTheMenu()
        {
            Menu();
            // The news shows 2 cards. CheckNotif2 moves on to the messages and isBanned to the
            // main menu, and retry returns to the news.
            Assert.Equal(2, Find("News/Content").transform.childCount);
            Do("call SocketIOComponent.CheckNotif2");
            Assert.True(Active("Notifications/Messages"));
            Assert.Equal("Welcome to the game", Find("Messages/Content").GetComponentInChildren<Notif>().text.text);
            Do("call SocketIOComponent.isBanned");
            Assert.True(Active("Canvas/MainMenu"));
            Do("call SocketIOComponent.retry");
            Assert.True(Until(() => Active("Notifications/News")));
            // Fetched again, the list is read afresh: two more cards beside the first fetch's two, not four.
            Assert.Equal(4, Find("News/Content").transform.childCount);
        }

        [Theory]
        [InlineData("banned-device", "Ban", "You are banned until the fine is paid")]
        [InlineData("old-device", "Update", "A new version is out: please update")]
        [InlineData("web-device", "Web", "")]
        public void ABanAnUpdateOrAWebPageStopsBeforeTheMenu(string device, string panel, string text)
        {
            // These device ids are banned, outdated or given a web page, and each stops at its own
            // panel instead of the main menu. The web case has no text: its view object must exist
            // and be gone after CloseHtml.
            PlayerLoop.DeviceId = device;
            Menu();
            Do("call SocketIOComponent.CheckNotif2");
            Do("call SocketIOComponent.isBanned");
            Assert.True(Active("Notifications/" + panel));
            Assert.False(Active("Canvas/MainMenu"));
            if (text != "") Assert.Equal(text, Text(panel + "/Text"));
            else
            {
                Assert.NotNull(GameObject.Find("WebViewObject"));
                Do("call SocketIOComponent.CloseHtml");
                Frames(0.1f);
                Assert.Null(GameObject.Find("WebViewObject"));
            }
        }

        [Fact]
        public void FirstRunAsksForANameOfThreeLettersThenTheTerms()
        {
            // A two-letter name is refused and the panel stays. The third letter makes "Ali",
            // which shows in the terms and the menu, and ReadTerms stores haveRead 1 and opens the
            // menu.
            Menu(firstRun: true);
            Do("call SocketIOComponent.CheckNotif2");
            Do("call SocketIOComponent.isBanned");
            Do("type FirstRun/NameInput Al");
            Do("call GetInfo.StartNameSet");
            Assert.True(Active("Canvas/FirstRun"));
            Do("type FirstRun/NameInput i");
            Do("call GetInfo.StartNameSet");
            Assert.False(Active("Canvas/FirstRun"));
            Assert.Equal("Ali", Text("Terms/TermsName"));
            Assert.Equal("Ali", Text("MainMenu/Name"));
            Do("call GetInfo.ReadTerms");
            Assert.True(Active("Canvas/MainMenu"));
            Assert.Equal(1, PlayerPrefs.GetInt("haveRead"));
            Do("call SocketIOComponent.GoDiamondShop");
            Assert.True(Active("Shop/Diamonds") && !Active("Canvas/MainMenu"));
        }

        [Fact]
        public void AnEmptyNameShowsTheErrorAndAGivenOneIsUploaded()
        {
            // An empty name shows NameError instead of the menu. A typed name is uploaded, so the
            // profile's name becomes Zed, and is stored in PlayerPrefs.
            MainMenu("");
            Do("call GetInfo.CheckName");
            Assert.True(Active("Canvas/NameError"));
            Assert.False(Active("Canvas/MainMenu"));
            Do("type MainMenu/Name Zed");
            Do("call GetInfo.CheckName");
            Assert.True(Until(() => Profile(PlayerLoop.DeviceId)["name"].ToString() == "Zed"));
            Assert.Equal("Zed", PlayerPrefs.GetString("playerName"));
        }

        [Fact]
        public void TheOnlineCountComesEveryTenSeconds()
        {
            MainMenu();
            // The online count is empty until the first 10 s tick and then counts at least this
            // player.
            Assert.Equal("", Text("MainMenu/Online"));
            Frames(10.5f);
            Assert.True(Until(() => Text("MainMenu/Online") != ""));
            Assert.True(int.Parse(Text("MainMenu/Online")) >= 1);
        }

        [Fact]
        public void TheRoomListShowsOpenFullAndStartedRoomsAndJoinsAnOpenOne()
        {
            // A full room of capacity 2 holding two players, and a started room. Next waits for
            // the start echo so the room has started before the list is asked for. The open lobby
            // is not created by the test.
            FakePlayer full = Fake().Host("Full room", 2);
            Fake().Join(full.RoomId, "Second");
            FakePlayer started = Fake().Host("Started room");
            Fake().Join(started.RoomId, "Other");
            started.Emit("start");
            started.Next("start");
            MainMenu();
            Do("call GetInfo.GetRooms");
            Assert.True(Active("Canvas/Rooms"));
            Assert.True(Until(() => SocketIOComponent.instance.gameRooms.Count >= 4));
            // Looks a card up by the room name on its playerName text, hidden cards included.
            gameRoom Room(string name) => First<gameRoom>(r => r.playerName.GetComponent<Text>().text == name);
            Assert.True(Room("Open lobby").joinGameButton.activeSelf);
            Assert.False(Room("Full room").joinGameButton.activeSelf);
            Assert.True(Room("Full room").gameisFull.activeSelf);
            Assert.True(Room("Started room").gamehasStarted.activeSelf);
            // Listing again must leave the count the same rather than adding copies, and after 1.1
            // s the no-room notice stays hidden.
            int listed = SocketIOComponent.instance.gameRooms.Count;
            Do("call GetInfo.GetRooms");
            Assert.True(Until(() => SocketIOComponent.instance.gameRooms.Count == listed));
            Frames(1.1f);
            Assert.False(Active("Rooms/NoRoomFound"));

            // Joining stores ALPHA as roomId and loads scene 1 with the local player in that room.
            Room("Open lobby").JoinGame();
            Assert.Equal("ALPHA", PlayerPrefs.GetString("roomId"));
            Assert.True(Until(() => PlayerLoop.SceneIndex == 1 && Manager.Instance.mainPlayer != null));
            Assert.Equal("ALPHA", Text("Lobby/RoomCode"));
        }

        [Fact]
        public void HostingAPrivateGameTakesItsSettingsAndDropsSkinsNotOwned()
        {
            // Choosing private, 6 players and 2 imposters stores roomPrivate 1 and marks the
            // chosen count green.
            MainMenu("Hosty");
            Do("call GetInfo.JoinPublic");
            Do("tap Host/Private");
            Do("call GetInfo.HostGame");
            Do("call GetInfo.SetPlayerCount Host/Players6");
            Do("call GetInfo.SetNofoziCount Host/Imposters2");
            Do("call GetInfo.SetDefaultHostGame");
            Assert.Equal(1, PlayerPrefs.GetInt("roomPrivate"));
            Assert.Equal(Color.green, Find("Host/Players6").GetComponent<Text>().color);
            // A crown the new profile doesn't own is set before the start and arrives in the game
            // as None.
            PlayerPrefs.SetString("hatNumber", "crown");
            Do("call GetInfo.StartGame");
            Assert.True(Until(() => PlayerLoop.SceneIndex == 1 && Manager.Instance.mainPlayer != null));
            Assert.Equal("None", SkinsManager.hatNumber);
            Assert.Equal(("6", "2"), (Text("Lobby/Capacity"), Text("Lobby/Imposters")));
            string code = Text("Lobby/RoomCode");
            // Room codes are five capital letters.
            Assert.Matches("^[A-Z]{5}$", code);
            // A separate client asks for the room list and waits 0.5 s for every reply, and none
            // may carry the private room's code.
            FakePlayer lister = Fake();
            lister.Emit("room");
            lister.Next("room", 1);
            Until(() => false, 0.5f);
            Assert.DoesNotContain(code, Enumerable.Range(0, lister.Count("room")).Select(i => lister.Next("room", i)[0]["id"].ToString()));
        }

        [Fact]
        public void JoiningByCodeNeedsFiveLettersInCapitals()
        {
            // Typing is upper-cased, so four letters give JoinError, and non-Latin letters are
            // dropped entirely. After the rooms are fetched, "alpha" becomes ALPHA, which
            // roomExists finds and the join loads into.
            MainMenu();
            Do("call GetInfo.JoinFriends");
            Do("type Join/Code abcd");
            Assert.Equal("ABCD", Text("Join/Code"));
            Do("call GetInfo.JoinFriendCode");
            Assert.True(Active("Canvas/JoinError"));
            Do("clear Join/Code");
            Do("type Join/Code آب");
            Assert.Equal("", Text("Join/Code"));
            Do("call GetInfo.GetRooms");
            Assert.True(Until(() => SocketIOComponent.instance.gameRooms.Count >= 2));
            Do("type Join/Code alpha");
            Assert.True(Find("Menu").GetComponent<GetInfo>().roomExists());
            Do("call GetInfo.JoinFriendCode");
            Assert.True(Active("Canvas/LoadingScreen"));
            Assert.True(Until(() => PlayerLoop.SceneIndex == 1 && Manager.Instance.mainPlayer != null));
            Assert.Equal("ALPHA", Manager.Instance.mainPlayer.myData.roomId);
        }

        [Fact]
        public void SettingsMuteAndOpenAndLeave()
        {
            MainMenu();
            // music 1 means muted: the music stops and its button turns gray. audio 1 disables the
            // menu sound, and a second call enables it again.
            AudioSource music = Find("MenuMusic").GetComponent<AudioSource>(), sound = Find("MenuSound").GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            Do("call GetInfo.MuteMusic");
            Assert.Equal((1, false), (PlayerPrefs.GetInt("music"), music.isPlaying));
            Assert.Equal(Color.gray, Find("MainMenu/MusicButton").GetComponent<Image>().color);
            Do("call GetInfo.MuteAudio");
            Assert.Equal((1, false), (PlayerPrefs.GetInt("audio"), sound.enabled));
            Do("call GetInfo.MuteAudio");
            Assert.True(sound.enabled);
            Do("call GetInfo.OpenSetting");
            Assert.True(Find("MainMenu/Settings").GetComponent<Animator>().GetBool("Open"));
            // The mail and web links show up as printed open-url lines, and exitGame sets
            // QuitRequested.
            Do("call GetInfo.sendMail");
            Do("call GetInfo.OpenWeb http://127.0.0.1/help");
            Assert.True(Printed("[open url] mailto:support@game-studio.example"));
            Assert.True(Printed("[open url] http://127.0.0.1/help"));
            Do("call GetInfo.exitGame");
            Assert.True(PlayerLoop.QuitRequested);
        }

        void OpenStore()
        {
            // Waits until all 5 products are listed, then a frame gap for their texts.
            Do("call NotificationStore.OpenStore");
            Assert.True(Until(() => Object.FindObjectsOfType<ProductInfo>().Length == 5));
            Frames(0.1f);
        }

        [Fact]
        public void TheClothesShopSellsForDiamondsAndSendsThePoorToTheDiamondShop()
        {
            MainMenu();
            OpenStore();
            // The crown shows a 20% discount at 40, and the cap has none at 20. Choosing the suit
            // leads to the diamond shop instead of buying.
            ProductInfo crown = First<ProductInfo>(p => p.productId == "crown"), cap = First<ProductInfo>(p => p.productId == "cap");
            Assert.Equal(("-20%", "40", true), (crown.productDiscountRate.text, crown.productDiscountPriceText.text, crown.productDiscountRate.gameObject.activeSelf));
            Assert.False(cap.productDiscountRate.gameObject.activeSelf);
            Assert.Equal("20", cap.clothPrice.text);
            First<ProductInfo>(p => p.productId == "suit").SetItem();
            Assert.True(Active("Shop/Diamonds"));
            Assert.False(Active("Shop/Clothes"));

            Do("show Shop/Clothes");
            // Buying the cap leaves 60 − 20 = 40 diamonds and destroys its card, so Unity's null
            // check is false, and the featured price shows 50.
            cap.SetItem();
            Assert.True(Active("Shop/AreYouSure"));
            Do("call SocketIOComponent.PurchaseItem");
            Assert.True(Until(() => Text("MainMenu/Diamonds") == "40"));
            Assert.False(cap);
            Assert.Equal("50", Text("Clothes/Featured/Price"));

            // The selected tab turns white and the other gray, and GoDiamondShop switches from
            // clothes to diamonds.
            Do("call ShopSection.selectedBtn Shop/DiamondsTab");
            Assert.Equal((Color.white, Color.gray), (Find("Shop/DiamondsTab").GetComponent<Image>().color, Find("Shop/ClothesTab").GetComponent<Image>().color));
            Do("call SocketIOComponent.GoDiamondShop");
            Assert.True(Active("Shop/Diamonds"));
            Assert.False(Active("Shop/Clothes"));
        }

        [Fact]
        public void TheDiamondShopListsPacksAndBuysNothingUnpaid()
        {
            MainMenu();
            // Two diamond packs load at the menu, and pack-500 shows -20% at 40000. An unpaid
            // purchase is logged, and a forged token is refused, leaving the diamonds at 60 and no
            // thanks panel.
            Assert.True(Until(() => Object.FindObjectsOfType<DiamondCard>(true).Length == 2));
            Do("show Canvas/Shop");
            Do("show Shop/Diamonds");
            Frames(0.1f);
            DiamondCard pack = First<DiamondCard>(c => c.id == "pack-500");
            Assert.Equal(("-20%", "40000"), (pack.discountRate.text, pack.discountedPriceText.text));
            pack.PurchaseItem();
            Assert.Equal("Purchase of diamonds_500 was not paid", Text("Diamonds/Log1"));
            SocketIOComponent.instance.StartCoroutine(SocketIOComponent.instance.Buy_Request_Corutine("pack-500", "forged"));
            Assert.True(Until(() => Printed("the purchase cannot be verified")));
            Assert.False(Active("Shop/Thanks"));
            Assert.Equal(60, (int)Profile(PlayerLoop.DeviceId)["diamond"]);
        }

        [Fact]
        public void TheFineIsFetchedAndUnpaidLeavesTheBan()
        {
            // A banned device is given the unban_fine card. The unpaid and forged paths both leave
            // the Unbanned panel hidden.
            PlayerLoop.DeviceId = "banned-device";
            Menu();
            Assert.True(Until(() => SocketIOComponent.instance.punishmentCard.sku == "unban_fine"));
            Do("call SocketIOComponent.UnbanMe");
            Assert.Equal("Purchase of unban_fine was not paid", Text("Diamonds/Log1"));
            SocketIOComponent.instance.StartCoroutine(SocketIOComponent.instance.UnbanRequest("fine-1", "forged"));
            Assert.True(Until(() => Printed("the purchase cannot be verified")));
            Assert.False(Active("Canvas/Unbanned"));
        }

        [Fact]
        public void TheWardrobeEquipsOwnedClothesRestoresThemAndResets()
        {
            // Buying the crown at its discounted 40 leaves 60 − 40 = 20 diamonds, and the
            // inventory then lists two hats.
            MainMenu();
            OpenStore();
            First<ProductInfo>(p => p.productId == "crown").SetItem();
            Do("call SocketIOComponent.PurchaseItem");
            Assert.True(Until(() => Text("MainMenu/Diamonds") == "20"));
            Do("show Canvas/Wardrobe");
            Do("call SocketIOComponent.getInventoryData");
            Assert.True(Until(() => Find("Wardrobe/Hats").transform.childCount == 2));
            Frames(0.1f);
            ClosetItem crown = First<ClosetItem>(c => c.id == "crown");
            // Equipping stores crown in PlayerPrefs and SkinsManager and puts its item on the
            // character, and CheckSkins must find the stored hat among the Hats.
            crown.EquipItem();
            Assert.Equal(("crown", "crown"), (PlayerPrefs.GetString("hatNumber"), SkinsManager.hatNumber));
            Assert.True(Find("Character/Crown Item(Clone)"));
            Assert.True(SocketIOComponent.instance.CheckSkins(Find("Wardrobe/Hats").transform, "hatNumber"));

            // ResetHat stores None and removes the item. Reopening the wardrobe with crown in
            // PlayerPrefs puts it back and marks its card green.
            Do("call WardropeItem.ResetHat");
            Frames(0.1f);
            Assert.Equal("None", PlayerPrefs.GetString("hatNumber"));
            Assert.False(GameObject.Find("Character/Crown Item(Clone)"));
            PlayerPrefs.SetString("hatNumber", "crown");
            Do("hide Canvas/Wardrobe");
            Do("show Canvas/Wardrobe");
            Frames(0.3f);
            Assert.True(GameObject.Find("Character/Crown Item(Clone)"));
            Assert.Equal(Color.green, crown.GetComponent<Image>().color);
            // The chosen wardrobe tab turns white and the others gray.
            Do("call WardropeItem.setColor Wardrobe/PantsTab");
            Assert.Equal((Color.white, Color.gray), (Find("Wardrobe/PantsTab").GetComponent<Image>().color, Find("Wardrobe/HatsTab").GetComponent<Image>().color));
        }

        [Fact]
        public void AReferralCodeGoesToTheFriendAndTheCodeIsCopiedAndShared()
        {
            // A new random device id gives a second profile. Entering its code here must raise
            // that friend's togift to 1.
            string friend = System.Guid.NewGuid().ToString("N");
            string code = Profile(friend)["referral_code"].ToString();
            MainMenu();
            Do("type Invite/FriendCode " + code);
            Do("call SocketIOComponent.SetReferral");
            Assert.True(Until(() => Profile(friend)["togift"].ToString() == "1"));

            Do("show Canvas/Invite");
            // Copying prints the code after "!! :" and shows a Copied popup that is gone within
            // 0.6 s, and sharing prints the code, a newline and the download address.
            Do("call GetInfo.CopyTextReferal");
            Assert.True(Printed("!! :" + Profile(PlayerLoop.DeviceId)["referral_code"]));
            Assert.True(Find("Invite/Copied(Clone)"));
            Frames(0.6f);
            Assert.Throws<System.ArgumentException>(() => Find("Invite/Copied(Clone)"));
            Do("call SocialShare.OnAndroidTextSharingClick");
            Frames(0.1f);
            Assert.True(Printed(Profile(PlayerLoop.DeviceId)["referral_code"] + "\nhttp://game-download.example/"));
        }

        [Fact]
        public void TheTutorialCountsItsSlidesBothWays()
        {
            MainMenu();
            // Three slides: at the first the Previous button is hidden, two Nexts give counter 3
            // with Next hidden and Slide3 shown, and going back gives 2. Opening stores Tutorial
            // 1.
            Do("call SocketIOComponent.OpenTutorial");
            Do("show Canvas/Tutorial");
            Assert.Equal(("/3", "1", false), (Text("Tutorial/Max"), Text("Tutorial/Counter"), Active("Tutorial/Previous")));
            Do("call TutorialSlide.NextSlide");
            Do("call TutorialSlide.NextSlide");
            Assert.Equal(("3", false, true), (Text("Tutorial/Counter"), Active("Tutorial/Next"), Active("Tutorial/Slide3")));
            Do("call TutorialSlide.PreviousSlide");
            Assert.Equal(("2", true, false), (Text("Tutorial/Counter"), Active("Tutorial/Next"), Active("Tutorial/Slide3")));
            Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        }

        [Fact]
        public void AReconnectRequestsAnAdThatEitherShowShows()
        {
            // retry asks for an ad, and its response, open and close are printed while RequestAD
            // returns to 0. Show then sets showAd to 1 with no error, and the network object stays
            // on.
            MainMenu();
            Do("call SocketIOComponent.retry");
            Assert.True(Until(() => Printed("onCloseAd")));
            Assert.True(Printed("on response ad-") && Printed("onOpenAd"));
            Assert.Equal(0, PlayerPrefs.GetInt("RequestAD"));
            Do("call SocketIOComponent.Show");
            Assert.True(Until(() => PlayerPrefs.GetInt("showAd") == 1));
            Assert.False(Printed("onError"));
            Assert.True(Find("Network").activeSelf);
        }

        [Fact]
        public void CloudsWrapAroundAndThePlanetTurns()
        {
            // Both clouds start past the left edge (-505 and -690), and after 1 s they are back on
            // the right (480 to 510 and 400 to 500), so they wrap. The planet turns 30° in that
            // second.
            Menu();
            RectTransform cloud = (RectTransform)Find("Canvas/Cloud").transform, puffy = (RectTransform)Find("Canvas/PuffyCloud").transform;
            cloud.anchoredPosition = new Vector2(-505, 0);
            puffy.anchoredPosition = new Vector2(-690, 0);
            float turned = Find("Canvas/Planet").transform.eulerAngles.z;
            Frames(1f);
            Assert.InRange(cloud.anchoredPosition.x, 480, 510);
            Assert.InRange(puffy.anchoredPosition.x, 400, 500);
            Assert.InRange(Find("Canvas/Planet").transform.eulerAngles.z - turned, 29.9f, 30.1f);
        }
    }
}
