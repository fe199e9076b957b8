// The scene as the Unity scene would hold it, built in code: every object, component, child and
// serialized value that the scripts reach. Art is blank: sprites are names, clips are lengths.
using System;
using System.Linq;
using System.Reflection;
using Ads;
using HedgehogTeam.EasyTouch;
using I2.Loc;
using Tetris;
using UnityEngine;

/// <summary>
/// Builds every object the scripts reach, wires buttons to their handlers and sets private
/// serialized fields by reflection. It then boots the engine and runs one frame. Player reads the
/// public fields below and finds controls through Find.
/// </summary>
public class Scene
{
    public readonly GameController Game;
    public readonly GUIController Gui;
    public readonly UILabel ScoreLabel, BestLabel, CoinsLabel;
    public readonly Transform Field, MainBlock, Coin;
    public readonly UISprite Aiming;
    public readonly AdsService Ads;
    /// <summary>
    /// Transform of the root panel; New parents components here when no parent is given.
    /// </summary>
    private readonly Transform _ui;

    public Scene(bool testBuild = false, string language = "English")
    {
        // Runs before any GameObject below is created.
        Engine.Reset();

        // Both cameras are handed to the GUI as _coloredCameras.
        var cameras = new[] { New<Camera>("Main Camera"), New<Camera>("GUI Camera") };
        var rootPanel = New<UIPanel>("UI Root");
        _ui = rootPanel.transform;

        // Set writes fields by name, private ones included, so testBuild lands in _testBuild.
        Game = Set(New<GameController>("GameController"), "_testBuild", testBuild, "_showNewsInGame", true);
        // Identifiers and addresses read by the store, leaderboard and sharing code, set as plain
        // strings.
        Set(New<URLS>("URLS"),
            "BUNDLE_IDENTIFIER_GOOGLE", "com.example.tetris",
            "GOOGLEPLAY_ID", "com.example.tetris",
            "IAP_NO_ADS_PRODUCT_ID_GOOGLE", "noads",
            "IAP_NO_ADS_PRODUCT_ID_GOOGLE_TEST", "android.test.purchased",
            "GOOGLE_PLAY", "https://play.google.com/store/apps/details?id=com.example.tetris",
            "GOOPLEPLAY_LEADERBOARD", "leaderboard_best_score",
            "GOOPLEPLAY_LEADERBOARD_TEST", "leaderboard_test",
            "OTHER_APP_GOOGLE_HOP", "https://play.google.com/store/apps/details?id=com.example.hop",
            "OTHER_APP_GOOGLE_TURN", "https://play.google.com/store/apps/details?id=com.example.turn",
            "PUBLISHER_FB", "https://www.facebook.com/example.publisher");
        // Four colours, read by index 0 to 3.
        Set(New<ColorManager>("ColorManager"), "_guiColors", new[] {
            new Color(0.95f, 0.95f, 0.95f), new Color(0.2f, 0.2f, 0.25f), new Color(0.1f, 0.1f, 0.15f), new Color(0.85f, 0.85f, 0.9f) });

        var sounds = New<SoundController>("SoundController");
        // Fourteen audio sources under SoundController, indexes 0 to 13, each with an empty clip
        // named after its index.
        Set(sounds, "_audioSources", Enumerable.Range(0, 14).Select(i =>
        {
            var source = New<AudioSource>("Sound " + i, sounds.transform);
            source.clip = new AudioClip { name = "sound" + i };
            return source;
        }).ToArray());

        var animation = New<Animation>("GUIAnimator");
        // GUIAnimator goes on the object that holds the Animation, because its Init looks the
        // Animation up with GetComponent.
        animation.gameObject.AddComponent<GUIAnimator>();
        // Names must match the ones GUIAnimator plays. A ":" suffix gives the clip length in
        // seconds, and the rest default to 0.5. So "06_GameOverToMenu:1" lasts one second, and its
        // Reset callback fires a second after the clip starts.
        foreach (var clip in ("01_PlayGame 01_FirstPlayGame 01_PlayTutorial 02_PauseOn 02_PauseOff 03_RunSaveGame 03_RunSaveGame2 " +
            "04_OpenSettings 04_CloseSettings 05_GameOver 06_GameOverToMenu:1 06_GameOverToShop:1 07_BestScore 08_Present " +
            "08_PresentForVideo 08_CloseAfterPresent 09_OpenShop 09_CloseShop 09_CloseShopPlayGame 09_FirstPlayGameFromShop " +
            "10_VideoRewarded 10_AfterVideoRewarded 10_VideoRewardedInMenu 10_AfterVideoRewardedInMenu 11_BeforeSpinner " +
            "11_AfterSpinner 11_SpinnerToNormal").Split(' '))
        {
            var part = clip.Split(':');
            animation.clips.Add(new AnimationClip { name = part[0], length = part.Length > 1 ? float.Parse(part[1]) : 0.5f });
        }

        // The board: the field's cells, the main block, the aiming hint and the coin share its space.
        var board = New<Transform>("Board", _ui);
        Field = New<Transform>("Field", board);
        var mainSprite = New<UISprite>("MainBlock", board);
        MainBlock = mainSprite.transform;
        // A 90 by 90 collider for the main block, added next to MainBlockCollider.
        mainSprite.gameObject.AddComponent<Collider>().size = new Vector3(90, 90, 1);
        mainSprite.gameObject.AddComponent<MainBlockCollider>();
        Aiming = New<UISprite>("AimingBlock", board);
        Aiming.spriteName = "aiming";
        // WorldManager gets the field, the main block and the aiming sprite.
        Set(New<WorldManager>("WorldManager"), "_field", Field, "_mainBlock", MainBlock, "_aimingSprite", Aiming);

        // The coins label is made first so the coin and CrystallManager can use its transform as
        // the place they fly to.
        var coinsLabel = CoinsLabel = New<UILabel>("CoinsLabel", _ui);
        var coin = New<UISprite>("Coin", board);
        Coin = coin.transform;
        coin.spriteName = "coin";
        coin.gameObject.tag = "Coin";
        // Parked far off the board, so ScreenText finds it near no cell until it is moved.
        Coin.localPosition = new Vector3(10000, -10000, -10000);
        coin.gameObject.AddComponent<Collider>().size = new Vector3(90, 90, 1);
        // Tween adds each tween disabled, so none plays until code starts it.
        Tween<TweenPosition>(coin);
        var fade = Tween<TweenAlpha>(coin);
        // The fade ends at alpha 0; ScreenText stops drawing the coin once alpha falls to 0.5.
        fade.to = 0f;
        var body = New<UISprite>("Body", Coin);
        Tween<TweenPosition>(body).from = new Vector3(0, 60, 0);
        Tween<TweenScale>(body).from = new Vector3(1.3f, 1.3f, 1);
        // Written as Tetris.Coin because inside Scene the bare name Coin means the Transform
        // field.
        Set(coin.gameObject.AddComponent<Tetris.Coin>(), "_targetPosition", coinsLabel.transform);

        // Three hints, all inactive at start.
        Set(New<Tutorial>("Tutorial"), "_stepHints", new[] { Hidden("HintSwipeRight"), Hidden("HintSwipeLeft"), Hidden("HintTap") });

        New<EasyTouch>("EasyTouch");
        var slider = New<UISlider>("SensibilitySlider", _ui);
        var input = Set(New<InputController>("InputController"), "_sensibilitySlider", slider, "_panelColliderTweenAlpha", Tween<TweenAlpha>(New<UIWidget>("PanelCollider", _ui)));
        // The slider's change calls InputController.OnChangeSensibility, so Player drives it with
        // "slide OnChangeSensibility VALUE".
        slider.onChange.Add(input.OnChangeSensibility);

        Gui = New<GUIController>("GUIController");
        var gui = Gui;
        var scoreCounter = New<UILabel>("ScoreLabel", _ui);
        ScoreLabel = scoreCounter;
        Tween<TweenAlpha>(scoreCounter);
        var bestGameOver = New<UILabel>("BestScoreGameOverLabel", _ui);
        bestGameOver.gameObject.AddComponent<BlinkSprite>();
        var crown = Blinking("CrownBestScore");
        New<UISprite>("CrownGlow", crown.transform);
        // Button wires the handler to onClick. Find later picks the button by the handler's method
        // name, so "tap OnSwitchNightMode" presses this one.
        var nightButton = Button("NightModeButton", gui.OnSwitchNightMode);
        var leaderboardButton = Button("LeaderboardButton", gui.OnLeaderboard);
        var aimingToggle = New<UIToggle>("AimingToggle", _ui);
        // A toggle found by Find is flipped by "tap OnAimingSwitch".
        aimingToggle.onChange.Add(gui.OnAimingSwitch);
        var playButton = Button("PlayButton", gui.OnPlayButton);
        var settingsButton = Button("SettingsButton", gui.OnOpenSettings);
        var rateButton = Button("RateButton", gui.OnRateApp);
        // Pairs of field name and value. BestLabel is assigned inside the list, and several
        // objects are built here only to be handed over.
        Set(gui,
            "_newsInGame", Hidden("NewsInGame"),
            "_rootPanel", rootPanel,
            "_scoresLabel", scoreCounter.gameObject.AddComponent<GUICounter>(),
            "_bestScoresLabel", BestLabel = New<UILabel>("BestScoreLabel", _ui),
            "_bestScoresGameOverLabel", Set(bestGameOver.gameObject.AddComponent<GUICounterRecord>(), "_recordSign", Hidden("NewRecordSign")),
            "_recordScoresLabel", New<UILabel>("RecordScoreLabel", _ui),
            "_sharedScoresLabel1", New<UILabel>("SharedScoreLabel1", _ui),
            "_sharedScoresLabel2", New<UILabel>("SharedScoreLabel2", _ui),
            "_sharedBestScoresLabel", New<UILabel>("SharedBestScoreLabel", _ui),
            "_shareButton", Blinking("ShareButton"),
            "_cameraShareButton", Blinking("CameraShareButton"),
            "_crownBestScore", crown,
            "_coinsLabel", coinsLabel,
            "_coinsOnBigButtonLabel", New<UILabel>("CoinsOnBigButtonLabel", _ui),
            "_availableNewSkinTweenAlpha", Tween<TweenAlpha>(New<UISprite>("NewSkinAvailable", _ui)),
            "_nightSpriteName", "t_bu_night",
            "_daySpriteName", "t_bu_day",
            "_noadsGameObjects", new[] { Button("RemoveAdsButton", gui.OnRemoveAds).gameObject, Button("RestorePurchaseButton", gui.OnRestorePurshase).gameObject },
            "_helpGameObjects", new[] { Hidden("HelpSwipe"), Hidden("HelpTap") },
            "_frenchAppostroffs", new[] { Hidden("FrenchApostrophe1"), Hidden("FrenchApostrophe2") },
            "_caprionTopWidget", New<UIWidget>("CaptionTop", _ui),
            "_caprionBottomWidget", New<UIWidget>("CaptionBottom", _ui),
            "_crossAds", New<UIWidget>("CrossAds", _ui),
            "_promogamesObjects", new[] { Button("OtherGameHopButton", gui.OnOpenOtherGameHop).gameObject, Button("OtherGameTurnButton", gui.OnOpenOtherGameTurn).gameObject },
            "_promoRatesObjects", new[] { rateButton.gameObject, New<UISprite>("PromoInsteadOfRate", _ui).gameObject },
            "_localizeShowObject", Hidden("ChineseOnly"),
            "_localizeHiddenObject", New<UISprite>("NotInChinese", _ui).gameObject,
            "_aimingToggle", aimingToggle,
            "_coloredCameras", cameras,
            "_boardSprite", board.gameObject.AddComponent<UISprite>(),
            "_boardTutorialSprite", New<UISprite>("BoardTutorial", _ui),
            "_nightModeLabel", New<UILabel>("NightModeLabel", _ui),
            "_keyLocalizeNightMode", "NightMode",
            "_keyLocalizeDayMode", "DayMode",
            "_colorizeLabels", new[] { scoreCounter, BestLabel, coinsLabel },
            "_colorizeSprites", new[] { crown.GetComponent<UISprite>() },
            "_colorizeButtons", new[] { settingsButton, leaderboardButton, nightButton },
            "_colorizeNegativeSprites", new[] { New<UISprite>("PlayIcon", playButton.transform) },
            "_colorizeNegativeButtons", new[] { playButton },
            "_nightModeButtonSprite", nightButton,
            "_nightModeSettingsButtonSprite", New<UISprite>("NightModeSettingsIcon", _ui),
            "_leaderboardButton", leaderboardButton,
            "_pauseTweenAlpha", Tween<TweenAlpha>(New<UIPanel>("PausePanel", _ui)),
            "sensibilityPointOnSlider", New<Transform>("SensibilityPoint", slider.transform));
        // These buttons are referenced only through their handlers; each is pressed by "tap" with
        // the handler's name.
        foreach (var (name, handler) in new (string, Action)[] {
            ("PlayFromShopButton", gui.OnPlayFromShop), ("TutorialButton", gui.OnPlayTutorial), ("MenuButton", gui.OnReset),
            ("ShopFromGameOverButton", gui.OnResetToShop), ("PauseButton", gui.OnPause), ("ContinueButton", gui.OnContinue),
            ("ExitButton", gui.OnExit), ("CloseSettingsButton", gui.OnCloseSettings), ("ShopButton", gui.OnOpenShop),
            ("CloseShopButton", gui.OnCloseShop), ("PresentButton", gui.OnGetPresent), ("PresentForVideoButton", gui.OnPresentForVideo),
            ("ClosePresentButton", gui.OnClosePresent), ("CloseSpinnerButton", gui.OnCloseSpinner), ("FacebookButton", gui.OnFacebook),
            ("DebugGameOverButton", gui.OnDebugGameOver) })
            Button(name, handler);

        // Shop, game over, rewards.
        var videoReward = New<VideoReward>("VideoReward");
        var spinner = New<SpinnerVideoReward>("Spinner");
        var skinList = New<UICenterOnChild>("SkinList", _ui);
        // Six skin items, each wired to its own UICenterOnClick.OnClick. They share one handler
        // name, so "tap OnClick N" needs an index.
        for (int i = 0; i < 6; i++)
        {
            var item = New<UISprite>("Skin" + i, skinList.transform);
            item.spriteName = "t_block_skin" + i;
            item.gameObject.AddComponent<UIButton>().onClick.Add(item.gameObject.AddComponent<UICenterOnClick>().OnClick);
        }
        var skins = New<SkinManagerNGUI>("SkinManager");
        Set(skins, "_skinList", skinList, "_bigNewSkinButton", Button("BigNewSkinButton", skins.SelectRandomSkin).gameObject,
            "_bigVideoButton", Button("ShopVideoButton", videoReward.ShowVideoReward).gameObject);
        var videoSpinButton = Button("VideoSpinButton", spinner.Spin).gameObject;
        // Inactive, so Find skips it until code shows it.
        videoSpinButton.SetActive(false);
        Set(New<GUIGameOver>("GUIGameOver"),
            "_newSkinButton", Button("NewSkinButton", gui.OnResetToShop).gameObject,
            "_videoRewardButton", Button("GameOverVideoButton", videoReward.ShowVideoReward).gameObject,
            "_freeSpinButton", Button("FreeSpinButton", spinner.Spin).gameObject,
            "_videoSpinButton", videoSpinButton);
        // Note builds the two messages, and both start invisible.
        Set(videoReward,
            "_labelPrice", new[] { New<UILabel>("VideoPriceGameOver", _ui), New<UILabel>("VideoPriceShop", _ui) },
            "_labelBeforePrice", New<UILabel>("VideoBeforePrice", _ui),
            "_labelAfterPrice", New<UILabel>("VideoAfterPrice", _ui),
            "_widgetNoResult", Note("VideoNoResult"),
            "_videoNotReady", Note("VideoNotReady"));

        var spinnerPanel = New<UIPanel>("SpinnerPanel", _ui);
        // The spinner panel starts fully transparent.
        spinnerPanel.alpha = 0f;
        var pointer = New<UISprite>("SpinnerPointer", spinnerPanel.transform);
        Tween<TweenScale>(pointer).to = new Vector3(1.2f, 1.2f, 1);
        // Hidden creates the object under _ui, and it is then moved under the pointer.
        Hidden("Flicker").transform.parent = pointer.transform;
        var sectorLabels = new UILabel[12];
        // Twelve sectors, each with a sprite and a price label. The twelve labels, twelve colours
        // and twelve reward values go to the spinner together. The colours' green rises with the
        // index, so sector 6 gets 0.5.
        for (int i = 0; i < 12; i++)
        {
            var sector = New<Transform>("Sector" + i, spinnerPanel.transform);
            New<UISprite>("SectorSprite", sector);
            sectorLabels[i] = New<UILabel>("SectorPrice", sector);
        }
        var afterPrice = New<UILabel>("SpinnerAfterPrice", spinnerPanel.transform);
        Tween<TweenAlpha>(afterPrice);
        // The reward button grows from nothing when a spin is granted.
        var rewardButton = Button("GetRewardButton", spinner.OnGetReward);
        // At scale zero the button is hidden from Find, which drops controls whose x scale is 0,
        // until its scale tween grows it from zero.
        rewardButton.transform.localScale = Vector3.zero;
        var rewardButtonScale = Tween<TweenScale>(rewardButton);
        rewardButtonScale.from = Vector3.zero;
        Set(spinner,
            "_mainPanel", spinnerPanel,
            "_gameobjectReEarnButton", New<UISprite>("ReEarnButtonFace", Button("ReEarnButton", spinner.Respin).transform).gameObject,
            "_labelAfterPrice", afterPrice,
            "_fadeSpinnerSprite", Tween<TweenAlpha>(New<UISprite>("SpinnerFade", spinnerPanel.transform)),
            "_widgetNoResult", Note("SpinnerNoResult"),
            "_videoNotReady", Note("SpinnerVideoNotReady"),
            "_rewardButtonTweenScale", rewardButtonScale,
            "_spinnerTransform", pointer.transform,
            "_priceRevardLabels", sectorLabels,
            "_spinnerSectorColors", Enumerable.Range(0, 12).Select(i => new Color(1f, i / 12f, 0.2f)).ToArray(),
            "_videoReward", new[] { 5, 10, 15, 20, 25, 30, 35, 40, 50, 60, 75, 100 });
        // Crystals fly to the coins label.
        Set(New<CrystallManager>("CrystallManager"), "_target", coinsLabel.transform);

        // Services and the device.
        Ads = New<AdsService>("AdsService");
        Set(New<AdsController>("AdsController"), "_adsService", Ads);
        New<SocialController>("SocialController");
        var share = Set(New<ShareController>("ShareController"), "_shareMenu", Hidden("ShareMenu"));
        Button("ShareButtonSend", share.OnShare);
        Set(New<IAPController>("IAPController"), "ANDROID_BASE64_KEY", "STAND-IN-KEY");
        // Pairs of field name and localization key, shared by both native classes.
        var keys = new object[] { "_openFacebookTitle", "FacebookTitle", "_openFacebookMessage", "FacebookMessage",
            "_locolizedKeyShareHiScore", "ShareHiScore", "_locolizedKeyShareNewSkin", "ShareNewSkin" };
        // keys is already an object[], so it binds as the params array itself, not as a single
        // value.
        Set(New<NativeAndroid>("NativeAndroid"), keys);
        Set(New<NativeIOS>("NativeIOS"), keys);

        // I2 picks the device's language, and the GUI rebuilds.
        LocalizationManager.OnLocalizeEvent += gui.RebuildGUI;
        // The handler was added just before, so a localize event raised by this change reaches
        // RebuildGUI.
        LocalizationManager.CurrentLanguage = language;

        // Boot runs after every object exists; one frame then lets the scene settle before the
        // first screen is printed.
        Engine.Boot();
        Engine.Frame();
    }

    /// <summary>
    /// Collects buttons, toggles and progress bars whose click or change list holds a delegate to a
    /// method with this name, in that order of kinds. With no match at all it throws. It then drops
    /// inactive controls and controls at x scale 0, and index counts among the rest. The messages
    /// "no control calls X" and "0 shown control(s) call X" tell the two cases apart.
    /// </summary>
    public UIWidgetContainer Find(string handler, int index = 0)
    {
        var found = UnityEngine.Object.FindObjectsOfType<UIButton>().Where(b => b.onClick.Any(h => h.Method.Name == handler)).Cast<UIWidgetContainer>()
            .Concat(UnityEngine.Object.FindObjectsOfType<UIToggle>().Where(t => t.onChange.Any(h => h.Method.Name == handler)))
            .Concat(UnityEngine.Object.FindObjectsOfType<UIProgressBar>().Where(s => s.onChange.Any(h => h.Method.Name == handler))).ToList();
        if (found.Count == 0) throw new ArgumentException("no control calls " + handler);
        found.RemoveAll(c => !c.gameObject.activeInHierarchy || c.transform.localScale.x == 0f);
        if (index >= found.Count) throw new ArgumentException($"{found.Count} shown control(s) call {handler}");
        return found[index];
    }

    /// <summary>
    /// A GameObject already carries a Transform, so for T = Transform it is returned instead of
    /// added, and it goes to the scene root when no parent is given. Every other component goes
    /// under _ui by default.
    /// </summary>
    private T New<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent ?? (typeof(T) == typeof(Transform) ? null : _ui);
        return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
    }

    private GameObject Hidden(string name)
    {
        // A deactivated UISprite object, so Find ignores any control beneath it.
        var go = New<UISprite>(name).gameObject;
        go.SetActive(false);
        return go;
    }

    private UIButton Button(string name, Action handler)
    {
        var button = New<UIButton>(name);
        button.onClick.Add(handler);
        return button;
    }

    // A note that fades in when the code plays it.
    private TweenAlpha Note(string name)
    {
        var fade = Tween<TweenAlpha>(New<UILabel>(name));
        // Both from and the current value are 0, so the note stays invisible until it is played.
        fade.from = fade.value = 0f;
        return fade;
    }

    private BlinkSprite Blinking(string name) => New<UISprite>(name).gameObject.AddComponent<BlinkSprite>();

    private static T Tween<T>(Component on) where T : UITweener
    {
        // Added disabled, so the tween waits for code to play it.
        var tween = on.gameObject.AddComponent<T>();
        tween.enabled = false;
        return tween;
    }

    // Serialized values, as Unity sets them before Awake.
    private static T Set<T>(T target, params object[] values)
    {
        // values alternates name and value, e.g. "_target", transform; an odd count runs past the
        // end.
        for (int i = 0; i < values.Length; i += 2)
        {
            FieldInfo field = null;
            // Walks up the base types because GetField does not return a base class's private
            // fields.
            for (var t = target.GetType(); field == null; t = t.BaseType)
                field = t.GetField((string)values[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(target, values[i + 1]);
        }
        return target;
    }
}
