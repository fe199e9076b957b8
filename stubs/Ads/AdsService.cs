// Stand-in for the ads network's SDK: shows interstitials and rewarded videos (printed). A rewarded video
// runs until the player answers (watched to the end or closed early); the next one is loaded
// videoLoadSeconds after it, and is not ready before.
using System;
using UnityEngine;

namespace Ads
{
    public class AdsService : MonoBehaviour
    {
        public float videoLoadSeconds = 5f;
        public bool squareBannerShown;
        private float _videoReadyAt;
        private Action<bool> _videoDone;

        public bool IsVideoReady => _videoDone == null && Time.time >= _videoReadyAt;
        public bool IsVideoPlaying => _videoDone != null;

        public void ShowInterstitial() => Console.WriteLine("ad: interstitial");

        public void ShowVideo(Action<bool> done)
        {
            _videoDone = done;
            Console.WriteLine("ad: rewarded video plays [yes: watch to the end / no: close it]");
        }

        public void CloseVideo(bool watchedToEnd)
        {
            var done = _videoDone;
            _videoDone = null;
            _videoReadyAt = Time.time + videoLoadSeconds;
            Console.WriteLine(watchedToEnd ? "ad: video watched to the end" : "ad: video closed before the end");
            done(watchedToEnd);
        }

        public void HideSquareBanner() => squareBannerShown = false;
    }
}
