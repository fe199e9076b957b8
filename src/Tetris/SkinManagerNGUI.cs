/*
 * Ties the skin carousel to the saved skin state: child n of the centred list is skin n, which
 * counts as owned when n is 0 or key Skin<n> is 1. When the player centres an owned skin, it
 * becomes selected. Buying picks a random unowned skin, charges the price and centres on it. Each
 * selection is saved as CurrentSkin and pushed to WorldManager's sprites, and
 * IgnoreSkinCenterOnChild tells centring by code apart from the player's.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tetris
{
    /// <summary>
    /// Скины магазина: список спрайтов, купленные и текущий скин
    /// </summary>
    public class SkinManagerNGUI : MonoSingleton<SkinManagerNGUI>
    {
        [SerializeField] private UICenterOnChild _skinList;
        [SerializeField] private int _priceSkin = 100;
        [SerializeField] private GameObject _bigNewSkinButton;
        [SerializeField] private GameObject _bigVideoButton;

        private int _currentSkin;

        /// <summary>
        /// Пока установлен, список центрируется кодом, а не выбором игрока
        /// </summary>
        public bool IgnoreSkinCenterOnChild { get; set; }

        public bool HasNewSkin
        {
            get { return NewSkins().Count > 0; }
        }

        public override void Init()
        {
            base.Init();

            // SetCurrentSkin calls WorldManager.SetSkin, which walks that manager's cells, so
            // WorldManager.Init has to have built them before this runs.
            _skinList.onCenter = OnCenterSkin;
            SetCurrentSkin(SavingData.GetData("CurrentSkin"));
        }

        private void Start()
        {
            SwitshBigButtons();
        }

        private void Update()
        {
            // After PrepareNewSkinAfterGameOver sets the flag, one frame recentres on the current
            // skin. CenterOnCurrentSkin clears the flag, so this fires once per setting.
            if (IgnoreSkinCenterOnChild)
                CenterOnCurrentSkin();
        }

        public int getPriceSkin()
        {
            return _priceSkin;
        }

        public void SelectRandomSkin()
        {
            List<int> newSkins = NewSkins();
            if (newSkins.Count == 0)
                return;

            // Random.Range on ints excludes the upper bound, so every index from 0 to Count-1 can
            // be picked; for example, unowned skins {2, 5} each get an even chance.
            int skin = newSkins[Random.Range(0, newSkins.Count)];
            SavingData.SetData("Skin" + skin, 1);
            GUIController.Instance.AddCoin(-_priceSkin);
            SetCurrentSkin(skin);
            CenterOnCurrentSkin();
            SwitshBigButtons();
        }

        public void PrepareNewSkinAfterGameOver()
        {
            IgnoreSkinCenterOnChild = true;
        }

        public void CloseSkinMenu()
        {
            CenterOnCurrentSkin();
        }

        public void SwitshBigButtons()
        {
            bool enoughCoins = SavingData.GetData("Coins") >= _priceSkin;
            _bigNewSkinButton.SetActive(enoughCoins);
            _bigVideoButton.SetActive(!enoughCoins);
        }

        private void OnCenterSkin(GameObject item)
        {
            if (IgnoreSkinCenterOnChild)
                return;

            // The loop matches the centred item to a child index. A centred skin that is not owned
            // is ignored, and the previous current skin stays.
            for (int skin = 0; skin < _skinList.transform.childCount; skin++)
                if (_skinList.transform.GetChild(skin).gameObject == item && IsOwned(skin))
                    SetCurrentSkin(skin);
        }

        private void CenterOnCurrentSkin()
        {
            // The flag is raised around CenterOn so that OnCenterSkin returns early if onCenter
            // fires during the call, rather than treating the move as the player's choice.
            IgnoreSkinCenterOnChild = true;
            _skinList.CenterOn(_skinList.transform.GetChild(_currentSkin));
            IgnoreSkinCenterOnChild = false;
        }

        private void SetCurrentSkin(int skin)
        {
            _currentSkin = skin;
            SavingData.SetData("CurrentSkin", skin);
            WorldManager.Instance.SetSkin(_skinList.transform.GetChild(skin).GetComponent<UISprite>().spriteName);
        }

        private bool IsOwned(int skin)
        {
            // Skin 0 always counts as owned, so NewSkins never contains it.
            return skin == 0 || SavingData.GetData("Skin" + skin) == 1;
        }

        private List<int> NewSkins()
        {
            List<int> skins = new List<int>();
            for (int skin = 0; skin < _skinList.transform.childCount; skin++)
                if (!IsOwned(skin))
                    skins.Add(skin);
            return skins;
        }
    }
}
