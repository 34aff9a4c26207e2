// The menus of the scene: car and level shops with their cards and dialogs, missions, sound toggles.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class GameScene
{
    /// <summary>
    /// The caption passed to ShareScreenshotWithText.
    /// </summary>
    const string ShareText = "points! Can you beat me?";

    void Shops()
    {
        GameObject menu = Make("MenuCanvas", null, typeof(Canvas));
        PanelActivate panels = menu.AddComponent<PanelActivate>();
        panels.root = menu.transform;
        ButtonClick click = GameObject.Find("ClickSoundManager").GetComponent<ButtonClick>();
        // Each pass of the foreach has its own name variable, so each lambda opens its own panel,
        // for example CarsButton opens CarsPanel.
        foreach (string name in new[] { "Cars", "Levels", "OldLevels", "Missions", "Settings" })
        {
            Button open = Button(name + "Button", menu.transform, () => { panels.ActivatePanel(name + "Panel"); click.playClip(); });
            // This listener is added after the one that switches panels, so it runs second.
            open.onClick.AddListener(open.gameObject.AddComponent<FlurryUiLog>().LogClick);
        }
        Button("CloseMenuButton", menu.transform, () => panels.ActivatePanel(""));

        // Dialogs shared by the shops, outside the panels that PanelActivate switches.
        GameObject notAvailable = Make("NotAvailablePanel", menu.transform);
        Label("NotAvailableText", notAvailable.transform, "No video available");
        // The dialog hides itself when OK is pressed.
        Button("NotAvailableOk", notAvailable.transform, () => notAvailable.SetActive(false));
        notAvailable.SetActive(false);

        // Car shop
        GameObject cars = Panel("CarsPanel", menu, false);
        // The list sits inside a ScrollRect object, which in turn sits inside the car panel.
        ScrollableList list = Make("CarList", Make("CarScroll", cars.transform, typeof(ScrollRect)).transform, typeof(RectTransform)).AddComponent<ScrollableList>();
        list.columnCount = 2;
        // The list is two columns by two rows.
        list.rowCount = 2;
        // On each car card, the main button calls the card's Toggle and the rent button calls its
        // Rent.
        list.itemPrefab = CardPrefab<Card>("CarCard", c => c.Toggle, c => c.Rent);
        list.notAvailablePanel = notAvailable;
        Confirm confirm = Make("ConfirmPanel", menu.transform).AddComponent<Confirm>();
        confirm.list = list.gameObject;
        confirm.displayText = Label("ConfirmText", confirm.transform);
        Button("Yes", confirm.transform, confirm.Yes);
        Button("No", confirm.transform, confirm.No);
        // Both confirm dialogs start hidden and are shown through the list's confirmPanel and
        // notEnoughPanel.
        confirm.gameObject.SetActive(false);
        list.confirmPanel = confirm.gameObject;
        Confirm notEnough = Make("NotEnoughPanel", menu.transform).AddComponent<Confirm>();
        notEnough.list = list.gameObject;
        notEnough.displayText = Label("NotEnoughText", notEnough.transform);
        // The not-enough dialog's only button calls Yes.
        Button("NotEnoughOk", notEnough.transform, notEnough.Yes);
        notEnough.gameObject.SetActive(false);
        list.notEnoughPanel = notEnough.gameObject;
        CarSequence sequence = Make("CarSequence", cars.transform).AddComponent<CarSequence>();
        sequence.content = Make("SequenceContent", sequence.transform);
        sequence.cardPrefab = Engine.Prefab("SequenceIcon");
        // Each sequence icon prefab gets an Image child.
        Make("Image", sequence.cardPrefab.transform, typeof(Image));
        list.carSequence = sequence;

        // Level shop
        GameObject levels = Panel("LevelsPanel", menu, false);
        ScrollableListLevels levelList = Make("LevelList", Make("LevelScroll", levels.transform, typeof(ScrollRect)).transform, typeof(RectTransform)).AddComponent<ScrollableListLevels>();
        levelList.itemPrefab = CardPrefab<CardLevel>("LevelCard", c => c.Toggle, c => c.Rent);
        levelList.notEnoughPanel = notEnough.gameObject; // CardLevel opens it as a Confirm: the car shop's dialog
        levelList.notAvailablePanel = notAvailable;
        ConfirmLevel confirmLevel = Make("ConfirmLevelPanel", menu.transform).AddComponent<ConfirmLevel>();
        confirmLevel.list = levelList.gameObject;
        confirmLevel.displayText = Label("ConfirmLevelText", confirmLevel.transform);
        Button("LevelYes", confirmLevel.transform, confirmLevel.Yes);
        Button("LevelNo", confirmLevel.transform, confirmLevel.No);
        confirmLevel.gameObject.SetActive(false);
        levelList.confirmPanel = confirmLevel.gameObject;
        // The buy panel lives inside LevelsPanel, so it shows only with that panel.
        BuyPanel buy = Make("BuyPanel", levels.transform).AddComponent<BuyPanel>();
        buy.notAvailablePanel = notAvailable;
        Button("WatchVideoButton", buy.transform, buy.CheckVideo);

        // Old level list
        GameObject old = Panel("OldLevelsPanel", menu, false);
        Label("LevelInfoText", old.transform);
        ScrollableListLevelsOld oldList = Make("OldLevelList", Make("OldLevelScroll", old.transform, typeof(ScrollRect)).transform, typeof(RectTransform)).AddComponent<ScrollableListLevelsOld>();
        // Passing null for rent gives old level cards no rent button, and their button calls
        // Activate.
        oldList.itemPrefab = CardPrefab<CardLevelOld>("OldLevelCard", c => c.Activate, null);

        // Offers on the game-over panel
        PanelActivate gamePanels = Game.gameCanvas.GetComponent<PanelActivate>();
        EngageNewLevel engage = Make("NewLevelOffer", Game.gameOverPanel.transform).AddComponent<EngageNewLevel>();
        engage.panel = Make("NewLevelPanel", engage.transform);
        // GamePanel is shown before Buy runs.
        Button("BuyNewLevelButton", engage.panel.transform, () => { gamePanels.ActivatePanel("GamePanel"); engage.Buy(); });
        GameObject badge = Make("LevelsBadge", Game.gameOverPanel.transform, typeof(CheckLevelsToBuy));
        // The badge's button starts hidden and opens the shop's LevelsPanel.
        Button("Buy", badge.transform, () => panels.ActivatePanel("LevelsPanel")).gameObject.SetActive(false);

        // Missions: the panel (its animation calls AppearFinished and CompletedFinished) and the in-game status
        GameObject missions = Panel("MissionsPanel", menu, false);
        missions.AddComponent<Animator>();
        AchievementPanel mission = missions.AddComponent<AchievementPanel>();
        mission.gameController = Game;
        mission.missionText = Label("MissionText", missions.transform);
        mission.bonusText = Label("BonusText", missions.transform);
        // Three slots, one per objective, since a mission holds up to three. Slot i uses the names
        // ending in i + 1.
        mission.texts = new Text[3];
        mission.panels = new GameObject[3];
        mission.ticks = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            mission.panels[i] = Make("Objective" + (i + 1), missions.transform);
            mission.texts[i] = Label("ObjectiveText" + (i + 1), mission.panels[i].transform);
            mission.ticks[i] = Make("Tick" + (i + 1), mission.panels[i].transform);
        }
        // Opening the panel plays its appear animation, whose end calls AppearFinished; a mission
        // done then plays the completed one, whose end calls CompletedFinished.
        menu.transform.Find("MissionsButton").GetComponent<Button>().onClick.AddListener(() =>
        {
            // This listener was added after the one that shows MissionsPanel, so the panel is
            // already active when AppearFinished runs.
            mission.AppearFinished();
            if (missions.GetComponent<Animator>().GetBool("isCompleted")) mission.CompletedFinished();
        });
        // Transform.Find also finds inactive children, so the status can sit under the hidden
        // GamePanel.
        AchievementStatus status = Make("MissionStatus", Game.gameCanvas.transform.Find("GamePanel")).AddComponent<AchievementStatus>();
        status.text1 = Label("Status1", status.transform);
        status.text2 = Label("Status2", status.transform);
        status.text3 = Label("Status3", status.transform);

        // Sound
        GameObject settings = Panel("SettingsPanel", menu, false);
        // A single mixer is shared by both toggles and by GeneralSound.
        AudioMixer mixer = new AudioMixer { name = "Mixer" };
        SoundToggle("MusicButton", settings, mixer, true);
        SoundToggle("FxButton", settings, mixer, false);
        Toggle master = Make("GameSoundToggle", settings.transform).AddComponent<Toggle>();
        // isOn is set before the listener is added, so SetGameSound is not called for this initial
        // value.
        master.isOn = true;
        GeneralSound general = master.gameObject.AddComponent<GeneralSound>();
        general.audioMixer = mixer;
        master.onValueChanged.AddListener(general.SetGameSound);
        // The music player sits at the scene root, outside the menu.
        Make("MusicPlayer", null, typeof(AudioSource), typeof(BackgroundMusicManager));

        // Params: the tuning canvas, opened from the menu; its reset starts progress over with 1000 coins
        GameObject paramsCanvas = Make("Params", null, typeof(Canvas));
        // The params canvas starts disabled, and its Show and Hide buttons change that.
        paramsCanvas.GetComponent<Canvas>().enabled = false;
        Params prm = paramsCanvas.AddComponent<Params>();
        Button("ParamsButton", menu.transform, prm.Show);
        Button("ParamsClose", paramsCanvas.transform, prm.Hide);
        Button("ResetProgressButton", paramsCanvas.transform, () => SimplePersistent.theSimplePersistent.Reset(1000));
        // Index i wires ParamN's Dec and Inc buttons to DecParamN and IncParamN, with N = i + 1.
        Action[] dec = { prm.DecParam1, prm.DecParam2, prm.DecParam3 }, inc = { prm.IncParam1, prm.IncParam2, prm.IncParam3 };
        for (int i = 0; i < 3; i++)
        {
            Label("Param" + (i + 1) + "Value", paramsCanvas.transform);
            Button("Param" + (i + 1) + "Dec", paramsCanvas.transform, dec[i]);
            Button("Param" + (i + 1) + "Inc", paramsCanvas.transform, inc[i]);
        }

        // Language, share, splash screenshot, frame rate
        Label("TapText", menu.transform, "TAP TO CROSS").gameObject.AddComponent<TranslateText>();
        GameObject logo = Make("TitleLogo", menu.transform, typeof(TranslateLogo));
        foreach (string name in new[] { "SimplifiedChineseLogo", "TraditionalChineseLogo", "EnglishLogo" })
            Make(name, logo.transform, typeof(Image));
        Text language = Label("LanguageText", menu.transform);
        language.gameObject.AddComponent<LanguageTest>().text = language;
        NativeShare share = null;
        // share is declared first so the lambda can capture the variable. When clicked, it reads
        // the NativeShare assigned on this line.
        share = Button("ShareButton", menu.transform, () => share.ShareScreenshotWithText(ShareText)).gameObject.AddComponent<NativeShare>();
        share.controller = Game;
        Make("Splash", null, typeof(PrintSplash));
        Label("FpsText", menu.transform).gameObject.AddComponent<fps>();
    }

    /// <summary>A shop card prefab: the children that the card scripts look up, its button (and rent button) wired to the card.</summary>
    static GameObject CardPrefab<T>(string name, Func<T, UnityAction> toggle, Func<T, UnityAction> rent) where T : Component
    {
        // The children are named for the lookups done by the card scripts.
        GameObject card = Engine.Prefab(name);
        card.AddComponent<Image>();
        T script = card.AddComponent<T>();
        Label("Title", card.transform);
        Label("Price", card.transform);
        Make("Image", card.transform, typeof(Image));
        // Lock starts hidden.
        Make("Lock", card.transform, typeof(Image)).SetActive(false);
        Make("Button", card.transform).AddComponent<Button>().onClick.AddListener(toggle(script));
        // With no rent action, the card has no Rent child.
        if (rent == null) return card;
        GameObject rentButton = Make("Rent", card.transform, typeof(Image));
        rentButton.AddComponent<Button>().onClick.AddListener(rent(script));
        Label("Text", rentButton.transform, "RENT").gameObject.SetActive(false);
        // The RENT text and the rent button both start hidden.
        rentButton.SetActive(false);
        return card;
    }

    static void SoundToggle(string name, GameObject parent, AudioMixer mixer, bool music)
    {
        GameObject go = Make(name, parent.transform);
        SoundManager sound = go.AddComponent<SoundManager>();
        sound.audioMixer = mixer;
        sound.isMusic = music;
        // The two flags are always opposite, so each toggle controls either music or effects.
        sound.isFx = !music;
        sound.imageSoundOn = Make(name + "On", go.transform, typeof(Image));
        sound.imageSoundOff = Make(name + "Off", go.transform, typeof(Image));
        // Method groups have no type of their own, so one branch is cast to UnityAction to give
        // the conditional a type.
        go.AddComponent<Button>().onClick.AddListener(music ? sound.ToggleMusic : (UnityAction)sound.FxMusic);
    }
}
