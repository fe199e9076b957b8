/*
 * Holds the balance settings edited in the inspector and, in Init, copies them into the static
 * InitialVariables that WorldManager.Init reads, so this Init has to run first. It then seeds
 * first-launch save values and puts the game in the menu state. The static _gameIsRun flag is set
 * only once Start runs.
 */
using HeavyDutyInspector;
using UnityEngine;

namespace Tetris
{
    public class GameController : MonoSingleton<GameController>
    {
        [ComplexHeader("Баланс", Style.Line, Alignment.Center, ColorEnum.White, ColorEnum.Green)]
        [SerializeField] private int _fieldColumns = 6;
        [SerializeField] private int _fieldRows = 10;
        /// <summary>
        /// Speed values are seconds between one-row falls, so a smaller value is faster; _speedMax
        /// is the lowest value the delay can reach.
        /// </summary>
        [SerializeField] private float _speedInitial = 0.8f;
        [SerializeField] private int _speedIncreaseStart = 10;
        /// <summary>
        /// The delay drops by _speedAdditionValue once for each of this many removed rows, and only
        /// after the score reaches _speedIncreaseStart (see WorldManager.IncreaseSpeed).
        /// </summary>
        [SerializeField] private int _speedIncreseSteps = 2;
        [SerializeField] private float _speedMax = 0.1f;
        [SerializeField] private float _speedAdditionValue = 0.05f;

        [Comment("Тестовый билд", CommentType.Info)]
        public bool _testBuild;
        [Comment("Показывать новинку в игре", CommentType.Info)]
        public bool _showNewsInGame;

        public static bool _gameIsRun;

        public EGameState GameState { get; set; }

        public override void Init()
        {
            base.Init();

            InitialVariables._fieldColumns = _fieldColumns;
            InitialVariables._fieldRows = _fieldRows;
            InitialVariables._speedInitial = _speedInitial;
            InitialVariables._speedIncreaseStart = _speedIncreaseStart;
            InitialVariables._speedIncreseSteps = _speedIncreseSteps;
            InitialVariables._speedMax = _speedMax;
            InitialVariables._speedAdditionValue = _speedAdditionValue;

            // This only writes keys that are not yet saved, so later launches keep their values.
            SavingData.SetFirstLaunchData();
            GameState = EGameState.Menu;
        }

        private void Start()
        {
            _gameIsRun = true;
        }
    }
}
