/*
 * Runs the game's NGUI screen layer. It keeps the score, best-score and coin labels in step with
 * values persisted through SavingData. Its button callbacks move GameController.GameState between
 * menu, game, tutorial, pause, shop, settings, spinner and game-over states, and ask GUIAnimator
 * to play the matching transition. Start must run first, because it caches the singletons and
 * components that the other methods use. Points enter through AddScore, which refreshes every
 * label through UpdateScore. _bestScoresFlag marks a run that has beaten the best score: pause and
 * game-over read it, and starting or resetting a game clears it. SwitchNightMode recolours
 * cameras, board and listed widgets from ColorManager colours.
 */
using System.Collections;
using HeavyDutyInspector;
using UnityEngine;

namespace Tetris
{
    public class GUIController : MonoSingleton<GUIController>
    {
        #region Serialized Fields
        [ComplexHeader("Префабы, трансформы, геймобжекты", Style.Box, Alignment.Center, ColorEnum.White, ColorEnum.Blue)]
        [Comment("Геймобжект показывающий что при обновлении в игре есть что-то новое", CommentType.Info)]
        [SerializeField]
        private GameObject _newsInGame;

        [Comment("Лейбл очков", CommentType.Info)]
        [SerializeField]
        private UIPanel _rootPanel;
        [Comment("Лейбл очков", CommentType.Info)]
        [SerializeField]
        private GUICounter _scoresLabel;
        /// <summary>
        /// Not serialized: Start takes it from the _scoresLabel object. Reset turns it off and puts
        /// it back at full value.
        /// </summary>
        private TweenAlpha _scoresTweenAlpha;
        [Comment("Лейбл бестскоров", CommentType.Info)]
        [SerializeField]
        private UILabel _bestScoresLabel;
        [Comment("Лейбл бестскоров", CommentType.Info)]
        [SerializeField]
        private GUICounterRecord _bestScoresGameOverLabel;
        /// <summary>
        /// Null until Start fetches it from _bestScoresGameOverLabel. StartGame, StartTutorial,
        /// GameOver and the pause handlers call it without checking.
        /// </summary>
        private BlinkSprite _bestScoresGameOverBlinkSprite;
        [Comment("Лейбл рекордных очков", CommentType.Info)]
        [SerializeField]
        private UIWidget _recordScoresLabel;

        [Comment("Лейбл скоров для шары", CommentType.Info)]
        [SerializeField]
        private UILabel _sharedScoresLabel1;
        [Comment("Лейбл скоров для шары", CommentType.Info)]
        [SerializeField]
        private UILabel _sharedScoresLabel2;
        [Comment("Лейбл бестскоров для шары", CommentType.Info)]
        [SerializeField]
        private UILabel _sharedBestScoresLabel;

        [Comment("Кнопка шаринга", CommentType.Info)]
        [SerializeField]
        private BlinkSprite _shareButton;
        [Comment("Кнопка фотоаппарата шаринга", CommentType.Info)]
        [SerializeField]
        private BlinkSprite _cameraShareButton;
        [Comment("Корона над цифрой очков при рекорде", CommentType.Info)]
        [SerializeField]
        private BlinkSprite _crownBestScore;

        [Comment("Лейбл монет", CommentType.Info)]
        [SerializeField]
        private UILabel _coinsLabel;
        /// <summary>
        /// Shows the skin price minus the current coins, never below zero. GameOver and AddCoin set
        /// it.
        /// </summary>
        [Comment("Лейбл монет оставшихся до получения новго скина на большой кнопке в геймовере", CommentType.Info)]
        [SerializeField]
        private UILabel _coinsOnBigButtonLabel;

        private GameController _gameController;
        private GUIAnimator _guiAnimator;

        /// <summary>
        /// When a new skin is available after a game over, OnReset, OnResetToShop and OnOpenShop
        /// act on this tween. When none is available, OnReset and OnCloseShop switch it off and set
        /// its value to 0.
        /// </summary>
        [Comment("", CommentType.Info)]
        [SerializeField]
        private TweenAlpha _availableNewSkinTweenAlpha;


        /// <summary>
        /// SwitchNightMode uses this name with "2" appended for the mode button's normal sprite,
        /// and the bare name for the settings button sprite. The same holds for _daySpriteName.
        /// </summary>
        [SerializeField]
        [Comment("название спрайта для ночного режима", CommentType.Info)]
        private string _nightSpriteName = "EMPTY";
        [SerializeField]
        [Comment("название спрайта для дневного режима", CommentType.Info)]
        private string _daySpriteName = "EMPTY";

        [Comment("объекты ноадс", CommentType.Info)]
        [SerializeField]
        private GameObject[] _noadsGameObjects;
        [SerializeField]
        private GameObject[] _helpGameObjects;
        [SerializeField]
        private GameObject[] _frenchAppostroffs;

        [Comment("объекты кросспромо для показа и скрытия турна", CommentType.Info)]
        [SerializeField]
        private UIWidget _caprionTopWidget;
        [SerializeField]
        private UIWidget _caprionBottomWidget;
        [SerializeField]
        private UIWidget _crossAds;
        /// <summary>
        /// SwitchPromoGames toggles index 0 and index 1, so the array needs at least two entries.
        /// </summary>
        [Comment("объекты кросспромо в паузе", CommentType.Info)]
        [SerializeField]
        private GameObject[] _promogamesObjects;
        /// <summary>
        /// SwitchPromoRateGames alternates the same two indexes, so it needs at least two entries
        /// too.
        /// </summary>
        [Comment("объекты кросспромо в главное меню на месте рейта", CommentType.Info)]
        [SerializeField]
        private GameObject[] _promoRatesObjects;

        /// <summary>
        /// Start activates this object and hides _localizeHiddenObject only when the current I2
        /// language is "Chinese".
        /// </summary>
        [Comment("объекты которые прячутся при китайской локализации", CommentType.Info)]
        [SerializeField]
        private GameObject _localizeShowObject;
        [Comment("объекты которые прячутся при китайской локализации", CommentType.Info)]
        [SerializeField]
        private GameObject _localizeHiddenObject;

        [Comment("Чекбокс подсказки куда упадёт блок", CommentType.Info)]
        [SerializeField] private UIToggle _aimingToggle;

        /// <summary>
        /// SwitchNightMode writes indexes 0 and 1, so there must be at least two cameras. Camera
        /// 0's background colour also feeds the negative sprites and buttons.
        /// </summary>
        [ComplexHeader("Объекты для изменения цвета ночного режима", Style.Line, Alignment.Center, ColorEnum.Blue, ColorEnum.Blue)]
        [Comment("Камера у которой меняется цвет задника", CommentType.Info)]
        [SerializeField]
        private Camera[] _coloredCameras;
        [Comment("Спрайт игрового поля", CommentType.Info)]
        [SerializeField]
        private UISprite _boardSprite;
        [SerializeField]
        private UISprite _boardTutorialSprite;
        [SerializeField]
        private UILabel _nightModeLabel;
        /// <summary>
        /// Localization keys passed to ScriptLocalization.Get for _nightModeLabel, one for each
        /// branch of SwitchNightMode.
        /// </summary>
        [SerializeField]
        private string _keyLocalizeNightMode;
        [SerializeField]
        private string _keyLocalizeDayMode;

        /// <summary>
        /// These three arrays get _guiColor1 in SwitchNightMode, and each element keeps its own
        /// alpha. The two negative arrays below take the background colour of camera 0 instead.
        /// </summary>
        [Comment("Массивы типизированных объектов", CommentType.Info)]
        [SerializeField]
        [ReorderableArray(true)]
        private UILabel[] _colorizeLabels;
        [SerializeField]
        [ReorderableArray(true)]
        private UISprite[] _colorizeSprites;
        [SerializeField]
        [ReorderableArray(true)]
        private UIButton[] _colorizeButtons;
        [SerializeField]
        [ReorderableArray(true)]
        private UISprite[] _colorizeNegativeSprites;
        [SerializeField]
        [ReorderableArray(true)]
        private UIButton[] _colorizeNegativeButtons;

        [ComplexHeader("Кнопка ночного режима", Style.Line, Alignment.Center, ColorEnum.Blue, ColorEnum.Blue)]
        [Comment("Спрайт кнопки режима", CommentType.Info)]
        [SerializeField]
        private UIButton _nightModeButtonSprite;
        [SerializeField]
        private UISprite _nightModeSettingsButtonSprite;
        [SerializeField]
        private UIButton _leaderboardButton;
        #endregion


        #region Fields
        private int _scores;

        /// <summary>
        /// Best score as loaded in Start or committed in GameOver. During a run that beats it, the
        /// labels and the saved "BestScore" move ahead, but this field keeps the old value until
        /// GameOver.
        /// </summary>
        private int _bestScores;
        /// <summary>
        /// Set once the current run passes the best score, so the record effects in AddScore fire
        /// only once per run. StartGame, StartTutorial, OnReset and OnResetToShop clear it.
        /// </summary>
        private bool _bestScoresFlag;

        private int _coins;

        private Color _guiColor1;
        private Color _guiColor2;

        /// <summary>
        /// Set by OnExit and read by PauseOff: when it is true, PauseOff leads to game over instead
        /// of resuming, and then clears the flag.
        /// </summary>
        private bool _pausetoGameover;
        [SerializeField]
        private TweenAlpha _pauseTweenAlpha;

        /// <summary>
        /// Counts consecutive OnReset calls made while a new skin is available. It drops to 0 when
        /// no new skin is available, or when the count reaches 5 and OnReset goes to the shop
        /// instead.
        /// </summary>
        private int _counterAvailableNewSkin;
        /// <summary>
        /// True for runs started on the tutorial path. In AddScore it suppresses the record blink
        /// and animation, but not the record sound.
        /// </summary>
        private bool _isTutotialGame;
        /// <summary>
        /// Alternation state for SwitchPromoGames. _promoRateGames plays the same role for
        /// SwitchPromoRateGames.
        /// </summary>
        private bool _promoGames;
        private bool _promoRateGames;

        /// <summary>
        /// True while the news badge shown in Start is still visible. The first pause hides the
        /// badge and saves "NewsInGame" as 0, so it won't show again.
        /// </summary>
        private bool _isNewsInGame;

        [SerializeField]
        private Transform sensibilityPointOnSlider;
        #endregion


        #region Public properties
        public int Score
        {
            get
            {
                return _scores;
            }
            set
            {
                _scores = value;
            }
        }

        /// <summary>
        /// Exposes _bestScoresFlag, the per-run record state, to other code.
        /// </summary>
        public bool IsRecord
        {
            get
            {
                return _bestScoresFlag;
            }
            set
            {
                _bestScoresFlag = value;
            }
        }
        /// <summary>
        /// Persisted under "NightMode". SwitchNightMode treats 0 as one look and any other value as
        /// the other.
        /// </summary>
        public int NightMode { get; set; }

        #endregion


        #region Monobehaviour methods
        private void Start()
        {
            // Cached once here. Every later callback reaches these two singletons through the
            // fields, so these lines must run before anything else in this class.
            _gameController = GameController.Instance;
            _guiAnimator = GUIAnimator.Instance;

            _scoresLabel.SetText(0);

            // The best score is loaded before UpdateScore so that the labels show the saved value
            // right away.
            _bestScores = SavingData.GetData("BestScore");
            UpdateScore();

            // The news badge appears only when the controller enables news and the saved
            // "NewsInGame" flag is 1.
            if (_gameController._showNewsInGame && SavingData.GetData("NewsInGame") == 1)
            {
                _isNewsInGame = true;
                _newsInGame.SetActive(true);
            }

            _coins = SavingData.GetData("Coins");
            _coinsLabel.text = _coins.ToString();

            _scoresTweenAlpha = _scoresLabel.GetComponent<TweenAlpha>();
            _bestScoresGameOverBlinkSprite = _bestScoresGameOverLabel.GetComponent<BlinkSprite>();

            // The stored value is inverted: the default 1 means aiming is off, and 0 means on.
            // OnAimingSwitch writes with the same encoding.
            WorldManager.Instance.AimingBlock = SavingData.GetData("Aiming", 1) != 1;
            _aimingToggle.Set(WorldManager.Instance.AimingBlock, false);

            // NightMode must be loaded before SwitchNightMode, which branches on it.
            NightMode = SavingData.GetData("NightMode");
            SwitchNightMode();

            if (I2.Loc.LocalizationManager.CurrentLanguage == "Chinese")
            {
                _localizeHiddenObject.SetActive(false);
                _localizeShowObject.SetActive(true);
            }
            else if (I2.Loc.LocalizationManager.CurrentLanguage == "French")
            {
                foreach(var apostrophe in _frenchAppostroffs)
                {
                    apostrophe.SetActive(true);
                }
            }

            // All four states get the same sprite, so the leaderboard button looks the same when
            // hovered, pressed or disabled.
            _leaderboardButton.normalSprite = _leaderboardButton.hoverSprite = _leaderboardButton.pressedSprite = _leaderboardButton.disabledSprite = "t_bu_AndroidLeaderboards";
        }
        #endregion


        #region Callback events
        /// <summary>
        /// Restores the GUI for a loaded game. It alternates the pause promo, shows the restored
        /// Score, hides the news badge, and, if the run was already a record, hides the game-over
        /// best label and blinks the crown with its first child switched off.
        /// </summary>
        public void OnLoadGame()
        {
            SwitchPromoGames();

            _scoresLabel.SetText(Score);
            _pauseTweenAlpha.value = 1.0f;

            _newsInGame.SetActive(false);

            if (_bestScoresFlag)
            {
                _bestScoresGameOverLabel.GetComponent<UIWidget>().alpha = 0;
                _crownBestScore.StartBlink(0.1f);
                _crownBestScore.transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Unity calls this with true when the app goes to the background and false when it comes
        /// back. Nothing happens unless a game is running.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (!GameController._gameIsRun)
                return;

            if (!pauseStatus)
            {
                // On return, the GUI is touched only if the game was left paused. It then sets the
                // pause overlay tween to full, runs both save-game animations and closes any open
                // share menu.
                if (_gameController.GameState == EGameState.Pause)
                {
                    _pauseTweenAlpha.value = 1.0f;
                    _guiAnimator.RunSaveGame();
                    _guiAnimator.RunSaveGame2();

                    ShareController.Instance.HideShareMenu();
                }
            }
            else
            {
                // Going to the background mid-game does most of what OnPause does: state Pause,
                // news badge cleared, promo alternated, record display, share texture, field
                // saved. It plays no pause animation and shows no interstitial.
                if (_gameController.GameState == EGameState.Game)
                {
                    _gameController.GameState = EGameState.Pause;
                    if (_isNewsInGame)
                    {
                        _isNewsInGame = false;
                        _newsInGame.SetActive(false);

                        SavingData.SetData("NewsInGame", 0);
                    }

                    SwitchPromoGames();

                    if(_bestScoresFlag)
                    {
                        StopBlinkShareElements();
                        // During a record run the current Score is saved directly as the best
                        // score, so it survives if the app is killed while in the background.
                        SavingData.SetData("BestScore", Score);

                        _bestScoresGameOverLabel.GetComponent<UIWidget>().alpha = 0;
                        _bestScoresGameOverBlinkSprite.StartBlink();

                        _bestScoresGameOverLabel.SetText(_bestScores, true);
                    }

                    ShareController.Instance.ChangeTextureData();

                    WorldManager.Instance.SaveField();
                }
            }
        }

        //ребилд гуи после смены языка
        public void RebuildGUI()
        {
            // Refreshes the root panel so that widgets pick up new text. Per the existing comment,
            // this runs after a language change.
            _rootPanel.Refresh();
        }

        /// <summary>
        /// Hides the cross-promo, enters the Game state, shows the normal best label and hides the
        /// record label. It also stops the share and game-over blinks.
        /// </summary>
        public void StartGame()
        {
            HideCrossAds();
            _gameController.GameState = EGameState.Game;
            WorldManager.Instance.PlayGame();

            _bestScoresLabel.alpha = 1;
            _recordScoresLabel.alpha = 0;

            _shareButton.StopBlink();

            _bestScoresGameOverBlinkSprite.StopBlink();

            // UpdateScore runs while _bestScoresFlag still holds the previous run's value. The
            // flag is cleared only after that, for the new run.
            UpdateScore();

            _bestScoresFlag = false;
        }

        //обучалка
        public void StartTutorial()
        {
            _bestScoresGameOverBlinkSprite.StopBlink();
            _gameController.GameState = EGameState.Tutorial;
            WorldManager.Instance.PlayGame();

            UpdateScore();

            _bestScoresFlag = false;
        }

        /// <summary>
        /// On a record run, commits Score as the new _bestScores and blinks the game-over best
        /// label and share button. Then it works out how many coins the next skin still needs.
        /// </summary>
        public void GameOver()
        {
            if (_bestScoresFlag)
            {
                _bestScores = Score;
                _bestScoresGameOverBlinkSprite.StartBlink();

                _shareButton.StartBlink();
            }

            // Example: a skin price of 250 with 100 coins shows "150". A price of 80 with 100
            // coins gives -20, so the else branch shows "0".
            if (SkinManagerNGUI.Instance.getPriceSkin() - _coins > 0)
            {
                _coinsOnBigButtonLabel.text = (SkinManagerNGUI.Instance.getPriceSkin() - _coins).ToString();
            }
            else
            {
                _coinsOnBigButtonLabel.text = "0";
            }

            UpdateScore();

            // Each game over alternates which rate-slot promo object is shown.
            SwitchPromoRateGames();
        }

        /// <summary>
        /// Stops and restores the score tween, refreshes the labels, then submits and saves
        /// _bestScores. So this must follow GameOver for a new record to be sent.
        /// </summary>
        public void Reset()
        {
            _scoresTweenAlpha.enabled = false;

            _scoresTweenAlpha.value = 1;

            UpdateScore();

            //социалки
            SocialController.Instance.SubmitScore(_bestScores);

            SavingData.SetData("BestScore", _bestScores);
        }

        /// <summary>
        /// Points count only in the Game and Tutorial states. Example: best 50, score 40,
        /// AddScore(20) gives 60. That is above 50 with the flag clear, so the record sound plays,
        /// plus blinks and animation outside the tutorial, and the flag is set. Later points skip
        /// this block.
        /// </summary>
        public void AddScore(int value)
        {
            if (GameController.Instance.GameState == EGameState.Game || GameController.Instance.GameState == EGameState.Tutorial)
            {
                Score += value;
                UpdateScore();

                if (Score > _bestScores)
                {
                    // With no best score yet (0), the flag is set first, so a player's first
                    // scoring run plays no record sound or blink.
                    if (_bestScores == 0)
                    {
                        _bestScoresFlag = true;
                    }

                    if (!_bestScoresFlag)
                    {
                        SoundController.Instance.PlayClip((int)ESoundType.RecordScore);

                        //мигание рекорда
                        if (!_isTutotialGame)
                        {
                            _cameraShareButton.StartBlink(2.0f);
                            _crownBestScore.StartBlink(2.0f);

                            _guiAnimator.BestScore();
                        }

                        _bestScoresFlag = true;
                    }
                }
            }
        }
        /// <summary>
        /// Writes Score to every score label. The best labels show whichever is higher, Score or
        /// _bestScores. Example: best 100 and score 120 show 120 everywhere and save 120 as
        /// "BestScore", while _bestScores stays 100.
        /// </summary>
        public void UpdateScore()
        {
            _scoresLabel.SetText(Score);

            _sharedScoresLabel2.text = _sharedScoresLabel1.text = Score.ToString();

            if (Score > _bestScores)
            {
                _bestScoresLabel.text = _sharedBestScoresLabel.text = _sharedScoresLabel1.text;
                _bestScoresGameOverLabel.SetText(Score, _bestScoresFlag);
                // This saves on every refresh while the run is ahead of the best score, not only
                // at game over.
                SavingData.SetData("BestScore", Score);
            }
            else
            {
                _bestScoresLabel.text = _sharedBestScoresLabel.text = _bestScores.ToString();
                _bestScoresGameOverLabel.SetText(_bestScores, _bestScoresFlag);
            }
        }

        /// <summary>
        /// Adds the coins and saves the total right away. The big-button label uses the same
        /// formula as GameOver, clamped to 0 with Mathf.Max.
        /// </summary>
        public void AddCoin(int value)
        {
            _coins += value;
            _coinsLabel.text = _coins.ToString();

            _coinsOnBigButtonLabel.text = Mathf.Max(0, SkinManagerNGUI.Instance.getPriceSkin() - _coins).ToString();

            SavingData.SetData("Coins", _coins);
        }

        /// <summary>
        /// If the run is a record, shows the game-over best label again. Then it either starts game
        /// over with no delay (after OnExit) or goes back to the Game state.
        /// </summary>
        public void PauseOff()
        {
            if (_bestScoresFlag)
            {
                _bestScoresGameOverLabel.GetComponent<UIWidget>().alpha = 1;
            }

            if (_pausetoGameover)
            {
                // _pausetoGameover is cleared right after the coroutine starts, so the next
                // PauseOff resumes normally.
                StartCoroutine(WorldManager.Instance.GameOverFromGUI(0f));
                _pausetoGameover = false;
            }
            else
            {
                _gameController.GameState = EGameState.Game;
            }
        }

        /// <summary>
        /// Deactivates every object in _noadsGameObjects.
        /// </summary>
        public void HideIAPButtons()
        {
            for (int i = 0; i < _noadsGameObjects.Length; i++)
            {
                _noadsGameObjects[i].SetActive(false);
            }
        }

        /// <summary>
        /// Reads four entries of ColorManager._guiColors (indexes 0 to 3). With NightMode 0 the
        /// cameras get colour 0, the board colour 3 and the tinted widgets colour 1. Any other
        /// value gives cameras colour 2, board colour 1 and widgets colour 0.
        /// </summary>
        public void SwitchNightMode()
        {
            if (NightMode == 0)
            {
                _nightModeLabel.text = I2.Loc.ScriptLocalization.Get(_keyLocalizeNightMode);
                _nightModeButtonSprite.normalSprite = _nightSpriteName + "2";
                _nightModeSettingsButtonSprite.spriteName = _nightSpriteName;

                _coloredCameras[0].backgroundColor = ColorManager.Instance._guiColors[0];
                _coloredCameras[1].backgroundColor = ColorManager.Instance._guiColors[0];

                _boardSprite.color = _boardTutorialSprite.color = ColorManager.Instance._guiColors[3];

                _guiColor1 = ColorManager.Instance._guiColors[1];
                _guiColor2 = ColorManager.Instance._guiColors[3];
            }
            else
            {
                _nightModeLabel.text = I2.Loc.ScriptLocalization.Get(_keyLocalizeDayMode);
                _nightModeButtonSprite.normalSprite = _daySpriteName + "2";
                _nightModeSettingsButtonSprite.spriteName = _daySpriteName;

                _coloredCameras[0].backgroundColor = ColorManager.Instance._guiColors[2];
                _coloredCameras[1].backgroundColor = ColorManager.Instance._guiColors[2];

                _boardSprite.color = _boardTutorialSprite.color = ColorManager.Instance._guiColors[1];

                _guiColor1 = ColorManager.Instance._guiColors[0];
                _guiColor2 = ColorManager.Instance._guiColors[1];
            }

            // Only the RGB channels change; each label keeps its own alpha. Buttons below get the
            // same colour for all four of their states.
            for (int i = 0; i < _colorizeLabels.Length; i++)
                _colorizeLabels[i].color = new Color(_guiColor1.r, _guiColor1.g, _guiColor1.b, _colorizeLabels[i].color.a);

            for (int i = 0; i < _colorizeButtons.Length; i++)
                _colorizeButtons[i].defaultColor = _colorizeButtons[i].hover = _colorizeButtons[i].pressed = _colorizeButtons[i].disabledColor = new Color(_guiColor1.r, _guiColor1.g, _guiColor1.b, _colorizeButtons[i].defaultColor.a);

            for (int i = 0; i < _colorizeSprites.Length; i++)
                _colorizeSprites[i].color = new Color(_guiColor1.r, _guiColor1.g, _guiColor1.b, _colorizeSprites[i].color.a);

            // Negative sprites take the RGB of camera 0's background, so they contrast with the
            // tinted widgets, and each keeps its alpha.
            for (int i = 0; i < _colorizeNegativeSprites.Length; i++)
            {
                _colorizeNegativeSprites[i].color = new Color(_coloredCameras[0].backgroundColor.r, _coloredCameras[0].backgroundColor.g, _coloredCameras[0].backgroundColor.b, _colorizeNegativeSprites[i].color.a);
            }

            // Negative buttons copy camera 0's background colour whole, alpha included, into all
            // four states.
            for (int i = 0; i < _colorizeNegativeButtons.Length; i++)
                _colorizeNegativeButtons[i].defaultColor = _colorizeNegativeButtons[i].hover = _colorizeNegativeButtons[i].pressed = _colorizeNegativeButtons[i].disabledColor = _coloredCameras[0].backgroundColor;
        }

        /// <summary>
        /// Waits 60% of the given time before choosing a random skin. Example: a 1.5 s clip gives a
        /// 0.9 s wait.
        /// </summary>
        private IEnumerator SwitchToRandomSkin(float delay)
        {
            yield return new WaitForSeconds(delay * 0.6f);

            SkinManagerNGUI.Instance.SelectRandomSkin();
        }

        private void ShowHelp()
        {
            for (int i = 0; i < _helpGameObjects.Length; i++)
            {
                _helpGameObjects[i].SetActive(true);
            }
        }
        public void HideHelp()
        {
            for (int i = 0; i < _helpGameObjects.Length; i++)
            {
                _helpGameObjects[i].SetActive(false);
            }
        }

        /// <summary>
        /// Shows the cross-promo widget and hides both caption widgets. HideCrossAds does the
        /// reverse.
        /// </summary>
        public void ShowCrossAds()
        {
            _crossAds.alpha = 1.0f;
            _caprionTopWidget.alpha = 0.0f;
            _caprionBottomWidget.alpha = 0.0f;
        }

        public void HideCrossAds()
        {
            _crossAds.alpha = 0.0f;
            _caprionTopWidget.alpha = 1.0f;
            _caprionBottomWidget.alpha = 1.0f;
        }

        /// <summary>
        /// Flips between promo objects 0 and 1 on each call. The first call, with the flag false,
        /// shows object 1.
        /// </summary>
        private void SwitchPromoGames()
        {
            if(_promoGames)
            {
                _promogamesObjects[0].SetActive(true);
                _promogamesObjects[1].SetActive(false);
            }
            else
            {
                _promogamesObjects[1].SetActive(true);
                _promogamesObjects[0].SetActive(false);
            }

            _promoGames = !_promoGames;
        }

        /// <summary>
        /// Same alternation as SwitchPromoGames, applied to the rate-slot promo pair.
        /// </summary>
        private void SwitchPromoRateGames()
        {
            if (_promoRateGames)
            {
                _promoRatesObjects[0].SetActive(true);
                _promoRatesObjects[1].SetActive(false);
            }
            else
            {
                _promoRatesObjects[1].SetActive(true);
                _promoRatesObjects[0].SetActive(false);
            }

            _promoRateGames = !_promoRateGames;
        }

        public void StopBlinkShareElements()
        {
            _cameraShareButton.StopBlink();
            _crownBestScore.StopBlink();
        }

        /// <summary>
        /// Zeroes the score and starts the world. While saved "FirstRun" is 1, the run goes through
        /// the tutorial with help hidden. Otherwise the help objects show and the normal play
        /// animation runs.
        /// </summary>
        public void OnPlayButton()
        {
            Score = 0;
            _scoresLabel.SetText(Score);

            WorldManager.Instance.StartGame();

            if (SavingData.GetData("FirstRun") == 1)
            {
                //включить анимацию для обучалки
                Tutorial.Instance.StartTutorial();

                _guiAnimator.FirstPlayGameNormal();
                HideHelp();

                _isTutotialGame = true;
            }
            else
            {
                ShowHelp();

                _guiAnimator.PlayGameNormal();
                _isTutotialGame = false;
            }
        }

        /// <summary>
        /// Same branching as OnPlayButton, but uses the animations for starting from the shop.
        /// </summary>
        public void OnPlayFromShop()
        {
            Score = 0;
            _scoresLabel.SetText(Score);

            WorldManager.Instance.StartGame();

            if (SavingData.GetData("FirstRun") == 1)
            {
                Tutorial.Instance.StartTutorial();
                _guiAnimator.FirstPlayGameFromShop();
                HideHelp();

                _isTutotialGame = true;
            }
            else
            {
                ShowHelp();

                _guiAnimator.CloseShopPlayGame();
                _isTutotialGame = false;
            }
        }

        /// <summary>
        /// "FirstRun" is 1 only while the world and tutorial start, and is left at 0 afterwards. So
        /// later OnPlayButton and OnPlayFromShop calls take their non-tutorial branch.
        /// </summary>
        public void OnPlayTutorial()
        {
            Score = 0;
            _scoresLabel.SetText(Score);
            _isTutotialGame = true;

            SavingData.SetData("FirstRun", 1);
            WorldManager.Instance.StartGame();
            Tutorial.Instance.StartTutorial();
            _guiAnimator.PlayTutirial();
            HideHelp();
            SavingData.SetData("FirstRun", 0);
        }

        /// <summary>
        /// Returns from game over to the menu. Trace: with a new skin available on each reset, the
        /// counter goes 1 through 5. The sixth call sees 5, clears it and goes to the shop instead.
        /// </summary>
        public void OnReset()
        {
            if (_counterAvailableNewSkin == 5)
            {
                _counterAvailableNewSkin = 0;
                OnResetToShop();
                return;
            }

            SkinManagerNGUI.Instance.IgnoreSkinCenterOnChild = true;

            _guiAnimator.ResetNormalToNormal();

            if (GUIGameOver.Instance.NewSkinAvailable)
            {
                _counterAvailableNewSkin++;
                _availableNewSkinTweenAlpha.Toggle();
                SkinManagerNGUI.Instance.PrepareNewSkinAfterGameOver();
                // The random skin switch is timed from the length of the "06_GameOverToMenu" clip,
                // through SwitchToRandomSkin's 60% wait.
                StartCoroutine(SwitchToRandomSkin(_guiAnimator.ClipLeght("06_GameOverToMenu")));
            }
            else
            {
                _counterAvailableNewSkin = 0;
                _availableNewSkinTweenAlpha.enabled = false;
                _availableNewSkinTweenAlpha.value = 0;
            }

            _bestScoresFlag = false;

            _gameController.GameState = EGameState.Menu;
        }

        /// <summary>
        /// Goes from game over to the shop. It never touches _counterAvailableNewSkin, which
        /// OnReset has already cleared on the path that reaches here.
        /// </summary>
        public void OnResetToShop()
        {
            SkinManagerNGUI.Instance.IgnoreSkinCenterOnChild = true;
            _guiAnimator.ResetNormalToShop();

            if(GUIGameOver.Instance.NewSkinAvailable)
            {
                _availableNewSkinTweenAlpha.Toggle();
                SkinManagerNGUI.Instance.PrepareNewSkinAfterGameOver();
                StartCoroutine(SwitchToRandomSkin(_guiAnimator.ClipLeght("06_GameOverToShop")));
            }

            _bestScoresFlag = false;

            _gameController.GameState = EGameState.Shop;
        }

        /// <summary>
        /// Works only from the Game state. It clears the news badge, shows the record on the
        /// game-over label, saves the field, then enters Pause, plays the pause animation and
        /// restarts the pause tween.
        /// </summary>
        public void OnPause()
        {
            if (_gameController.GameState != EGameState.Game)
                return;

            if(_isNewsInGame)
            {
                _isNewsInGame = false;
                _newsInGame.SetActive(false);

                SavingData.SetData("NewsInGame", 0);
            }

            if (_bestScoresFlag)
            {
                StopBlinkShareElements();

                _bestScoresGameOverLabel.GetComponent<UIWidget>().alpha = 0;
                _bestScoresGameOverBlinkSprite.StartBlink();
                _bestScoresGameOverLabel.SetText(_bestScores, true);
            }

            WorldManager.Instance.SaveField();

            _gameController.GameState = EGameState.Pause;
            _guiAnimator.PauseOn();

            _pauseTweenAlpha.ResetToBeginning();
            _pauseTweenAlpha.PlayForward();

            AdsController.Instance.ShowInterstitial();

            SwitchPromoGames();
            // Any exception from ChangeTextureData is ignored. All the pause steps have already
            // run by then.
            try
            {
                ShareController.Instance.ChangeTextureData();
            }
            catch (System.Exception) { }
        }

        public void OnContinue()
        {
            _guiAnimator.PauseOff();
        }

        /// <summary>
        /// Marks the saved game as unavailable and sets _pausetoGameover before closing the pause
        /// screen. A following PauseOff then leads to game over instead of resuming.
        /// </summary>
        public void OnExit()
        {
            SavingData.SetData("SaveIsAvailable", 0);
            _pausetoGameover = true;
            _guiAnimator.PauseOff();
        }

        /// <summary>
        /// Enters the Settings state and starts InputController's escape-button coroutine before
        /// playing the animation. OnOpenShop and OnCloseSpinner also start that coroutine.
        /// </summary>
        public void OnOpenSettings()
        {
            _gameController.GameState = EGameState.Settings;
            StartCoroutine(InputController.Instance.EscapeButtonCoroutine());
            _guiAnimator.OpenSettings();
        }
        public void OnCloseSettings()
        {
            _gameController.GameState = EGameState.Menu;
            _guiAnimator.CloseSettings();
        }

        /// <summary>
        /// With a new skin available, prepares it and picks a random skin timed from the
        /// "09_OpenShop" clip. Otherwise it only sets IgnoreSkinCenterOnChild.
        /// </summary>
        public void OnOpenShop()
        {
            if (GUIGameOver.Instance.NewSkinAvailable)
            {
                SkinManagerNGUI.Instance.PrepareNewSkinAfterGameOver();
                StartCoroutine(SwitchToRandomSkin(_guiAnimator.ClipLeght("09_OpenShop")));
            }
            else
            {
                SkinManagerNGUI.Instance.IgnoreSkinCenterOnChild = true;
            }

            StartCoroutine(InputController.Instance.EscapeButtonCoroutine());

            _gameController.GameState = EGameState.Shop;
            _guiAnimator.OpenShop();
        }

        /// <summary>
        /// Switches the new-skin indicator off only when no new skin is available, then closes the
        /// skin menu and returns to Menu.
        /// </summary>
        public void OnCloseShop()
        {
            if (!GUIGameOver.Instance.NewSkinAvailable)
            {
                _availableNewSkinTweenAlpha.enabled = false;
                _availableNewSkinTweenAlpha.value = 0;
            }

            SkinManagerNGUI.Instance.CloseSkinMenu();

            _gameController.GameState = EGameState.Menu;
            _guiAnimator.CloseShop();
        }

        public void OnTakeScreenshot()
        {
        }

        public void OnGetPresent()
        {
            _guiAnimator.Present();
        }

        public void OnPresentForVideo()
        {
            _guiAnimator.PresentForVideo();
        }

        public void OnClosePresent()
        {
            _guiAnimator.CloseAfterPresent();
        }

        /// <summary>
        /// Goes back from the spinner to the state it was opened from: SpinnerMenu returns to Shop,
        /// SpinnerGameOver to GameOver. Any other state is left as is.
        /// </summary>
        public void OnCloseSpinner()
        {
            _guiAnimator.SpinnerToNormal();
            if (_gameController.GameState == EGameState.SpinnerMenu)
            {
                _gameController.GameState = EGameState.Shop;
            }
            else if(_gameController.GameState == EGameState.SpinnerGameOver)
            {
                _gameController.GameState = EGameState.GameOver;
            }
            StartCoroutine(InputController.Instance.EscapeButtonCoroutine());
        }

        /// <summary>
        /// Maps 1 to 0 and every other value to 1, so a saved 0 becomes 1. The new value is saved
        /// before the colours are reapplied.
        /// </summary>
        public void OnSwitchNightMode()
        {
            NightMode = (NightMode == 1) ? 0 : 1;
            SavingData.SetData("NightMode", NightMode);
            SwitchNightMode();
        }

        /// <summary>
        /// Passes the Facebook app package id and a deep-link string built from the publisher page
        /// value in URLS.
        /// </summary>
        public void OnFacebook()
        {
            NativeAndroid.Instance.RequestOpenFacebook(null, "com.facebook.katana", "fb://facewebmodal/f?href=" + URLS.Instance.PUBLISHER_FB);
        }

        public void OnRemoveAds()
        {
            IAPController.Instance.NoAds();
        }

        public void OnRestorePurshase()
        {
            IAPController.Instance.RestoreTransactions();
        }

        public void OnRateApp()
        {
            NativeAndroid.Instance.RateApp();
        }

        public void OnLeaderboard()
        {
            SocialController.Instance.ShowLeaderboard();
        }

        public void OnOpenOtherGameHop()
        {
            NativeAndroid.Instance.OpenOtherAppsHop();
        }

        public void OnOpenOtherGameTurn()
        {
            NativeAndroid.Instance.OpenOtherAppsTurn();
        }
        /// <summary>
        /// Reads the toggle that fired the event. It applies its value to WorldManager and saves it
        /// inverted, the encoding Start expects.
        /// </summary>
        public void OnAimingSwitch()
        {
            WorldManager.Instance.AimingBlock = UIToggle.current.value;
            SavingData.SetData("Aiming", !UIToggle.current.value ? 1 : 0);
        }

        /// <summary>
        /// Дебажные методы
        /// </summary>
        public void OnDebugGameOver()
        {
            if (!_gameController._testBuild)
                return;

            StartCoroutine(WorldManager.Instance.GameOverFromGUI(0f));
        }
        #endregion
    }
}
