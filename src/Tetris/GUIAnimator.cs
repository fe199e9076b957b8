/*
 * Plays named clips on the Animation beside it. For clips that hand off, it calls another class's
 * method once the clip's length has passed. GUIController, VideoReward and SpinnerVideoReward
 * trigger these methods and are called back, so clip lengths set the delays before StartGame,
 * GameOver, Reset and the others run. Every clip name must exist on the Animation.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Tetris
{
    /// <summary>
    /// Клипы гуи. Где после клипа игра продолжается в другом классе, метод вызывается по окончании клипа
    /// </summary>
    public class GUIAnimator : MonoSingleton<GUIAnimator>
    {
        private Animation _animation;

        public override void Init()
        {
            base.Init();
            // The Animation must sit on the same GameObject; Instance runs Init before any play
            // method uses it.
            _animation = GetComponent<Animation>();
        }

        public float ClipLeght(string clipName)
        {
            return _animation.GetClip(clipName).length;
        }

        private void Play(string clipName, Action afterClip = null)
        {
            _animation.Play(clipName);
            // The callback waits for the clip's stored length, not for the animation's actual end;
            // with a 0.5 s clip it runs about half a second after Play.
            if (afterClip != null)
                StartCoroutine(AfterClip(ClipLeght(clipName), afterClip));
        }

        private IEnumerator AfterClip(float delay, Action afterClip)
        {
            yield return new WaitForSeconds(delay);
            afterClip();
        }

        /// <summary>
        /// The callback's target is read from GUIController.Instance when this method is called,
        /// which creates that singleton if needed.
        /// </summary>
        public void PlayGameNormal() { Play("01_PlayGame", GUIController.Instance.StartGame); }
        public void FirstPlayGameNormal() { Play("01_FirstPlayGame", GUIController.Instance.StartTutorial); }
        public void PlayTutirial() { Play("01_PlayTutorial", GUIController.Instance.StartTutorial); }

        public void PauseOn() { Play("02_PauseOn"); }
        public void PauseOff() { Play("02_PauseOff", GUIController.Instance.PauseOff); }

        public void RunSaveGame() { Play("03_RunSaveGame", GUIController.Instance.OnLoadGame); }
        public void RunSaveGame2() { Play("03_RunSaveGame2"); }

        public void OpenSettings() { Play("04_OpenSettings"); }
        public void CloseSettings() { Play("04_CloseSettings"); }

        public void GameOver() { Play("05_GameOver", GUIController.Instance.GameOver); }

        /// <summary>
        /// Both call Reset once the clip ends; only the clip differs.
        /// </summary>
        public void ResetNormalToNormal() { Play("06_GameOverToMenu", GUIController.Instance.Reset); }
        public void ResetNormalToShop() { Play("06_GameOverToShop", GUIController.Instance.Reset); }

        public void BestScore() { Play("07_BestScore"); }

        public void Present() { Play("08_Present"); }
        public void PresentForVideo() { Play("08_PresentForVideo"); }
        public void CloseAfterPresent() { Play("08_CloseAfterPresent"); }

        public void OpenShop() { Play("09_OpenShop"); }
        public void CloseShop() { Play("09_CloseShop"); }
        public void CloseShopPlayGame() { Play("09_CloseShopPlayGame", GUIController.Instance.StartGame); }
        public void FirstPlayGameFromShop() { Play("09_FirstPlayGameFromShop", GUIController.Instance.StartTutorial); }

        /// <summary>
        /// RewarVideo runs when the clip ends, in game here and in the menu below.
        /// </summary>
        public void VideoRewarded() { Play("10_VideoRewarded", VideoReward.Instance.RewarVideo); }
        public void AfterVideoRewarded() { Play("10_AfterVideoRewarded"); }
        public void VideoRewardedInMenu() { Play("10_VideoRewardedInMenu", VideoReward.Instance.RewarVideo); }
        public void AfterVideoRewardedInMenu() { Play("10_AfterVideoRewardedInMenu"); }

        public void BeforeSpinner() { Play("11_BeforeSpinner"); }
        public void AfterSpinner() { Play("11_AfterSpinner"); }
        /// <summary>
        /// HideMenu runs when the spinner's closing clip ends.
        /// </summary>
        public void SpinnerToNormal() { Play("11_SpinnerToNormal", SpinnerVideoReward.Instance.HideMenu); }
    }
}
