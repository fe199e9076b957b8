/*
 * Shows the right buttons on the game-over screen and requests an interstitial after a set number
 * of game overs. WorldManager.GameOverFromGUI calls CountGameOver, which advances the counter and
 * then refreshes the new-skin button from the coin balance and the skin manager's stock. Start
 * swaps the spin buttons once the saved spinner flag is set.
 */
using UnityEngine;

namespace Tetris
{
    /// <summary>
    /// Кнопки экрана конца игры и счётчик интерстишиала
    /// </summary>
    public class GUIGameOver : MonoSingleton<GUIGameOver>
    {
        [SerializeField] private GameObject _newSkinButton;
        [SerializeField] private GameObject _videoRewardButton;
        [SerializeField] private GameObject _freeSpinButton;
        [SerializeField] private GameObject _videoSpinButton;
        /// <summary>
        /// With the default 3, the third, sixth and ninth calls request an interstitial; a value of
        /// 0 or 1 makes every call request one.
        /// </summary>
        [SerializeField] private int _gameOversForInterstitial = 3;

        private int _interstitialCounter;

        public bool NewSkinAvailable
        {
            // True only when the saved coins reach the skin price and at least one skin is still
            // unowned; for example, 120 coins at price 100 with every skin owned gives false.
            get { return SavingData.GetData("Coins") >= SkinManagerNGUI.Instance.getPriceSkin() && SkinManagerNGUI.Instance.HasNewSkin; }
        }

        private void Start()
        {
            if (SavingData.GetData("SpinnerIsUse") == 1)
                ReplaceSpinnerButtons();
        }

        public void CountGameOver()
        {
            _interstitialCounter++;
            if (_interstitialCounter >= _gameOversForInterstitial)
            {
                // The counter is reset before the ad is requested, so the next interstitial again
                // needs the full count.
                ResetInterstetialCounter();
                AdsController.Instance.ShowInterstitial();
            }
            ReplaceNewSkinButton();
        }

        public void ResetInterstetialCounter()
        {
            _interstitialCounter = 0;
        }

        /// <summary>
        /// Exactly one of the two buttons is shown: the new skin when it is affordable, otherwise
        /// the video reward.
        /// </summary>
        public void ReplaceNewSkinButton()
        {
            bool newSkin = NewSkinAvailable;
            _newSkinButton.SetActive(newSkin);
            _videoRewardButton.SetActive(!newSkin);
        }

        public void ReplaceSpinnerButtons()
        {
            _freeSpinButton.SetActive(false);
            _videoSpinButton.SetActive(true);
        }
    }
}
