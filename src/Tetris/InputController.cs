/*
 * Translates keyboard, mouse and EasyTouch swipe input into actions on the falling block, the
 * tutorial and the menus, depending on GameController's current GameState. LateUpdate handles
 * Escape per state, the arrow keys, and a mouse release treated as a tap. The EasyTouch handlers
 * step the block left or right each time a horizontal drag passes a pixel threshold. Two flags tie
 * the paths together: _isLongSwipe, once a swipe has acted, blocks the tap handling, and
 * _clickOnButton lets a UI button swallow the next release. The threshold comes from a 0-1
 * sensitivity value interpolated between saved minimum and maximum distances.
 */
using System.Collections;
using HeavyDutyInspector;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;

namespace Tetris
{
    public class InputController : MonoSingleton<InputController>
    {

        private int fingerIndex;
        GameController _gameController;
        GUIController _guiController;

        [Comment("Слайдер скорости смещения блоков", CommentType.Info)]
        [SerializeField] private UISlider _sensibilitySlider;
        
        /// <summary>
        /// Screen x where the drag started or where the last step fired; each further step is
        /// measured from here.
        /// </summary>
        private float _swipeLastPosition;

        /// <summary>
        /// Set once a swipe has produced an action during the current touch and cleared at the next
        /// touch or swipe start; while set, a mouse release is not treated as a tap.
        /// </summary>
        private bool _isLongSwipe;
        /// <summary>
        /// Raised by OnClickOnButton and cleared by whichever of LateUpdate or On_SwipeEnd consumes
        /// it first, so that one release is ignored.
        /// </summary>
        private bool _clickOnButton;
        
        [Comment("Твинальфа коллайдер загородки", CommentType.Info)]
        [SerializeField]
        private TweenAlpha _panelColliderTweenAlpha;

        private WaitForSeconds _wfsEscapeButton;

        /// <summary>
        /// True during the two-second wait of EscapeButtonCoroutine; Escape presses are ignored
        /// while it is set.
        /// </summary>
        private bool _escapeButtonIsBussy;
        
        [Comment("Минимальное / максимальное удельное расстояние для длинного свайпа", CommentType.Info)]
        [SerializeField]
        private int _swipeDeltaPositionMin = 40;

        [SerializeField]
        private int _swipeDeltaPositionMax = 160;

        /// <summary>
        /// Normalized sensitivity from the slider, saved as "Sensibility"; it is used as the
        /// interpolation factor, not as a distance.
        /// </summary>
        [SerializeField] private float _swipeDeltaPositionCurrent = 160;
        
        [Comment("Текущее удельное расстояние для длинного свайпа", CommentType.Info)]
        [SerializeField]
        private float _swipeDeltaPosition = 80;
        
        /// <summary>
        /// Exposes the normalized factor, not the pixel threshold; assigning it does not recompute
        /// _swipeDeltaPosition, which OnChangeSensibility does separately.
        /// </summary>
        public float SwipeDeltaPosition
        {
            get
            {
                return _swipeDeltaPositionCurrent;
            }
            set
            {
                 _swipeDeltaPositionCurrent = value;
            }
        }

        /// <summary>
        /// Assigning persists the value under "SensibilityMin", but the pixel threshold is not
        /// recomputed until the next sensitivity change or Start.
        /// </summary>
        public int SwipeDeltaPositionMin
        {
            get { return _swipeDeltaPositionMin; }
            set
            {
                _swipeDeltaPositionMin = value;
                SavingData.SetData("SensibilityMin", value);
            }
        }

        public int SwipeDeltaPositionMax
        {
            get { return _swipeDeltaPositionMax; }
            set
            {
                _swipeDeltaPositionMax = value;
                SavingData.SetData("SensibilityMax", value);
            }
        }

        private void Start()
        {
            _gameController = GameController.Instance;
			_guiController = GUIController.Instance;
            
            // Saved values replace the inspector defaults; the fields are written directly, so
            // nothing is saved back here.
            _swipeDeltaPositionMin = SavingData.GetData("SensibilityMin");
            _swipeDeltaPositionMax = SavingData.GetData("SensibilityMax");
            _swipeDeltaPositionCurrent = SavingData.GetFloatData("Sensibility");
            // Mathf.Lerp clamps the factor to 0-1, so the threshold lies between the saved minimum
            // and maximum.
            _swipeDeltaPosition = Mathf.Lerp(_swipeDeltaPositionMin, _swipeDeltaPositionMax, _swipeDeltaPositionCurrent);
				
            // The slider is shown at the saved normalized value, matching the threshold just
            // computed.
            _sensibilitySlider.Set(SwipeDeltaPosition, true);
            _sensibilitySlider.ForceUpdate();
            
            _wfsEscapeButton = new WaitForSeconds(2);

            Invoke("Initialize", 0.2f);
        }

        void Initialize()
        {
        }

        void OnEnable()
        {
            //Subscribe to all the Swipe events
            EasyTouch.On_SwipeStart += On_SwipeStart;
            EasyTouch.On_Swipe += On_Swipe;
            EasyTouch.On_SwipeEnd += On_SwipeEnd;
            EasyTouch.On_TouchStart += On_TouchStart;            
        }

        void OnDisable()
        {
            EasyTouch.On_SwipeStart -= On_SwipeStart;
            EasyTouch.On_Swipe -= On_Swipe;
            EasyTouch.On_SwipeEnd -= On_SwipeEnd;
            EasyTouch.On_TouchStart -= On_TouchStart;
        }
            
        void OnDestroy()
        {
            EasyTouch.On_SwipeStart -= On_SwipeStart;
            EasyTouch.On_Swipe -= On_Swipe;
            EasyTouch.On_SwipeEnd -= On_SwipeEnd;
            EasyTouch.On_TouchStart -= On_TouchStart;
        }

		/// <summary>
		/// Marks the next release as a button click, so it neither drops the block nor acts as a
		/// swipe end.
		/// </summary>
		public void OnClickOnButton()
		{
			_clickOnButton = true;
		}

        void LateUpdate()
        {
           #region DESKTOP
	       // Menu, Game, Pause and GameOver start the two-second lockout after acting; Settings,
	       // Shop and the spinner states close at once with no lockout.
	       if (!_escapeButtonIsBussy)
	           if (Input.GetKeyDown(KeyCode.Escape))
	           {
	               switch (_gameController.GameState)
	               {
	                   case EGameState.Menu:
	                       Application.Quit();
	                       StartCoroutine(EscapeButtonCoroutine());
	                       break;
	                   case EGameState.Game:
	                       _guiController.OnPause();
	                       StartCoroutine(EscapeButtonCoroutine());
	                       break;
	                   case EGameState.Pause:
	                       _guiController.OnContinue();
	                       StartCoroutine(EscapeButtonCoroutine());
	                       break;
	                   case EGameState.GameOver:
	                       _guiController.OnReset();
	                       AdsController.Instance.TelbetorSquareHide();
	                       StartCoroutine(EscapeButtonCoroutine());
	                       break;
	                   case EGameState.Settings:
	                       _guiController.OnCloseSettings();
	                       break;
	                   case EGameState.Shop:
	                       _guiController.OnCloseShop();
	                       break;
	                   case EGameState.SpinnerMenu:
	                   case EGameState.SpinnerGameOver:
		                       _guiController.OnCloseSpinner();
	                       break;

	               }
	           }

	       // Left and Right are exclusive in one frame through else-if, while Down can fire in the
	       // same frame as either.
	       if (_gameController.GameState == EGameState.Game)
	       {		   
		       if (Input.GetKeyDown(KeyCode.LeftArrow))
		       {
		           WorldManager.Instance.TurnMainBlock(-1);
		       }
		
		       else if (Input.GetKeyDown(KeyCode.RightArrow))
		       {
		           WorldManager.Instance.TurnMainBlock(1);
		       }
		
		       if (Input.GetKeyDown(KeyCode.DownArrow))
		       {
		           WorldManager.Instance.DropDownMainBlock();
		       }
		
		       if (!_isLongSwipe)
		       {
			       if (Input.GetMouseButtonUp(0))
			       {
				       // A pending button click consumes this release and returns from LateUpdate,
				       // so no drop happens.
				       if (_clickOnButton)
				       {
					       _clickOnButton = false;
					       return;
				       }
				       WorldManager.Instance.DropDownMainBlock();
			       }
		       }
	       }
	       else if (_gameController.GameState == EGameState.Tutorial)
	       {
		       // In the tutorial a plain tap advances with NextStep(0), unless a swipe already
		       // acted.
		       if (!_isLongSwipe)
			       if (Input.GetMouseButtonUp(0))
				       Tutorial.Instance.NextStep(0);
	       }
	       #endregion
        }

		/// <summary>
		/// Sets the lockout, toggles the alpha tween on the collider panel once, waits the cached
		/// two seconds and clears the lockout; the tween is not toggled back when the wait ends.
		/// </summary>
		public IEnumerator EscapeButtonCoroutine()
		{
			_escapeButtonIsBussy = true;
			
			_panelColliderTweenAlpha.Toggle();
			
			yield return _wfsEscapeButton;
			
			_escapeButtonIsBussy = false;
		}

        /// <summary>
        /// A new touch clears the swipe flag so an earlier swipe no longer blocks the tap check.
        /// </summary>
        void On_TouchStart(Gesture gesture)
        {
            _isLongSwipe = false;
        }

        void On_SwipeStart(Gesture gesture)
        {
            // Anchors stepping at the drag's start x rather than its current x.
            _swipeLastPosition  = gesture.startPosition.x;
            _isLongSwipe = false;
        }

        /// <summary>
        /// Each time the finger passes the anchor by more than the threshold, one step fires and
        /// the anchor moves to the current x. Example: threshold 80, start x 500, moving left: at
        /// 410 (below 420) TurnMainBlock(-1) fires and the anchor becomes 410, so the next step
        /// needs x below 330. Diagonal directions count as their horizontal side.
        /// </summary>
        private void On_Swipe(Gesture gesture)
        {
            if (_gameController.GameState == EGameState.Game)
            {
                // While a UIButton is current the drag is ignored, so presses on buttons do not
                // move the block.
                if (UIButton.current != null)
                    return;

                switch (gesture.swipe)
                {
                    case EasyTouch.SwipeDirection.Left:
                    case EasyTouch.SwipeDirection.UpLeft:
                    case EasyTouch.SwipeDirection.DownLeft:
                        if (gesture.position.x < _swipeLastPosition - _swipeDeltaPosition)
                        {
                            _swipeLastPosition = gesture.position.x;

                            WorldManager.Instance.TurnMainBlock(-1);
                            _isLongSwipe = true;
                        }
                        break;
                    case EasyTouch.SwipeDirection.Right:
                    case EasyTouch.SwipeDirection.UpRight:
                    case EasyTouch.SwipeDirection.DownRight:
                        if (gesture.position.x > _swipeLastPosition + _swipeDeltaPosition)
                        {
                            _swipeLastPosition = gesture.position.x;

                            WorldManager.Instance.TurnMainBlock(1);
                            _isLongSwipe = true;
                        }
                        break;
                }
            }
            else if (_gameController.GameState == EGameState.Tutorial)
            {
                // Swipes are ignored while a tutorial step is running.
                if (Tutorial.Instance._stepInProgress)
                    return;

                if (UIButton.current != null)
                    return;
                
                switch (gesture.swipe)
                {
                    case EasyTouch.SwipeDirection.Left:
                    case EasyTouch.SwipeDirection.UpLeft:
                    case EasyTouch.SwipeDirection.DownLeft:
                        if (gesture.position.x < _swipeLastPosition - _swipeDeltaPosition)
                        {
                            _swipeLastPosition = gesture.position.x;
                            
                            Tutorial.Instance.TurnMainBlock(-1);
                            _isLongSwipe = true;
                        }
                        break;
                    case EasyTouch.SwipeDirection.Right:
                    case EasyTouch.SwipeDirection.UpRight:
                    case EasyTouch.SwipeDirection.DownRight:
                        if (gesture.position.x > _swipeLastPosition + _swipeDeltaPosition)
                        {
                            _swipeLastPosition = gesture.position.x;
                            
                            Tutorial.Instance.TurnMainBlock(1);
                            _isLongSwipe = true;
                        }
                        break;
                }
            }
        }

       /// <summary>
       /// Covers drags too short to have stepped: if nothing fired during the drag, the final
       /// direction gives one turn or, for Down, a drop. Setting _isLongSwipe here also keeps the
       /// mouse-up check in LateUpdate from dropping again when it runs after this handler in the
       /// same frame.
       /// </summary>
       void On_SwipeEnd(Gesture gesture)
        {
            if (_gameController.GameState == EGameState.Game)
            {
                if (!_isLongSwipe)
                {
                    if (_clickOnButton)
                    {
                        _clickOnButton = false;
                        return;
                    }
					            
                    switch (gesture.swipe)
                    {
                        case EasyTouch.SwipeDirection.Left:
                        case EasyTouch.SwipeDirection.UpLeft:
                        case EasyTouch.SwipeDirection.DownLeft:
                            WorldManager.Instance.TurnMainBlock(-1);
                            _isLongSwipe = true;
                            break;
                        case EasyTouch.SwipeDirection.Right:
                        case EasyTouch.SwipeDirection.UpRight:
                        case EasyTouch.SwipeDirection.DownRight:
                            WorldManager.Instance.TurnMainBlock(1);
                            _isLongSwipe = true;
                            break;
                        case EasyTouch.SwipeDirection.Down:
                            WorldManager.Instance.DropDownMainBlock();
                            _isLongSwipe = true;
                            break;
                    }
                }
            }
            else if (_gameController.GameState == EGameState.Tutorial)
            {
                if (Tutorial.Instance._stepInProgress)
                    return;
                
                // Unlike the game branch, this does not check _isLongSwipe, so a drag that already
                // stepped the tutorial block still calls NextStep with -1 or 1 at its end.
                switch (gesture.swipe)
                {
                    case EasyTouch.SwipeDirection.Left:
                    case EasyTouch.SwipeDirection.UpLeft:
                    case EasyTouch.SwipeDirection.DownLeft:
                        Tutorial.Instance.NextStep(-1);
                        _isLongSwipe = true;
                        break;
                    case EasyTouch.SwipeDirection.Right:
                    case EasyTouch.SwipeDirection.UpRight:
                    case EasyTouch.SwipeDirection.DownRight:
                        Tutorial.Instance.NextStep(1);
                        _isLongSwipe = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Slider callback: plays the button sound, reads UIProgressBar.current.value as the new
        /// factor, recomputes the pixel threshold from it and saves it.
        /// </summary>
        public void OnChangeSensibility()
        {
            SoundController.Instance.PlayOneShotClip(Sounds.ButtonOrSwitch);
            
            SwipeDeltaPosition = UIProgressBar.current.value;
            _swipeDeltaPosition = Mathf.Lerp(_swipeDeltaPositionMin, _swipeDeltaPositionMax, _swipeDeltaPositionCurrent);
            
            SavingData.SetData("Sensibility", SwipeDeltaPosition);
        }
    }
}
