/*
 * Awake disables the component, so Update runs only between StartBlink and StopBlink. Each Update
 * past _switchTime flips the widget's alpha between 0 and 1 and schedules the next flip _interval
 * later. The first flip comes on the first Update, because _switchTime starts at now. Once the
 * stop time passes, StopBlink leaves alpha at 1. StartBlink without an argument blinks until
 * stopped.
 */
using UnityEngine;

namespace Tetris
{
    /// <summary>
    /// Мигание виджета: пока компонент включён, альфа переключается каждые _interval секунд
    /// </summary>
    public class BlinkSprite : MonoBehaviour
    {
        [SerializeField] private float _interval = 0.2f;

        private UIWidget _widget;
        private float _stopTime;
        private float _switchTime;

        private void Awake()
        {
            _widget = GetComponent<UIWidget>();
            enabled = false;
        }

        public void StartBlink()
        {
            StartBlink(float.MaxValue);
        }

        public void StartBlink(float duration)
        {
            _stopTime = Time.time + duration;
            _switchTime = Time.time;
            enabled = true;
        }

        public void StopBlink()
        {
            enabled = false;
            _widget.alpha = 1f;
        }

        private void Update()
        {
            if (Time.time >= _stopTime)
            {
                StopBlink();
                return;
            }
            if (Time.time < _switchTime)
                return;

            _widget.alpha = _widget.alpha > 0f ? 0f : 1f;
            _switchTime = Time.time + _interval;
        }
    }
}
