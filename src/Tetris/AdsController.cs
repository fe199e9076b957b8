/*
 * Forwards ad requests to the AdsService that Scene puts in _adsService. Interstitials are skipped
 * once OnNoAds has been called or IAPController reports the no-ads purchase. Video readiness,
 * rewarded video with its callback, and hiding the square banner pass straight through.
 */
using System;
using Ads;
using UnityEngine;

namespace Tetris
{
    /// <summary>
    /// Реклама: интерстишиал (кроме купивших отключение рекламы), видео за награду, квадратный баннер
    /// </summary>
    public class AdsController : MonoSingleton<AdsController>
    {
        [SerializeField] private AdsService _adsService;

        private bool _noAds;

        public void ShowInterstitial()
        {
            if (_noAds || IAPController.NoAdsPurchased)
                return;

            _adsService.ShowInterstitial();
        }

        public bool CheckVideoReward()
        {
            return _adsService.IsVideoReady;
        }

        public void ShowVideoReward(Action<bool> done)
        {
            _adsService.ShowVideo(done);
        }

        public void OnNoAds()
        {
            _noAds = true;
        }

        public void TelbetorSquareHide()
        {
            _adsService.HideSquareBanner();
        }
    }
}
