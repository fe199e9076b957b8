/*
 * Animates the single playfield coin. Spaw places it and plays an entry tween, Reposition slides
 * it to a new spot, and Drag flies it upward while fading it, after which a coroutine hides it and
 * credits one coin through the GUI controller. The onField flag is shared state: Spaw sets it,
 * Drag and Despawn clear it, and Drag is ignored unless it is set. Init must run before any other
 * call, because every method uses the components it caches.
 */
using System.Collections;
using UnityEngine;

namespace Tetris
{
    public class Coin : MonoSingleton<Coin>
    {
        [SerializeField] private Transform _targetPosition;
        [SerializeField] private float _hideDurationAfterDrag = 1f;

        private Transform _transform;
        private TweenPosition _containerTweenPosition;
        private TweenAlpha _containerTweenAlpha;
        private TweenPosition _bodyTweenPosition;
        private TweenScale _bodyTweenScale;

        private bool onField;

        private SoundController _soundController;

        public override void Init()
        {
            base.Init();

            Initialize();
        }

        private void Initialize()
        {
            _transform = transform;
            _containerTweenPosition = _transform.GetComponent<TweenPosition>();
            _containerTweenAlpha = _transform.GetComponent<TweenAlpha>();
            _bodyTweenPosition = _transform.GetChild(0).GetComponent<TweenPosition>();
            _bodyTweenScale = _transform.GetChild(0).GetComponent<TweenScale>();

            _soundController = SoundController.Instance;
        }

        public void Spaw(Vector3 position)
        {
            _soundController.PlayClip(5);

            onField = true;

            _transform.localPosition = position;
            _transform.localScale = Vector3.one;

            _bodyTweenPosition.ResetToBeginning();
            _bodyTweenPosition.PlayForward();

            // Restores full opacity, since an earlier Drag leaves the container faded out.
            _containerTweenAlpha.value = 1f;
        }

        public void Reposition(Vector3 position)
        {
            // Starts from the current position, so a call made mid-tween continues from where the
            // coin is instead of jumping.
            _containerTweenPosition.from = _transform.localPosition;
            _containerTweenPosition.to = position;
            _containerTweenPosition.duration = 0.2f;
            _containerTweenPosition.ResetToBeginning();
            _containerTweenPosition.PlayForward();

            _bodyTweenScale.ResetToBeginning();
            _bodyTweenScale.PlayForward();
        }

        public void Despawn()
        {
            onField = false;

            // Parks the coin far outside the view rather than disabling it, so the object stays
            // active for the next Spaw.
            _transform.localPosition = new Vector3(10000, -10000, -10000);
        }

        public void Drag()
        {
            // This guard allows one drag per spawn, so repeated calls award only a single coin.
            if (!onField)
                return;

            onField = false;

            _containerTweenPosition.from = _transform.localPosition;
            _containerTweenPosition.to = _containerTweenPosition.from + new Vector3(0, 550f, 0);
            _containerTweenPosition.duration = _hideDurationAfterDrag;
            _containerTweenPosition.ResetToBeginning();
            _containerTweenPosition.PlayForward();

            _containerTweenAlpha.duration = _hideDurationAfterDrag;
            _containerTweenAlpha.ResetToBeginning();
            _containerTweenAlpha.PlayForward();

            _soundController.PlayClip(6);

            StartCoroutine(AfterDrag());
        }

        private IEnumerator AfterDrag()
        {
            // The duration is read as the coroutine starts. With the default of 1 second, the coin
            // is hidden and credited after 1.1 seconds, just after both container tweens finish.
            yield return new WaitForSeconds(_containerTweenPosition.duration + 0.1f);
            Despawn();

            GUIController.Instance.AddCoin(1);
        }
    }
}
