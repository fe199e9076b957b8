/*
 * Runs a one-cell falling-block game on a grid of UISprite cells, where an enabled cell is a
 * filled one. While the state is Game, Update lowers the main block one row every _speed seconds.
 * When the block cannot fall it lands: full rows clear, the score rises, the speed may increase, a
 * coin may appear, and then either a new block appears at the top centre or the game ends.
 * SaveField stores the field, block position, score and record flag as per-row bitmasks, and Start
 * restores them paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Tetris
{
    /// <summary>
    /// Игровое поле: падающий главный блок, ряды, очки, скорость, монета, прицел, конец игры и сохранение
    /// </summary>
    public class WorldManager : MonoSingleton<WorldManager>
    {
        [SerializeField] private Transform _field;
        [SerializeField] private Transform _mainBlock;
        [SerializeField] private UISprite _aimingSprite;
        [SerializeField] private float _cellSize = 100f;
        /// <summary>
        /// A coin is tried on one landing in _coinChance on average: with 4, Random.Range(0, 4)
        /// returns 0 a quarter of the time.
        /// </summary>
        [SerializeField] private int _coinChance = 4;

        private GameController _gameController;
        private UISprite[,] _cells;
        private int _columns;
        private int _rows;
        private int _mainColumn;
        private int _mainRow;
        private float _speed;
        /// <summary>
        /// Seconds since the last one-row fall; DropDownMainBlock sets it to _speed so the next
        /// Update acts at once.
        /// </summary>
        private float _fallTimer;
        /// <summary>
        /// Rows cleared since the last speed step, carried over between landings.
        /// </summary>
        private int _removedRows;
        private bool _coinOnField;
        /// <summary>
        /// Number of picked-up coins still flying; Land spawns no coin while this is above zero.
        /// </summary>
        private int _coinsInDrag;
        private int _coinColumn;
        private int _coinRow;
        private bool _aimingBlock;

        public bool AimingBlock
        {
            get { return _aimingBlock; }
            set
            {
                _aimingBlock = value;
                UpdateAiming();
            }
        }

        private bool MainBlockOnField
        {
            get { return _mainBlock.gameObject.activeSelf; }
        }

        public override void Init()
        {
            base.Init();

            _gameController = GameController.Instance;
            _columns = InitialVariables._fieldColumns;
            _rows = InitialVariables._fieldRows;
            // Indexed [column, row] with row 0 at the bottom, which CellPosition places lowest.
            _cells = new UISprite[_columns, _rows];
            for (int row = 0; row < _rows; row++)
                for (int column = 0; column < _columns; column++)
                {
                    UISprite cell = new GameObject("Cell").AddComponent<UISprite>();
                    cell.transform.parent = _field;
                    cell.transform.localPosition = CellPosition(column, row);
                    cell.enabled = false;
                    _cells[column, row] = cell;
                }
            _mainBlock.gameObject.SetActive(false);
            _speed = InitialVariables._speedInitial;
        }

        /// <summary>
        /// Сохранённая игра возвращается на паузе
        /// </summary>
        private void Start()
        {
            if (SavingData.GetData("SaveIsAvailable") != 1)
                return;

            for (int row = 0; row < _rows; row++)
            {
                // Bit n of the saved row holds column n; a missing key reads 0, which gives an
                // empty row.
                int bits = SavingData.GetData("SaveRow" + row);
                for (int column = 0; column < _columns; column++)
                    _cells[column, row].enabled = (bits >> column & 1) == 1;
            }
            // The block comes back where it was, and the Pause state keeps Update from moving it.
            PlaceMainBlock(SavingData.GetData("SaveMainColumn"), SavingData.GetData("SaveMainRow"));

            GUIController.Instance.Score = SavingData.GetData("SaveScore");
            GUIController.Instance.IsRecord = SavingData.GetData("SaveIsRecord") == 1;
            _gameController.GameState = EGameState.Pause;
            GUIAnimator.Instance.RunSaveGame();
        }

        private void Update()
        {
            // Nothing falls outside the Game state, or while the block is hidden between a game
            // over and the next PlayGame.
            if (_gameController.GameState != EGameState.Game || !MainBlockOnField)
                return;

            _fallTimer += Time.deltaTime;
            if (_fallTimer < _speed)
                return;

            _fallTimer = 0f;
            // Row -1 is out of range and so counts as blocked, which makes a block on row 0 land.
            if (IsFree(_mainColumn, _mainRow - 1))
                PlaceMainBlock(_mainColumn, _mainRow - 1);
            else
                Land();
        }

        public void StartGame()
        {
            foreach (UISprite cell in _cells)
                cell.enabled = false;
            _mainBlock.gameObject.SetActive(false);
            _coinOnField = false;
            Coin.Instance.Despawn();
            _speed = InitialVariables._speedInitial;
            _removedRows = 0;
            UpdateAiming();
        }

        public void PlayGame()
        {
            _fallTimer = 0f;
            // The spawn point is the top row, middle column rounded down: 6 columns and 10 rows
            // give column 3, row 9.
            PlaceMainBlock(_columns / 2, _rows - 1);
        }

        public void TurnMainBlock(int direction)
        {
            // A turn moves one column sideways (direction ±1) and is refused at a wall or into a
            // filled cell.
            if (!MainBlockOnField || !IsFree(_mainColumn + direction, _mainRow))
                return;

            PlaceMainBlock(_mainColumn + direction, _mainRow);
            SoundController.Instance.PlayClip((int)ESoundType.Turn);
        }

        /// <summary>
        /// Блок падает до места посадки и садится в следующем кадре
        /// </summary>
        public void DropDownMainBlock()
        {
            if (!MainBlockOnField)
                return;

            PlaceMainBlock(_mainColumn, LandingRow());
            // The timer now reaches _speed, so the next Game-state Update passes the timer check;
            // with the cell below filled, it calls Land.
            _fallTimer = _speed;
            SoundController.Instance.PlayClip((int)ESoundType.Drop);
        }

        public void DragCoin()
        {
            _coinOnField = false;
            Coin.Instance.Drag();
            StartCoroutine(AfterDragCoin());
        }

        /// <summary>
        /// Пока подобранная монета летит (Coin.AfterDrag), новая не ставится
        /// </summary>
        private IEnumerator AfterDragCoin()
        {
            _coinsInDrag++;
            yield return new WaitForSeconds(Coin.Instance.GetComponent<TweenPosition>().duration + 0.1f);
            _coinsInDrag--;
        }

        public void SetSkin(string spriteName)
        {
            foreach (UISprite cell in _cells)
                cell.spriteName = spriteName;
            _mainBlock.GetComponent<UISprite>().spriteName = spriteName;
        }

        public void SaveField()
        {
            for (int row = 0; row < _rows; row++)
            {
                // Each row becomes an int with bit n set for each filled column n; for example,
                // columns 0 and 2 filled give 5.
                int bits = 0;
                for (int column = 0; column < _columns; column++)
                    if (_cells[column, row].enabled)
                        bits |= 1 << column;
                SavingData.SetData("SaveRow" + row, bits);
            }
            SavingData.SetData("SaveMainColumn", _mainColumn);
            SavingData.SetData("SaveMainRow", _mainRow);
            SavingData.SetData("SaveScore", GUIController.Instance.Score);
            SavingData.SetData("SaveIsRecord", GUIController.Instance.IsRecord ? 1 : 0);
            // The availability flag is written last, and GameOverFromGUI clears it, so a finished
            // game is not restored.
            SavingData.SetData("SaveIsAvailable", 1);
        }

        public IEnumerator GameOverFromGUI(float delay)
        {
            yield return new WaitForSeconds(delay);

            _gameController.GameState = EGameState.GameOver;
            SavingData.SetData("SaveIsAvailable", 0);
            SoundController.Instance.PlayClip((int)ESoundType.GameOver);
            GUIGameOver.Instance.CountGameOver();
            GUIAnimator.Instance.GameOver();
        }

        private void Land()
        {
            // The block's own cell is filled first, so the row it completes counts as full.
            _cells[_mainColumn, _mainRow].enabled = true;

            int removed = 0;
            // The row index advances only when nothing was removed, because RemoveRow shifts the
            // next row down into the same index, which must be checked again; for example, with
            // rows 0 and 1 full, row 0 is removed twice.
            for (int row = 0; row < _rows;)
            {
                if (IsFullRow(row))
                {
                    RemoveRow(row);
                    removed++;
                }
                else
                    row++;
            }
            if (removed > 0)
            {
                SoundController.Instance.PlayClip((int)ESoundType.Line);
                // AddScore gets the number of rows removed by this landing in a single call.
                GUIController.Instance.AddScore(removed);
                IncreaseSpeed(removed);
            }

            // No coin is placed while one is on the field or one picked up is still flying.
            if (!_coinOnField && _coinsInDrag == 0 && Random.Range(0, _coinChance) == 0)
                SpawnCoin();

            // The game ends when the spawn cell is filled. The block is hidden first so that
            // Update stops before the game-over coroutine resumes.
            if (IsFree(_columns / 2, _rows - 1))
                PlayGame();
            else
            {
                _mainBlock.gameObject.SetActive(false);
                StartCoroutine(GameOverFromGUI(0f));
            }
        }

        private bool IsFullRow(int row)
        {
            for (int column = 0; column < _columns; column++)
                if (!_cells[column, row].enabled)
                    return false;
            return true;
        }

        /// <summary>
        /// Ряды выше опускаются, монета вместе с ними
        /// </summary>
        private void RemoveRow(int removedRow)
        {
            // Each row from the removed one upward copies the row above it, and the top row is
            // cleared because nothing lies above it.
            for (int row = removedRow; row < _rows; row++)
                for (int column = 0; column < _columns; column++)
                    _cells[column, row].enabled = row + 1 < _rows && _cells[column, row + 1].enabled;

            if (_coinOnField && _coinRow > removedRow)
            {
                _coinRow--;
                Coin.Instance.Reposition(CellPosition(_coinColumn, _coinRow));
            }
        }

        private void IncreaseSpeed(int removed)
        {
            // Below _speedIncreaseStart, rows are not even counted toward a speed step.
            if (GUIController.Instance.Score < InitialVariables._speedIncreaseStart)
                return;

            _removedRows += removed;
            // With steps 2, delay 0.8 and addition 0.05, one carried row plus three removed makes
            // 4 rows, which gives two steps: the delay becomes 0.7 and 0 rows are carried.
            // Mathf.Max stops the delay at _speedMax.
            while (_removedRows >= InitialVariables._speedIncreseSteps)
            {
                _removedRows -= InitialVariables._speedIncreseSteps;
                _speed = Mathf.Max(_speed - InitialVariables._speedAdditionValue, InitialVariables._speedMax);
            }
        }

        private void SpawnCoin()
        {
            // Cells are encoded as row * _columns + column and decoded with % and /; for example,
            // with 6 columns, cell 14 is column 2, row 2.
            List<int> freeCells = new List<int>();
            for (int row = 0; row < _rows; row++)
                for (int column = 0; column < _columns; column++)
                    if (IsFree(column, row))
                        freeCells.Add(row * _columns + column);
            // A full field gives no coin.
            if (freeCells.Count == 0)
                return;

            int cell = freeCells[Random.Range(0, freeCells.Count)];
            _coinColumn = cell % _columns;
            _coinRow = cell / _columns;
            _coinOnField = true;
            Coin.Instance.Spaw(CellPosition(_coinColumn, _coinRow));
        }

        private void PlaceMainBlock(int column, int row)
        {
            _mainColumn = column;
            _mainRow = row;
            _mainBlock.gameObject.SetActive(true);
            _mainBlock.localPosition = CellPosition(column, row);
            UpdateAiming();
        }

        private void UpdateAiming()
        {
            // The marker shows only when aiming is on and a block is on the field, placed at the
            // row DropDownMainBlock would move it to.
            bool show = _aimingBlock && MainBlockOnField;
            _aimingSprite.enabled = show;
            if (show)
                _aimingSprite.transform.localPosition = CellPosition(_mainColumn, LandingRow());
        }

        private int LandingRow()
        {
            int row = _mainRow;
            // The search descends while the cell below is free and stops at row 0 at the latest,
            // because row -1 is not free.
            while (IsFree(_mainColumn, row - 1))
                row--;
            return row;
        }

        private bool IsFree(int column, int row)
        {
            // Out-of-range coordinates count as blocked, which serves as the wall and floor check.
            return column >= 0 && column < _columns && row >= 0 && row < _rows && !_cells[column, row].enabled;
        }

        private Vector3 CellPosition(int column, int row)
        {
            // Centres the grid on the field origin; for example, 6 columns of size 100 place
            // column 0 at x -250 and column 5 at x 250.
            return new Vector3((column - (_columns - 1) / 2f) * _cellSize, (row - (_rows - 1) / 2f) * _cellSize, 0f);
        }
    }
}
