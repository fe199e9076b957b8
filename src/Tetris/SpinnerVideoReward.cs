/*
 * Runs a twelve-sector reward wheel that is paid for with a rewarded video, except the very first
 * spin, which is free. Init deals the configured reward values onto the sector labels at random.
 * Spin or Respin opens the panel and calls ShowVideoReward. AfterVideoReward either shows a claim
 * button that leads to OnGetReward, or starts VideoRewardAction directly. VideoRewardAction
 * accelerates, holds and slows the pointer, reads the sector it stops on and hands that amount to
 * CrystallManager with AfterRewarVideo as the callback. _videoInView blocks a new run until
 * AfterRewarVideo or AfterVideoIncomplete clears it.
 */
using HeavyDutyInspector;
using System.Collections;
using UnityEngine;

namespace Tetris
{
	public class SpinnerVideoReward : MonoSingleton<SpinnerVideoReward>
	{
		#region Переменные
		[SerializeField]
		private UIPanel _mainPanel;
		[SerializeField]
		private GameObject _gameobjectReEarnButton;
		[SerializeField]
		private UILabel _labelAfterPrice;
		[SerializeField]
		private TweenAlpha _fadeSpinnerSprite;
		[SerializeField]
		private TweenAlpha _widgetNoResult;
		[SerializeField]
		private TweenAlpha _videoNotReady;
		[SerializeField]
		private TweenScale _rewardButtonTweenScale;
		[Comment("Трансформ указателя", CommentType.Info, 0)]
		[SerializeField]
		private Transform _spinnerTransform;
		private TweenScale _spinnerTweenScale;
		private GameObject _spinnerFlickerGameObject;
		[Comment("Список лейблов стоимости вознаграждения", CommentType.Info, 0)]
		[SerializeField]
		private UILabel[] _priceRevardLabels;
		private UISprite[] _spinnerSectorSprites;
		[Comment("Список цветов секторов", CommentType.Info, 0)]
		[SerializeField]
		[ReorderableArray(true)]
		private Color[] _spinnerSectorColors;
		private float _spinnerCurrentSpeedFast;
		private float _spinnerCurrentSpeed;
		private float speedUpValue;
		private float _spinnerRorateDirection;
		private float _spinnerTimeRotation;
		private float _currentSpinnerSoundPitch;
		private bool _spinnerIsRotate;
		#region Настройки рулетки
		[ComplexHeader ("Настройки рулетки", Style.Line, Alignment.Center, ColorEnum.White, ColorEnum.Green)]
		[Comment("Стандартная скорость вращения указателя", CommentType.Info, 0)]
		[SerializeField]
		private float _spinnerSpeedStandart = 5.5f;
		[Comment("Максимальная скорость вращения указателя (мин / макс)", CommentType.Info, 0)]
		[SerializeField]
		private float _spinnerSpeedFastMin = 8.0f;
		[SerializeField]
		private float _spinnerSpeedFastMax = 10.0f;
		[Comment("Значение уменьшения скорости вращения указателя", CommentType.Info, 0)]
		[SerializeField]
		private float _spinnerSpeedDown = 0.2f;
		[Comment("Время ускорения вращения указателя", CommentType.Info, 0)]
		[SerializeField]
		private float _spinnerTimeAcceleration = 2.0f;
		[Comment("Время вращения указателя на большой скорости (мин / макс)", CommentType.Info, 0)]
		[SerializeField]
		private float _spinnerTimeRotationMin = 4.0f;
		[SerializeField]
		private float _spinnerTimeRotationMax = 4.0f;
		[Comment("Мнинимальный / максимальный питч для звука рулетки", CommentType.Info, 0)]
		[SerializeField]
		private float _spinnerSoundPitchMin = 0.5f;
		[SerializeField]
		private float _spinnerSoundPitchMax = 1.0f;
		#endregion
		[Comment("Список значений награды", CommentType.Info, 0)]
		[SerializeField]
		private int[] _videoReward;
		/// <summary>
		/// Scratch copy of _videoReward that FillRewardLabels zeroes as it deals values, so each
		/// value lands on only one label.
		/// </summary>
		private int[] _tempVideoReward;
		private int _videoRewardValue;
		private int _spinnerSector;
		private int _spinnerOldSector;
		/// <summary>
		/// Loaded from the SpinnerIsUse save key; while false, the next spin is granted without
		/// showing an ad.
		/// </summary>
		private bool _spinnerIsUse;
		private bool _spinnerIsRun;
		/// <summary>
		/// Set when a spin run starts and cleared only by AfterRewarVideo or AfterVideoIncomplete,
		/// so Respin ignores calls made during a run.
		/// </summary>
		private bool _videoInView;
		private Color _guiColor1;
		private Color _guiColor2;
		/// <summary>
		/// Game state that AfterRewarVideo and AfterVideoIncomplete write back when the run ends.
		/// </summary>
		private EGameState _gameStateOnStartingVideoRewarded;
		/// <summary>
		/// False means a successful ad shows the claim button first; AfterVideoReward sets it true
		/// after that, so a Respin then spins straight away.
		/// </summary>
		private bool _isRespin;
		#endregion Переменные
		#region Инициализация
		public override void Init()
		{
			base.Init();
			_spinnerIsUse = SavingData.GetData("SpinnerIsUse") == 1;
			_spinnerTweenScale = _spinnerTransform.GetComponent<TweenScale>();
			// The first child of the pointer is the flicker effect that is switched on briefly
			// when the result is shown.
			_spinnerFlickerGameObject = _spinnerTransform.GetChild(0).gameObject;
			_tempVideoReward = new int[_videoReward.Length];
			_spinnerSectorSprites = new UISprite[_priceRevardLabels.Length];
			_guiColor1 = ColorManager.Instance._guiColors[3];
			_guiColor2 = ColorManager.Instance._guiColors[0];
			for (int i = 0, iLen = _priceRevardLabels.Length; i < iLen; i++)
			{
				// Each sector's background sprite is taken to be the first child of its price
				// label's parent, so the sprite and label arrays share indices 0 to 11.
				_spinnerSectorSprites[i] = _priceRevardLabels[i].transform.parent.GetChild(0).GetComponent<UISprite>();
				_spinnerSectorSprites[i].color = _guiColor1;
				_priceRevardLabels[i].color = _guiColor2;
			}

			FillRewardLabels();
			// Random.Range with ints returns 0 to 99, so values 51 to 99 (49 of 100) give
			// clockwise +1 and the rest give -1.
			_spinnerRorateDirection = Random.Range(0, 100) > 50 ? 1 : -1;
		}
		#endregion

		#region Методы
		public void HideMenu() {
			_mainPanel.alpha = 0f;
		}
		#region Внешние методы
		public void Spin()
		{
			_isRespin = false;
			Respin();
		}
		public void Respin()
		{
			// The ad check applies only once the free first spin has been used.
			if (_spinnerIsUse && !AdsController.Instance.CheckVideoReward())
			{
				_videoNotReady.ResetToBeginning();
				_videoNotReady.PlayForward();
				return;
			}
			
			if (_videoInView)
			{
				return;
			}
			_videoInView = true;
			// Only Shop and GameOver are mapped to spinner states; any other state is left as it
			// is.
			if (GameController.Instance.GameState == EGameState.Shop)
			{
				GameController.Instance.GameState = EGameState.SpinnerMenu;
			}
			else if (GameController.Instance.GameState == EGameState.GameOver)
			{
				GameController.Instance.GameState = EGameState.SpinnerGameOver;
			}
			StartCoroutine(InputController.Instance.EscapeButtonCoroutine());
			// Colours are re-read on every spin, so a colour change since Init is picked up before
			// the sectors are repainted.
			_guiColor1 = ColorManager.Instance._guiColors[3];
			_guiColor2 = ColorManager.Instance._guiColors[0];
			_mainPanel.alpha = 1f;
			for (int i = 0, iLen = _priceRevardLabels.Length; i < iLen; i++)
			{
				_spinnerSectorSprites[i].color = _guiColor1;
				_priceRevardLabels[i].color = _guiColor2;
			}
			_labelAfterPrice.GetComponent<TweenAlpha>().enabled = false;
			_labelAfterPrice.alpha = 0f;
			_gameobjectReEarnButton.SetActive(false);
			_spinnerRorateDirection = Random.Range(0, 100) > 50 ? 1 : -1;
			// A random starting angle makes the stopping sector depend on more than the spin
			// duration and speed.
			_spinnerTransform.Rotate(0, 0, Random.Range(0f, 360f));
			_spinnerCurrentSpeed = 0;
			ShowVideoReward();
		}
		#endregion

		#region Видео рилейт
		public void ShowVideoReward()
		{
			// This is read after Respin has switched the state, so the spinner state is what gets
			// restored later.
			_gameStateOnStartingVideoRewarded = GameController.Instance.GameState;
			// First use: the flag is saved, the game-over buttons are swapped, and the reward path
			// runs as if an ad had succeeded.
			if (!_spinnerIsUse)
			{
				_spinnerIsUse = true;
				SavingData.SetData("SpinnerIsUse", 1);
				GUIGameOver.Instance.ReplaceSpinnerButtons();
				AfterVideoReward(true);
				return;
			}
			_spinnerIsUse = true;
			AdsController.Instance.ShowVideoReward(AfterVideoReward);
			
		}
		public void AfterVideoReward(bool reward)
		{
			// A failed or skipped ad (reward false) plays the no-result message and closes the
			// panel.
			StopCoroutine("RotateSpinner");
			if (reward)
			{
				GUIGameOver.Instance.ResetInterstetialCounter();
				GUIAnimator.Instance.BeforeSpinner();
				if (_isRespin)
				{
					StartCoroutine(VideoRewardAction());
				}
				else
				{
					// The pointer is hidden until OnGetReward starts the spin, and _isRespin is
					// set so the following Respin skips the claim button.
					_spinnerTransform.gameObject.SetActive(false);
					_rewardButtonTweenScale.PlayForward();
					_isRespin = true;
				}
				
			}
			else
			{
				StartCoroutine(AfterVideoIncomplete());
			}
		}
		public void OnGetReward()
		{
			_rewardButtonTweenScale.PlayReverse();
			StartCoroutine(VideoRewardAction());
		}
		#endregion
		#region Корутины
		private IEnumerator VideoRewardAction()
		{
			yield return new WaitForSeconds(0.2f);
			_spinnerTransform.gameObject.SetActive(true);
			_spinnerTransform.localScale = Vector3.one;
			yield return new WaitForSeconds(0.5f);
			// A peak speed picked per run, for example 9 with the defaults of 8 to 10; it also
			// scales the tick pitch in ColorizeSector.
			_spinnerCurrentSpeedFast = Random.Range(_spinnerSpeedFastMin, _spinnerSpeedFastMax);
			_spinnerIsRun = true;
			float timer = 0;
			while (timer < _spinnerTimeAcceleration)
			{
				// Speed grows by a rate that ramps linearly from 0 to the peak over the
				// acceleration time, and is then clamped to the peak.
				speedUpValue = Mathf.Lerp(0, _spinnerCurrentSpeedFast, timer / _spinnerTimeAcceleration);
				_spinnerCurrentSpeed += Time.deltaTime * speedUpValue;
				if (_spinnerCurrentSpeed > _spinnerCurrentSpeedFast)
				{
					_spinnerCurrentSpeed = _spinnerCurrentSpeedFast;
				}
				// Speed is applied as degrees per loop step rather than per second, so the turn
				// rate depends on the 0.01 s wait.
				_spinnerTransform.Rotate(0,0, _spinnerCurrentSpeed * _spinnerRorateDirection);
				ColorizeSector();
				timer += Time.deltaTime;
				yield return new WaitForSeconds(0.01f);
			}
			timer = 0;
			_spinnerTimeRotation = Random.Range(_spinnerTimeRotationMin, _spinnerTimeRotationMax);
			while (timer < _spinnerTimeRotation)
			{
				// The hold phase spins at the full peak speed even if acceleration stopped short
				// of it.
				_spinnerTransform.Rotate(0,0, _spinnerCurrentSpeedFast * _spinnerRorateDirection);
				ColorizeSector();
				timer += Time.deltaTime;
				yield return new WaitForSeconds(0.01f);
			}
			// Each 0.02 s step removes _spinnerSpeedDown; from a speed of 9 with the default 0.2
			// this takes 45 steps, about 0.9 s or more.
			while (_spinnerCurrentSpeed > 0)
			{
				_spinnerTransform.Rotate(0, 0, _spinnerCurrentSpeed * _spinnerRorateDirection);
				ColorizeSector();
				yield return new WaitForSeconds(0.02f);
				_spinnerCurrentSpeed -= _spinnerSpeedDown;
				if (_spinnerCurrentSpeed < 0)
				{
					_spinnerCurrentSpeed = 0;
				}

			}
			// Same sector formula as ColorizeSector: the cast applies to the angle before the
			// integer division, so z = 95 gives 95 / 30 = 3, which is sector 8.
			_labelAfterPrice.text = _priceRevardLabels[11 - (int)_spinnerTransform.rotation.eulerAngles.z / 30].text;
			// Label texts come from FillRewardLabels as plain integers, so they parse directly.
			_videoRewardValue = int.Parse(_labelAfterPrice.text);
			yield return new WaitForSeconds(0.5f);
			_spinnerFlickerGameObject.SetActive(true);
			_spinnerTweenScale.PlayForward();
			SoundController.Instance.PlayClip(12);
			yield return new WaitForSeconds(1.6f);
			_spinnerFlickerGameObject.SetActive(false);
			_spinnerTweenScale.enabled = false;
			_spinnerTweenScale.ResetToBeginning();
			_spinnerTransform.gameObject.SetActive(false);
			_fadeSpinnerSprite.PlayForward();
			// AfterRewarVideo runs only once CrystallManager invokes this callback.
			CrystallManager.Instance.CreateCrystalls(AfterRewarVideo, _videoRewardValue, _spinnerTransform.position, 15);
		}
		#endregion
		public void AfterRewarVideo()
		{
			SkinManagerNGUI.Instance.SwitshBigButtons();
			GUIAnimator.Instance.AfterSpinner();
			// Restores the state captured in ShowVideoReward and clears the run flags, which
			// allows the next Respin.
			GameController.Instance.GameState = _gameStateOnStartingVideoRewarded;
			GUIGameOver.Instance.ReplaceNewSkinButton();
			_fadeSpinnerSprite.PlayReverse();
			_spinnerIsRun = false;
			_videoInView = false;
		}
		private IEnumerator RotateSpinner()
		{
			while (true)
			{
				_spinnerTransform.Rotate(0, 0, _spinnerCurrentSpeed * _spinnerRorateDirection);
				ColorizeSector();
				yield return new WaitForSeconds(0.01f);
			}
		}
		private void ColorizeSector()
		{
			// Each sector covers 30 degrees; eulerAngles.z lies in 0 to 360, so the index runs 11
			// down to 0 as the angle grows.
			_spinnerSector = 11 - (int)_spinnerTransform.rotation.eulerAngles.z / 30;  
			_spinnerSectorSprites[_spinnerSector].color = _spinnerSectorColors[_spinnerSector];
			// Only the two neighbours are reset, wrapping 0 and 11, which works because one step
			// turns the pointer at most the peak speed in degrees, less than a sector.
			_spinnerSectorSprites[_spinnerSector - 1 < 0 ? 11 : _spinnerSector - 1].color = _spinnerSectorSprites[_spinnerSector + 1 > 11 ? 0 : _spinnerSector + 1].color = _guiColor1;
			_priceRevardLabels[_spinnerSector].color = Color.white;
			_priceRevardLabels[_spinnerSector - 1 < 0 ? 11 : _spinnerSector - 1].color = _priceRevardLabels[_spinnerSector + 1 > 11 ? 0 : _spinnerSector + 1].color = _guiColor2;
			if (_spinnerIsRun && _spinnerSector != _spinnerOldSector)
			{
				_spinnerOldSector = _spinnerSector;
				// Pitch falls as speed rises: with the defaults, half the peak speed gives
				// Lerp(1.0, 0.5, 0.5) = 0.75.
				_currentSpinnerSoundPitch = Mathf.Lerp(_spinnerSoundPitchMax, _spinnerSoundPitchMin, _spinnerCurrentSpeed / _spinnerCurrentSpeedFast);
				SoundController.Instance.SetAudioSourcePitch(13, _currentSpinnerSoundPitch);
				SoundController.Instance.PlayOneShotClip(13, 1);
			}
		}
		private void FillRewardLabels()
		{
			for (int i = 0, iLen = _tempVideoReward.Length; i < iLen; i++)
			{
				_tempVideoReward[i] = _videoReward[i];
			}
			int currIndex;
			
			foreach (UILabel priceLabel in _priceRevardLabels)
			{
				while (true)
				{
					// Indices are drawn until an unused positive value turns up. This needs at
					// least 12 reward entries and at least as many positive values as labels, or
					// the loop does not end.
					currIndex = Random.Range(0, 12);
					if (_tempVideoReward[currIndex] > 0)
					{
						priceLabel.text = _tempVideoReward[currIndex].ToString();
						_tempVideoReward[currIndex] = 0;
						break;
					}
				}
			}
		}
		private IEnumerator AfterVideoIncomplete()
		{
			_widgetNoResult.PlayForward();
			yield return new WaitForSeconds(2.5f);
			_widgetNoResult.PlayReverse();
			yield return new WaitForSeconds(0.5f);
			// Closes the panel without a reward and restores the saved state so that a later
			// Respin is accepted.
			GameController.Instance.GameState = _gameStateOnStartingVideoRewarded;
			if (AdsController.Instance.CheckVideoReward())
			{
			}

			_spinnerIsRun = false;
			_videoInView = false;
			_mainPanel.alpha = 0f;
		}
		#endregion
		
	}
}
