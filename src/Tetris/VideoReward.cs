/*
 * Grants crystals for a rewarded video from the shop or game-over screen. The amount is saved and
 * falls by a step after each reward, within a min and max. ShowVideoReward starts the ad.
 * AfterShowVideo plays the screen's reward animation. RewarVideo spawns the crystals and lowers
 * the amount. AfterRewarVideo restores the state and refreshes the labels.
 */
using System.Collections;
using UnityEngine;

namespace Tetris
{
	public class VideoReward : MonoSingleton<VideoReward>
	{
		#region переменные
		[SerializeField]
		private Transform _buttonTransform;
		[SerializeField]
		private UILabel[] _labelPrice;
		[SerializeField]
		private UILabel _labelBeforePrice;
		[SerializeField]
		private UILabel _labelAfterPrice;
		[SerializeField]
		private TweenAlpha _widgetNoResult;
		[SerializeField]
		private TweenAlpha _videoNotReady;
		private int _videoRewardValue;
		private bool _videoInView;
		private EGameState _gameStateOnStartingVideoRewarded;
		[SerializeField]
		private int _videoRewardMin = 20;
		[SerializeField]
		private int _videoRewardMax = 50;
		[SerializeField]
		private int _videoRewardStep = 10;
		#endregion

		#region Инициализация
		public override void Init()
		{
			base.Init();
			// With no saved value, the reward starts at the maximum.
			_videoRewardValue = EncryptedPlayerPrefs.GetInt("VideoReward", _videoRewardMax);
			string rewardValue = string.Format("+{0}", _videoRewardValue);
			foreach (UILabel item in _labelPrice)
			{
				item.text = rewardValue;
			}
		}
		#endregion

		#region Методы
		public void ShowVideoReward()
		{
			
			if (AdsController.Instance.CheckVideoReward())
			{
				if (_videoInView)
				{
					return;
				}
				_videoInView = true;
				_gameStateOnStartingVideoRewarded = GameController.Instance.GameState;
				// The button being clicked becomes the point the crystals fly from.
				_buttonTransform = UIButton.current.transform;
				AdsController.Instance.ShowVideoReward(AfterShowVideo);
			}
			else
			{
				_videoNotReady.ResetToBeginning();
				_videoNotReady.PlayForward();
			}
		}
		public void AfterShowVideo(bool reward)
		{
			if (reward)
			{
				if (_gameStateOnStartingVideoRewarded == EGameState.GameOver)
				{
					GUIGameOver.Instance.ResetInterstetialCounter();
					GUIAnimator.Instance.VideoRewarded();
				}
				else if (_gameStateOnStartingVideoRewarded == EGameState.Shop)
				{
					GUIAnimator.Instance.VideoRewardedInMenu();
				}
			}
			else
			{
				StartCoroutine(AfterVideoIncomplete());
			}
		}
		public void RewarVideo()
		{

			CrystallManager.Instance.CreateCrystalls(AfterRewarVideo, _videoRewardValue, _buttonTransform.position, 15);
			// With the defaults, 50, 40, 30, 20, 20: it never drops below the minimum.
			_videoRewardValue = Mathf.Clamp(_videoRewardValue - _videoRewardStep, _videoRewardMin, _videoRewardMax);
			SavingData.SetData("VideoReward", _videoRewardValue);
		}
		public void AfterRewarVideo()
		{
			if (_gameStateOnStartingVideoRewarded == EGameState.GameOver)
			{
				GUIAnimator.Instance.AfterVideoRewarded();
				GUIGameOver.Instance.ReplaceNewSkinButton();

			}
			else if (_gameStateOnStartingVideoRewarded == EGameState.Shop)
			{
				SkinManagerNGUI.Instance.SwitshBigButtons();
				GUIAnimator.Instance.AfterVideoRewardedInMenu();
			}
			// Labels show the already lowered amount for the next video.
			GameController.Instance.GameState = _gameStateOnStartingVideoRewarded;
			string rewardValue = string.Format("+{0}", _videoRewardValue);
			foreach (UILabel item in _labelPrice)
			{
				item.text = rewardValue;
			}
			_videoInView = false;
		}
		private IEnumerator AfterVideoIncomplete()
		{
			_widgetNoResult.PlayForward();
			yield return new WaitForSeconds(2.5f);
			_widgetNoResult.PlayReverse();
			yield return new WaitForSeconds(0.5f);
			GameController.Instance.GameState = _gameStateOnStartingVideoRewarded;
			_videoInView = false;
		}
		#endregion
	}
}
