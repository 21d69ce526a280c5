// Scene 0, "Intro": the menu. It holds the objects and references that the menu's scripts use,
// and the prefabs they clone (room entry, closet item, product, diamond card, notification).
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using RTLTMPro;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Builds scene 0 in one call; Program.cs registers Build as the "Intro" builder. Objects go
    /// under the canvas or into prefabs first, and the Store, Menu and Network objects come last,
    /// because their fields take references to everything built above them.
    /// </summary>
    public static class MenuScene
    {
        /// <summary>
        /// Many objects are handed to two scripts at once, so GetInfo, SocketIOComponent and
        /// CafeBazarShop share the same UI objects. Examples are the name field, the referral text,
        /// the terms panel and the main menu.
        /// </summary>
        public static void Build()
        {
            var camera = World("Main Camera", null, 0, 0).AddComponent<Camera>();
            camera.tag = "MainCamera";
            // The camera looks along +z, so z -10 puts it in front of the objects built at z 0.
            camera.transform.position = new Vector3(0, 0, -10);

            Transform canvas = Ui("Canvas", null).transform;
            canvas.tag = "Canvas";
            canvas.gameObject.AddComponent<Canvas>();

            // Loading and connection errors.
            GameObject loading = Ui("Loading", canvas, false);
            // Bar, Percent, Retry and ErrorLoading reach the socket at the end of Build as
            // loadingBar, connectionPercent, retryConnectionButton and errorLoading.
            Image loadingBar = Ui<Image>("Bar", loading.transform);
            Text percent = Label("Percent", loading.transform);
            GameObject retry = Ui("Retry", loading.transform, false);
            GameObject errorLoading = Ui("ErrorLoading", loading.transform, false);
            // ServerError and VersionError sit on the canvas, not under Loading. Unity hides every
            // child of an inactive parent, so they can show while Loading is hidden.
            GameObject serverError = Ui("ServerError", canvas, false);
            GameObject versionError = Ui("VersionError", canvas, false);

            // First run: name, then the terms.
            GameObject firstRun = Ui("FirstRun", canvas, false);
            // The first-run name input and its panel go to the socket as playerStartName and
            // startGameName.
            TMP_InputField startName = Ui<TMP_InputField>("NameInput", firstRun.transform);
            GameObject terms = Ui("Terms", canvas, false);
            // Both GetInfo (termsofService, termsPlayerName) and the socket (termsofService)
            // receive the same Terms panel.
            RTLTextMeshPro termsName = Ui<RTLTextMeshPro>("TermsName", terms.transform);

            // Main menu.
            GameObject mainMenu = Ui("MainMenu", canvas, false);
            // The main menu panel is built hidden, so everything under mm stays hidden until that
            // panel is shown.
            Transform mm = mainMenu.transform;
            // This one field becomes both menu.playerNameUi and socket.playerNameUi.
            TMP_InputField nameField = Ui<TMP_InputField>("Name", mm);
            // The referral label goes to the menu as referalCodeText and to the socket as
            // referalCode.
            Text coins = Label("Coins", mm), diamonds = Label("Diamonds", mm), referral = Label("ReferralCode", mm);
            Text gifts = Label("GiftCount", mm), online = Label("Online", mm);
            Image crown = Ui<Image>("Crown", mm);
            // The crown starts gray. The socket gets it as crownSkin.
            crown.color = Color.gray;
            GameObject gotSkin = Ui("GotSkin", mm, false), valuables = Ui("Valuables", mm, false);
            GameObject tutorialBadge = Ui("TutorialBadge", mm, false), presentBadge = Ui("PresentBadge", mm, false);
            // The music and audio buttons get an Image each and go to menu.musicButton and
            // menu.audioButton.
            GameObject music = Ui("MusicButton", mm), audio = Ui("AudioButton", mm);
            music.AddComponent<Image>();
            audio.AddComponent<Image>();
            var settings = Ui<Animator>("Settings", mm);
            // NameError hangs on the canvas rather than the hidden main menu, so showing it does
            // not depend on the main menu being shown.
            GameObject nameError = Ui("NameError", canvas, false);

            // Rooms, join by code, host.
            GameObject roomsPanel = Ui("Rooms", canvas, false);
            GameObject list = Ui("List", roomsPanel.transform);
            ((RectTransform)list.transform).sizeDelta = new Vector2(300, 75);
            GameObject noRoom = Ui("NoRoomFound", roomsPanel.transform, false);
            GameObject joinPanel = Ui("Join", canvas, false);
            InputField code = Ui<InputField>("Code", joinPanel.transform);
            Set(code.gameObject.AddComponent<toUpperCase>(), "inputField", code);
            GameObject joinError = Ui("JoinError", canvas, false), wrongCode = Ui("WrongCode", canvas, false);
            GameObject matchStarted = Ui("MatchStarted", canvas, false), roomFull = Ui("RoomFull", canvas, false);
            GameObject host = Ui("Host", canvas, false);
            Toggle privateGame = Ui<Toggle>("Private", host.transform);
            // The order sets the indices that menu.playerCount sees: index 0 reads "4", 1 reads
            // "6" and 2 reads "10". imposterCounts, which becomes menu.nofoziCount, likewise maps
            // 0 to "1" and 1 to "2".
            Text[] playerCounts = { Label("Players4", host.transform, "4"), Label("Players6", host.transform, "6"), Label("Players10", host.transform, "10") };
            Text[] imposterCounts = { Label("Imposters1", host.transform, "1"), Label("Imposters2", host.transform, "2") };
            GameObject loadingScreen = Ui("LoadingScreen", canvas, false);

            // Notifications.
            GameObject notifications = Ui("Notifications", canvas, false);
            Transform nt = notifications.transform;
            // News and Messages each get a Content child. The socket gets both the panel and its
            // content, as notifType1/notifType1_Content and notifType2/notifType2_Content.
            GameObject news = Ui("News", nt, false), newsContent = Ui("Content", news.transform);
            GameObject messages = Ui("Messages", nt, false), messagesContent = Ui("Content", messages.transform);
            // These become notifType3 (Ban), notifType4 (Update) and notifType5 (Web) on the
            // socket. Ban and Update also give their Text to the menu as banText and updateText.
            GameObject ban = Ui("Ban", nt, false), update = Ui("Update", nt, false), web = Ui("Web", nt, false);
            RTLTextMeshPro banText = Ui<RTLTextMeshPro>("Text", ban.transform), updateText = Ui<RTLTextMeshPro>("Text", update.transform);
            // The web view starts hidden inside the hidden Web panel. The socket gets it as
            // webView.
            SampleWebView webView = Ui<SampleWebView>("WebView", web.transform, false);

            // Shops.
            GameObject shop = Ui("Shop", canvas, false);
            GameObject clothes = Ui("Clothes", shop.transform), clothList = Ui("List", clothes.transform);
            // The clothes tab's loading overlay holds a spinner, a text and a hidden retry button.
            // Only the overlay itself is kept, as socket.loadingStore.
            GameObject loadingStore = Ui("Loading", clothes.transform, false);
            Ui("Spinner", loadingStore.transform);
            Label("Text", loadingStore.transform);
            Ui("Retry", loadingStore.transform, false);
            // The diamond shop starts hidden. Its inner List goes to the store as
            // diamondShopPanel, while the socket's field of the same name receives the Diamonds
            // panel itself.
            GameObject diamondShop = Ui("Diamonds", shop.transform, false), diamondList = Ui("List", diamondShop.transform);
            ShopSection section = shop.AddComponent<ShopSection>();
            Set(section, "clothSection", clothes);
            Set(section, "diamondSection", diamondShop);
            // The tabs are listed in the same order as the two sections set just above: clothes
            // first, then diamonds.
            Set(section, "buttons", new[] { Tab("ClothesTab", shop.transform), Tab("DiamondsTab", shop.transform) });
            Set(section, "deactive", Color.gray);
            GameObject areYouSure = Ui("AreYouSure", shop.transform, false), thanks = Ui("Thanks", shop.transform, false);
            // The featured item is filled in by hand: id "crown", price "50", currency "diamond".
            // Its price label and currency image hang under it.
            ClothItem featured = Ui<ClothItem>("Featured", clothes.transform);
            featured.id = "crown";
            featured.price = "50";
            featured.currencyType = "diamond";
            featured.priceTag = Label("Price", featured.transform);
            featured.currencyImage = Ui<Image>("Currency", featured.transform);
            // The three log labels are handed to the store as log1, log2 and log3.
            Text log1 = Label("Log1", diamondShop.transform), log2 = Label("Log2", diamondShop.transform), log3 = Label("Log3", diamondShop.transform);
            // Label takes no visibility argument here, so the Unbanned label is hidden right after
            // it is made. It goes to the socket as unbanedText.
            Text unbaned = Label("Unbanned", canvas);
            unbaned.gameObject.SetActive(false);

            // Wardrobe: each clothing list starts with its "none" entry.
            GameObject wardrobe = Ui("Wardrobe", canvas, false);
            Transform wt = wardrobe.transform;
            GameObject character = Ui("Character", wt);
            GameObject loadingWardrobe = Ui("Loading", wt, false);
            Ui("Spinner", loadingWardrobe.transform);
            Label("Text", loadingWardrobe.transform);
            Ui("Retry", loadingWardrobe.transform, false);
            WardropeItem wardrope = wardrobe.AddComponent<WardropeItem>();
            // Each pass wires three fields per part. For ("glass", "Glasses") it sets glassParent
            // to the Glasses list, mask to the worn "Default glass" under Character, and
            // defaultGlass to a separate prefab.
            foreach (var (part, listName) in new[] { ("hat", "Hats"), ("body", "Bodies"), ("pant", "Pants"), ("glass", "Glasses") })
            {
                GameObject parent = Ui(listName, wt);
                // The "None" image is created first, so it is the list's first child.
                Ui<Image>("None", parent.transform);
                Set(wardrope, part + "Parent", parent);
                GameObject worn = Ui("Default " + part, character.transform);
                worn.AddComponent<Image>();
                // The worn glasses go into the field named "mask"; every other part uses its own
                // name as the field name.
                Set(wardrope, part == "glass" ? "mask" : part, worn);
                // The fallback is a prefab with no parent, distinct from the worn object of the
                // same name under Character.
                GameObject fallback = PlayerLoop.Asset(Ui("Default " + part, null));
                fallback.AddComponent<Image>();
                // The field name is derived by capitalising the part's first letter: "pant" gives
                // "defaultPant".
                Set(wardrope, "default" + char.ToUpper(part[0]) + part.Substring(1), fallback);
            }
            // The tab order matches the loop's order: hats, bodies, pants, glasses.
            Set(wardrope, "buttons", new[] { Tab("HatsTab", wt), Tab("BodiesTab", wt), Tab("PantsTab", wt), Tab("GlassesTab", wt) });
            Set(wardrope, "deactive", Color.gray);

            // Tutorial.
            GameObject tutorial = Ui("Tutorial", canvas, false);
            TutorialSlide slides = tutorial.AddComponent<TutorialSlide>();
            // Only Slide1 starts visible; Slide2 and Slide3 are built hidden. The tutorial panel
            // itself is hidden and is also handed to the socket as tutorialSlides.
            Set(slides, "slides", new[] { Ui("Slide1", tutorial.transform), Ui("Slide2", tutorial.transform, false), Ui("Slide3", tutorial.transform, false) });
            Set(slides, "nextButton", Ui("Next", tutorial.transform));
            Set(slides, "previousButton", Ui("Previous", tutorial.transform));
            Set(slides, "mainMenu", mainMenu);
            Set(slides, "tutorialPanel", tutorial);
            Set(slides, "maxLength", Label("Max", tutorial.transform));
            Set(slides, "counter", Label("Counter", tutorial.transform));

            // Referral and sharing.
            GameObject invite = Ui("Invite", canvas, false);
            InputField friendCodeField = Ui<InputField>("FriendCode", invite.transform);
            // The assignment chain makes one new label serve both as the input field's
            // textComponent and as friendCode, which the socket gets as setFriendCode.
            Text friendCode = friendCodeField.textComponent = Label("Text", friendCodeField.transform);
            // SocialShare is added with no fields set.
            invite.AddComponent<SocialShare>();
            GameObject referFriend = Ui("ReferFriend", canvas, false), contactUs = Ui("ContactUs", canvas, false);
            // "Copied!" is a text prefab with no parent. The menu gets its Text as copied.
            Text copied = PlayerLoop.Asset(Ui("Copied", null)).AddComponent<Text>();
            copied.text = "Copied!";

            // Decoration.
            Ui<Clouds>("Cloud", canvas);
            // The inner Set's result is what the outer Set receives, so both values are set on the
            // PuffyCloud component. The plain Cloud keeps its defaults.
            Set(Set(Ui<Clouds>("PuffyCloud", canvas), "isPuffy", true), "speed", -100f);
            Set(Ui<Rotator>("Planet", canvas), "speed", 30f);

            // Prefabs that the scripts clone.
            GameObject roomEntry = PlayerLoop.Asset(Ui("Room", null));
            gameRoom entry = roomEntry.AddComponent<gameRoom>();
            // Each label is named after the field it fills, and the field gets the label's
            // GameObject, not its Text. For example, the label "joinedCount" goes into
            // joinedCount.
            foreach (string field in new[] { "roomCapacity", "joinedCount", "playerName", "imposterCounter", "number" })
                Set(entry, field, Label(field, roomEntry.transform).gameObject);
            entry.joinGameButton = Ui("JoinButton", roomEntry.transform);
            // The Full and Started markers start hidden; only JoinButton is visible.
            entry.gameisFull = Ui("Full", roomEntry.transform, false);
            entry.gamehasStarted = Ui("Started", roomEntry.transform, false);

            GameObject closetItem = PlayerLoop.Asset(Ui("ClosetItem", null));
            closetItem.AddComponent<Image>();
            // ClosetItem becomes socket.productPrefab, and the Product prefab below becomes
            // socket.productOnSalePrefab.
            closetItem.AddComponent<ClosetItem>().selectedColor = Color.green;

            GameObject product = PlayerLoop.Asset(Ui("Product", null));
            ProductInfo info = product.AddComponent<ProductInfo>();
            info.cloth = true;
            info.clothPrice = Label("Price", product.transform);
            info.productPriceInput = Label("FullPrice", product.transform);
            info.productNameInput = Ui<RTLTextMeshPro>("Name", product.transform);
            info.productDiscountRate = Label("DiscountRate", product.transform);
            info.productDiscountPriceText = Label("DiscountPrice", product.transform);
            // The discount rate and discounted price start hidden, as do the Line and Badge parts
            // below.
            info.productDiscountRate.gameObject.SetActive(false);
            info.productDiscountPriceText.gameObject.SetActive(false);
            info.currencyImage = Ui<Image>("Currency", product.transform);
            Set(info, "line", Ui("Line", product.transform, false));
            Set(info, "badge", Ui("Badge", product.transform, false));

            // The store gets the DiamondCard component of this prefab, not its GameObject, as
            // diamondCardSample.
            GameObject card = PlayerLoop.Asset(Ui("DiamondCard", null));
            DiamondCard diamondCard = card.AddComponent<DiamondCard>();
            diamondCard.priceText = Label("Price", card.transform);
            diamondCard.discountedPriceText = Label("DiscountedPrice", card.transform);
            diamondCard.discountRate = Label("DiscountRate", card.transform);
            diamondCard.titleText = Ui<RTLTextMeshPro>("Title", card.transform);
            Set(diamondCard, "line", Ui("Line", card.transform, false));
            Set(diamondCard, "discountTag", Ui("Tag", card.transform, false));

            GameObject notifPrefab = PlayerLoop.Asset(Ui("Notif", null));
            // The socket gets the Notif component as notificationObject.
            Notif notif = notifPrefab.AddComponent<Notif>();
            notif.title = Ui<RTLTextMeshPro>("Title", notifPrefab.transform);
            notif.text = Ui<RTLTextMeshPro>("Text", notifPrefab.transform);

            // The scripts.
            SkinsManager skinsManager = Assets.Skins();

            GameObject storeObject = World("Store", null);
            CafeBazarShop store = storeObject.AddComponent<CafeBazarShop>();
            store.log1 = log1; store.log2 = log2; store.log3 = log3;
            store.diamondCardSample = diamondCard;
            store.diamondShopPanel = diamondList;

            GameObject menuObject = World("Menu", null);
            // NotificationStore shares the Menu object with GetInfo but has no fields set here.
            menuObject.AddComponent<NotificationStore>();
            GetInfo menu = menuObject.AddComponent<GetInfo>();
            menu.notificationKey = Assets.NotificationKey;
            // The sound and the music each live on a child object of Menu with its own
            // AudioSource.
            Set(menu, "mainMenuSound", World("MenuSound", menuObject.transform).AddComponent<AudioSource>());
            menu.mainMenuMusic = World("MenuMusic", menuObject.transform).AddComponent<AudioSource>();
            Set(menu, "loadingScreen", loadingScreen);
            menu.playerNameUi = nameField;
            menu.error = nameError;
            menu.joinFriendError = joinError;
            menu.roomsPanel = roomsPanel; menu.joinPanel = joinPanel; menu.mainMenuPanel = mainMenu; menu.publicPanel = host;
            menu.serverId = code;
            menu.joinPrivateGameField = code;
            // Whenever the code field's value changes, it calls GetInfo.ToUpperCase with the field
            // as the argument.
            code.onValueChanged.AddPersistentListener(menu, "ToUpperCase", code);
            menu.musicButton = music; menu.audioButton = audio;
            menu.privateGame = privateGame;
            menu.termsPlayerName = termsName;
            menu.termsofService = terms;
            menu.playerCount = playerCounts;
            menu.nofoziCount = imposterCounts;
            menu.onlinePlayerCount = online;
            Set(menu, "referalCodeText", referral);
            menu.noRoomFound = noRoom;
            Set(menu, "copied", copied);
            Set(menu, "inviteFriendPanel", invite);
            Set(menu, "settingPanel", settings);
            Set(menu, "notifForTutorial", tutorialBadge);
            Set(menu, "notifForPresent", presentBadge);
            menu.selectedConfig = Color.green;
            Set(menu, "shopDiamondPanel", diamondShop);
            Set(menu, "closetPanel", wardrobe);
            Set(menu, "mainPanels", new[] { mainMenu, roomsPanel, joinPanel, host, wardrobe });
            menu.banText = banText; menu.updateText = updateText;
            Set(menu, "referFriendPanel", referFriend);
            Set(menu, "contactUsPanel", contactUs);

            GameObject network = World("Network", null);
            SocketIOComponent socket = network.AddComponent<SocketIOComponent>();
            socket.cafebazar = store;
            socket.playerNameUi = nameField;
            socket.rooms = roomEntry;
            socket.playerStartName = startName;
            socket.startGameName = firstRun;
            socket.listParent = list;
            socket.mainMenu = mainMenu;
            // The socket's mainMenu and activePanel both start as the main menu panel.
            socket.activePanel = mainMenu;
            socket.serverError = serverError;
            socket.loading = loading;
            socket.gameplayPanels = new[] { mainMenu, roomsPanel, joinPanel, host, shop, wardrobe };
            socket.termsofService = terms;
            socket.versionError = versionError;
            socket.store = "bazar";
            Set(socket, "setFriendCode", friendCode);
            socket.referalCode = referral;
            Set(socket, "wrongCode", wrongCode);
            Set(socket, "matchStartedError", matchStarted);
            Set(socket, "roomFullError", roomFull);
            Set(socket, "usersToGift", gifts);
            socket.menuInfo = menu;
            Set(socket, "crownSkin", crown);
            Set(socket, "gotSkinNotif", gotSkin);
            Set(socket, "notificationPanel", notifications);
            Set(socket, "notificationObject", notif);
            Set(socket, "notifType1", news);
            Set(socket, "notifType1_Content", newsContent);
            Set(socket, "notifType2_Content", messagesContent);
            Set(socket, "webView", webView);
            Set(socket, "notifType2", messages);
            Set(socket, "notifType3", ban);
            Set(socket, "notifType4", update);
            Set(socket, "notifType5", web);
            Set(socket, "valuableSection", valuables);
            Set(socket, "coinsText", coins);
            socket.diamondText = diamonds;
            Set(socket, "tutorialSlides", tutorial);
            socket.skinsManager = skinsManager;
            socket.clothShopPanel = clothList;
            socket.clothShopMainPanel = clothes;
            socket.mainShopPanel = shop;
            socket.diamondShopPanel = diamondShop;
            socket.wardropePanel = wardrobe;
            // Both wardrobe fields name the same Wardrobe panel.
            socket.wardropeObject = wardrobe;
            socket.productPrefab = closetItem;
            socket.productOnSalePrefab = product;
            socket.wardrope = wardrope;
            socket.characterDrope = character;
            socket.areYouSurePurchase = areYouSure;
            socket.thanksForPurchase = thanks;
            Set(socket, "loadingBar", loadingBar);
            Set(socket, "retryConnectionButton", retry);
            Set(socket, "connectionPercent", percent);
            Set(socket, "loadingStore", loadingStore);
            Set(socket, "loadingWardrope", loadingWardrobe);
            Set(socket, "unbanedText", unbaned);
            Set(socket, "errorLoading", errorLoading);
        }
    }
}
