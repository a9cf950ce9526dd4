// The start: does the engine's part. It builds the game's scene in code, as a scene file would
// hold it (objects, inspector values and button wiring), and hands it to the engine's console loop.
using System;
using System.Collections.Generic;
using LANRIDOR;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The argument is the PlayerPrefs file, by default PlayerPrefs.txt in the working folder.
    /// </summary>
    public static void Main(string[] args)
    {
        // Set before the scene is built, so any component that reads or writes prefs during its
        // lifecycle already sees the chosen file.
        PlayerPrefs.path = args.Length > 0 ? args[0] : "PlayerPrefs.txt";
        // Each line read from Console.In is one command, and the loop ends at the end of input or
        // at quit.
        Engine.Run(BuildScene(), Console.In);
    }

    /// <summary>
    /// The index of each name is cast to VideoTheme, both here and in
    /// CaptureVideoScreen.Initialize, so the order of the names must follow the enum's values.
    /// </summary>
    static readonly string[] themeNames = { "Gaming", "Music", "Cooking", "Travel", "Pets", "Science", "Sports", "Comedy", "Beauty", "Tech", "Pranks" };

    /// <summary>
    /// The scene's root comes back inactive; activating it starts the game.
    /// </summary>
    public static GameObject BuildScene()
    {
        // While the root is inactive, nothing below it is active in the hierarchy. No Awake,
        // OnEnable or Start runs until Engine.Start activates the finished scene.
        GameObject scene = Make("Scene", null, false);
        Transform root = scene.transform;

        BalanceSheet balanceSheet = Add<BalanceSheet>("BalanceSheet", root);
        balanceSheet.baseCloudData = new BalanceSheet.BaseCloudData();
        Add<BalanceLoader>("BalanceLoader", root);
        // In this program the ads component reports its SDK ready during the first frame.
        // Listeners added before then are called in that frame, and listeners added later are
        // called at once.
        Add<GBNHZinit>("Ads", root);
        Add<CountOpenTheme>("CountOpenTheme", root);
        GameManager gm = Add<GameManager>("GameManager", root);
        UIController ui = Add<UIController>("UIController", root);
        VideoController videos = Add<VideoController>("VideoController", root);

        // Player, abilities and room
        Player player = Add<Player>("Player", root);
        // The list keeps creation order, and Player.GetAbility<T> returns the first match, so for
        // ThemeKnowledgeAbility that is the ability for theme 0.
        var abilities = new List<Ability>();
        MakeVideoAbility makeVideo = Ability<MakeVideoAbility>(player, abilities);
        // EditingDuration is 3 / (level + 1), so it gives 3 seconds at level 0 and 1 second at
        // level 2.
        makeVideo.baseDuration = 3f;
        ShockAbility shock = Ability<ShockAbility>(player, abilities);
        ThemeAbility gossip = Ability<ThemeAbility>(player, abilities);
        StatAbility energy = Ability<StatAbility>(player, abilities);
        ThemeKnowledgeAbility firstKnowledge = null;
        // The loop stops one short of the theme count: themes 0 to 9 each get a knowledge ability,
        // and the last name, Pranks, gets none.
        for (int i = 0; i < themeNames.Length - 1; ++i)
        {
            ThemeKnowledgeAbility knowledge = Ability<ThemeKnowledgeAbility>(player, abilities);
            knowledge.theme = (VideoTheme)i;
            // Keeps the first ability made, the one for theme 0, for the OpenTheme row below.
            firstKnowledge = firstKnowledge ?? knowledge;
        }
        ItemAbility room = Ability<ItemAbility>(player, abilities);
        // With three items, level 0 shows none, level 1 shows Desk and level 3 shows Loft. The
        // pictures live under the Room object, not under the Player.
        room.emptyAtZeroLevel = true;
        Transform roomView = Make("Room", root).transform;
        room.items = new[] { Picture("Desk", roomView, "Desk"), Picture("Studio", roomView, "Studio"), Picture("Loft", roomView, "Loft") };
        // Set only after every ability has been added, because the array is copied from the list
        // at this point.
        player.abilities = abilities.ToArray();

        // Counters and the channel button
        Transform hud = ui.transform;
        ui.moneyCounters = new[] { Label("MoneyText", hud, "0") };
        ui.subsCounters = new[] { Label("SubsText", hud, "0") };
        // The bar's fill image is a child object, and Bar sizes it through fillImage.
        ui.prestigeBar = Make("PrestigeBar", hud).AddComponent<StatBar>();
        ui.prestigeBar.fillImage = Add<Image>("PrestigeFill", ui.prestigeBar.transform);
        // Each state string equals the name of a GameState that is paired with a panel in
        // gm.panels at the end.
        ui.channelButton = Button("ChannelButton", hud, () => gm.SetGameState("Channel")).transform;
        Button("MenuButton", hud, () => gm.SetGameState("Menu"));

        // Themes, offline money, sounds and prefabs
        Transform vc = videos.transform;
        videos.themes = new List<VideoController.VideoThemeContainer>();
        for (int i = 0; i < themeNames.Length; ++i)
            videos.themes.Add(new VideoController.VideoThemeContainer { name = themeNames[i], theme = (VideoTheme)i, sprite = new Sprite { name = themeNames[i] } });
        videos.emptyThemeSprite = new Sprite { name = "Empty" };
        videos.unknownThemeSprite = new Sprite { name = "Unknown" };
        videos.additionalViewsButton = Button("AdditionalMoneyButton", vc, videos.GetAdditionalMoney).gameObject;
        // The button starts hidden. Its text is its child, so the text hides and shows with it.
        videos.additionalViewsButton.SetActive(false);
        videos.additionalViewsText = Label("AdditionalMoneyText", videos.additionalViewsButton.transform, "");
        videos.banSound = Add<AudioSource>("BanSound", vc);
        videos.publishSound = Add<AudioSource>("PublishSound", vc);
        videos.themeLabelContainer = Make("LabelContainer", vc).transform;
        // These objects are templates. The inactive Prefabs parent keeps them from showing, but
        // they are active themselves. Engine.Instantiate copies that active state, so a clone
        // shows once it is parented under a shown container.
        Transform prefabs = Make("Prefabs", vc, false).transform;
        videos.themeLabel = Make("ThemeLabel", prefabs);
        Label("ThemeLabelText", videos.themeLabel.transform, "");
        videos.videoPanelPrefab = VideoPanelPrefab(prefabs, gm);

        // GameManager: its panels, one per state, and its sounds
        Transform g = gm.transform;
        // LoadingPanel and NoMoneyPanel are not in gm.panels. They start hidden and are reached
        // only through these fields.
        gm.loadingPanel = Make("LoadingPanel", g, false);
        Label("LoadingText", gm.loadingPanel.transform, "LOADING");
        gm.noMoneyPanel = Make("NoMoneyPanel", g, false);
        Label("NoMoneyText", gm.noMoneyPanel.transform, "NOT ENOUGH MONEY");
        Button("RewardButton", gm.noMoneyPanel.transform, () => gm.GetReward("reward_money"));
        gm.clickButton = Add<AudioSource>("ClickSound", g);
        // This sound is kept in no field; the FanfareButton names it by the string "FanfareSound"
        // instead.
        Add<AudioSource>("FanfareSound", g);
        gm.menuStates = new[] { GameManager.GameState.Menu };

        // Of the state panels, this is the only one made active, so the game opens on the menu.
        Transform menu = Make("MenuPanel", g).transform;
        Button("PlayButton", menu, () => gm.SetGameState("Game"));
        Button("SkillsButton", menu, () => gm.SetGameState("Skills"));
        Button("ShopButton", menu, () => gm.SetGameState("Shop"));
        Button("TutorialButton", menu, () => gm.SetGameState("Tutorial"));
        // The closure captures this Image, so ShowInfo gets the same object on every click.
        Image info = Picture("InfoImage", menu, "Info").GetComponent<Image>();
        Button("InfoButton", menu, () => gm.ShowInfo(info));
        Button("FanfareButton", menu, () => gm.SoundPlay("FanfareSound"));
        Button("RateButton", menu, () => gm._FlurryEvent("rate_us"));

        CaptureVideoScreen capture = CaptureScreen(g, gm, videos);

        // The third argument names the sheet that supplies the names and prices of the shop's
        // rows.
        AbilitiesShop skills = Shop("SkillsPanel", g, "Skills");
        Row(skills, "Editing", makeVideo);
        Row(skills, "Courage", shock);
        Row(skills, "Gossip", gossip);
        Row(skills, "Energy", energy);
        // Because of isSpecialAbility, CountOpenTheme counts this row as 1 once firstKnowledge's
        // level is above 0, and as 0 before that. It is the only special row in this scene, so
        // VideoController.countOpenTheme ends up as 0 or 1.
        UpgradableAbility open = Row(skills, "OpenTheme", firstKnowledge);
        open.isSpecialAbility = open.specialFirstCost = true;
        open.openButtonText = Label("OpenThemeOpenText", open.transform, "OPEN").gameObject;
        AbilitiesShop items = Shop("ShopPanel", g, "Shop");
        Row(items, "Room", room);
        // The shops are given in this order, skills then items, and that is the order in which
        // ShopController.LoadShops initializes them and CountOpenTheme scans them.
        Add<ShopController>("ShopController", root).shops = new[] { skills, items };

        GameObject channel = Make("ChannelPanel", g, false);
        Label("ChannelTitle", channel.transform, "MY CHANNEL");

        Tutorial tutorial = Add<Tutorial>("TutorialPanel", g);
        // Hidden before the root activates, so the tutorial runs no lifecycle until its state
        // shows it.
        tutorial.gameObject.SetActive(false);
        tutorial.panels = new[]
        {
            Label("Tip1", tutorial.transform, "PICK TWO THEMES AND EDIT A VIDEO").gameObject,
            Label("Tip2", tutorial.transform, "TRENDING THEMES BRING MORE VIEWS").gameObject,
            Label("Tip3", tutorial.transform, "SPEND MONEY ON SKILLS AND YOUR ROOM").gameObject
        };
        Button("NextTipButton", tutorial.transform, tutorial.NextPanel);

        // Each GameState listed gets one panel holding a single object. Of these, only MenuPanel
        // starts active.
        gm.panels = new[]
        {
            Panel(GameManager.GameState.Menu, menu.gameObject),
            Panel(GameManager.GameState.Game, capture.gameObject),
            Panel(GameManager.GameState.Skills, skills.gameObject),
            Panel(GameManager.GameState.Shop, items.gameObject),
            Panel(GameManager.GameState.Channel, channel),
            Panel(GameManager.GameState.Tutorial, tutorial.gameObject)
        };
        return scene;
    }

    static CaptureVideoScreen CaptureScreen(Transform parent, GameManager gm, VideoController videos)
    {
        CaptureVideoScreen capture = Add<CaptureVideoScreen>("CaptureScreen", parent);
        capture.gameObject.SetActive(false);
        Transform tiles = Make("Tiles", capture.transform).transform;
        foreach (string theme in themeNames)
        {
            // The tiles are made in themeNames order under one parent. CaptureVideoScreen finds
            // them through firstSelecter's parent and numbers them in that order, so no other
            // VideoThemeSelecter may sit under Tiles.
            VideoThemeSelecter tile = Hover(Tappable(Selecter(theme + "Tile", tiles)));
            capture.firstSelecter = capture.firstSelecter ?? tile;
        }
        Transform trends = Make("Trends", capture.transform).transform;
        // CaptureVideoScreen.Update reads knownThemes[i] and trendThemes[i] for each of these
        // three selecters, so both arrays need at least three entries. Trend tiles get hover
        // labels but no Button, so they cannot be tapped.
        capture.trendSelecters = new VideoThemeSelecter[3];
        for (int i = 0; i < 3; ++i)
        {
            capture.trendSelecters[i] = Hover(Selecter("Trend" + (i + 1), trends));
            capture.trendSelecters[i].trending = true;
        }
        Button("NewTrendButton", trends, videos.NewTrend);
        capture.videoContainer = Make("VideoContainer", capture.transform).transform;
        // CaptureVideoScreen.Update shows NextVideoButton only for a published or banned video,
        // and DoubleButton only for a published video that has not yet been doubled.
        capture.nextVideoButton = Button("NextVideoButton", capture.transform, capture.NextVideo).gameObject;
        capture.doubleButton = Button("DoubleButton", capture.transform, () => gm.DoubleReward("double_views")).gameObject;
        return capture;
    }

    /// <summary>
    /// The panel that each video gets: a button per status, the name field, the two theme slots,
    /// the timer and progress, and the views and subscribers.
    /// </summary>
    static VideoPanel VideoPanelPrefab(Transform parent, GameManager gm)
    {
        VideoPanel panel = Add<VideoPanel>("VideoPanel", parent);
        Transform t = panel.transform;
        panel.video = new Video();
        panel.nameText = Add<InputField>("NameField", t);
        panel.nameText.textComponent = Label("NameText", panel.nameText.transform, "");
        // The engine's type command fills the field and invokes onEndEdit, which reaches
        // ChangeName.
        panel.nameText.onEndEdit.AddListener(panel.ChangeName);
        // The two slots are tappable but, unlike the theme tiles, have no hover labels.
        panel.themeImages = new[] { Tappable(Selecter("Slot1", t)), Tappable(Selecter("Slot2", t)) };
        panel.buttons = new List<VideoPanel.VideoStatusButton>();
        // One button is made per VideoStatus value, named like CreatingButton, and each one calls
        // panel.Action.
        foreach (VideoStatus status in Enum.GetValues(typeof(VideoStatus)))
            panel.buttons.Add(new VideoPanel.VideoStatusButton { name = status.ToString(), status = status, button = Button(status + "Button", t, panel.Action).gameObject });
        // Passing a null action leaves this button with no listener.
        panel.blockedButton = Button("BlockedButton", t, null).gameObject;
        panel.buttonText = Label("ActionText", t, "");
        panel.buttonTextPrefix = "EDIT";
        panel.progressImage = Add<Image>("Progress", t);
        Button unban = Button("UnbanButton", t, panel.SetUnbanTarget);
        // UnityEvent calls its listeners in the order they were added, so SetUnbanTarget runs
        // before UnbanReward.
        unban.onClick.AddListener(() => gm.UnbanReward("unban_video"));
        panel.bannedButton = unban.gameObject;
        panel.viewsText = Label("ViewsText", t, "");
        panel.subscribersText = Label("SubscribersText", t, "");
        return panel;
    }

    static AbilitiesShop Shop(string name, Transform parent, string sheetName)
    {
        AbilitiesShop shop = Add<AbilitiesShop>(name, parent);
        shop.gameObject.SetActive(false);
        shop.sheetName = sheetName;
        shop.aud_source = Add<AudioSource>(name + "BuySound", shop.transform);
        return shop;
    }

    /// <summary>
    /// A row of a shop; its name and prices come from the shop's sheet.
    /// </summary>
    static UpgradableAbility Row(AbilitiesShop shop, string name, Ability ability)
    {
        UpgradableAbility row = Add<UpgradableAbility>(name + "Row", shop.transform);
        Transform t = row.transform;
        row.ability = ability;
        // These types sit in the global namespace, so FullName is the bare class name, such as
        // MakeVideoAbility.
        row.abilityTypeName = ability.GetType().FullName;
        row.levelsPrices = new[] { 10 };
        row.nameText = Label(name + "Name", t, name);
        row.priceText = Label(name + "Price", t, "");
        row.buyButton = Button(name + "Buy", t, row.Upgrade).gameObject;
        GameObject bar = Make(name + "Bar", t);
        // Room rows get an ItemBar whose bonus text sits beside the bar under the row; all other
        // rows get a plain Bar.
        if (ability is ItemAbility)
        {
            ItemBar itemBar = bar.AddComponent<ItemBar>();
            itemBar.bonusText = Label(name + "Bonus", t, "");
            row.bar = itemBar;
        }
        else
        {
            row.bar = bar.AddComponent<Bar>();
        }
        row.bar.fillImage = Add<Image>(name + "Fill", bar.transform);
        return row;
    }

    static GameManager.Panel Panel(GameManager.GameState state, GameObject go)
    {
        return new GameManager.Panel { name = state.ToString(), state = state, gameObjects = new[] { go } };
    }

    /// <summary>
    /// Every ability is a component on the Player's own object, not on a child.
    /// </summary>
    static T Ability<T>(Player player, List<Ability> abilities) where T : Ability, new()
    {
        T ability = player.gameObject.AddComponent<T>();
        abilities.Add(ability);
        return ability;
    }

    static VideoThemeSelecter Selecter(string name, Transform parent)
    {
        VideoThemeSelecter selecter = Add<VideoThemeSelecter>(name, parent);
        selecter.image = selecter.gameObject.AddComponent<Image>();
        selecter.outline = selecter.gameObject.AddComponent<Outline>();
        return selecter;
    }

    static VideoThemeSelecter Tappable(VideoThemeSelecter selecter)
    {
        selecter.tapable = true;
        selecter.gameObject.AddComponent<Button>().onClick.AddListener(selecter.Tap);
        return selecter;
    }

    /// <summary>
    /// A new EventTrigger's list is empty, so PointerEnter lands at index 0 and PointerExit at
    /// index 1. The engine's hover and leave commands invoke the entries whose type matches.
    /// </summary>
    static VideoThemeSelecter Hover(VideoThemeSelecter selecter)
    {
        EventTrigger trigger = selecter.gameObject.AddComponent<EventTrigger>();
        trigger.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter });
        trigger.triggers[0].callback.AddListener(() => selecter.ShowLabel(true));
        trigger.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerExit });
        trigger.triggers[1].callback.AddListener(() => selecter.ShowLabel(false));
        return selecter;
    }

    /// <summary>
    /// The parent is set before the active state. No behaviour is attached yet, so the brief
    /// default active state runs nothing.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each component gets its own new object with that name, and the engine's commands look
    /// objects up by that name.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Button(string name, Transform parent, UnityAction action)
    {
        Button button = Add<Button>(name, parent);
        if (action != null)
            button.onClick.AddListener(action);
        return button;
    }

    /// <summary>
    /// The sprite's name is what the engine's show command prints for this image.
    /// </summary>
    static GameObject Picture(string name, Transform parent, string sprite)
    {
        Image image = Add<Image>(name, parent);
        image.sprite = new Sprite { name = sprite };
        return image.gameObject;
    }
}
