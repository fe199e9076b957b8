/*
 * Walks the player through three gestures in order. NextStep matches each gesture against the
 * expected direction, then runs it on WorldManager's main block. A coroutine waits _stepDuration
 * and moves the hint to the next step; after the last step it clears FirstRun and switches the
 * game to play. _stepInProgress blocks input while a step finishes.
 */
using System.Collections;
using UnityEngine;

namespace Tetris
{
    /// <summary>
    /// Обучалка: шаги вправо, влево, бросок; у каждого шага своя подсказка
    /// </summary>
    public class Tutorial : MonoSingleton<Tutorial>
    {
        [SerializeField] private GameObject[] _stepHints;
        [SerializeField] private float _stepDuration = 0.5f;

        // жест шага: 1 - вправо, -1 - влево, 0 - тап
        private readonly int[] _steps = { 1, -1, 0 };
        private int _step;

        public bool _stepInProgress;

        public void StartTutorial()
        {
            _step = 0;
            _stepInProgress = false;
            for (int i = 0; i < _stepHints.Length; i++)
                _stepHints[i].SetActive(i == 0);
        }

        public void NextStep(int direction)
        {
            // A wrong gesture, a second gesture before FinishStep ends, or any call after the last
            // step is ignored; for example, at step 1 only -1 is accepted.
            if (_stepInProgress || _step >= _steps.Length || _steps[_step] != direction)
                return;

            _stepInProgress = true;
            if (direction == 0)
                WorldManager.Instance.DropDownMainBlock();
            else
                WorldManager.Instance.TurnMainBlock(direction);

            StartCoroutine(FinishStep());
        }

        /// <summary>
        /// Поворот во время длинного свайпа, если шаг его ждёт
        /// </summary>
        public void TurnMainBlock(int direction)
        {
            NextStep(direction);
        }

        private IEnumerator FinishStep()
        {
            yield return new WaitForSeconds(_stepDuration);

            // _stepHints needs at least as many entries as _steps, or this indexing throws.
            _stepHints[_step].SetActive(false);
            _step++;
            _stepInProgress = false;
            if (_step < _steps.Length)
            {
                _stepHints[_step].SetActive(true);
                yield break;
            }

            SavingData.SetData("FirstRun", 0);
            GameController.Instance.GameState = EGameState.Game;
        }
    }
}
