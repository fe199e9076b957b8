// Stand-in for EasyTouch (HedgehogTeam): recognises the touch start and swipes from the engine's touch input
// and raises its events. A swipe begins once the touch has moved minSwipeLength pixels.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 startPosition;
        public Vector2 position;
        public EasyTouch.SwipeDirection swipe;
    }

    public class EasyTouch : MonoBehaviour
    {
        public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight }

        public static event Action<Gesture> On_TouchStart, On_SwipeStart, On_Swipe, On_SwipeEnd;

        public float minSwipeLength = 10f;
        private Gesture _gesture;
        private bool _swiping;

        private void Update()
        {
            // Reads only the mouse pointer and left button, so it follows one finger at most,
            // while EasyTouch tracks several touches.
            Vector2 at = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                _gesture = new Gesture { startPosition = at, position = at };
                _swiping = false;
                On_TouchStart?.Invoke(_gesture);
                return;
            }
            if (_gesture == null) return;

            _gesture.position = at;
            _gesture.swipe = Direction(at - _gesture.startPosition);
            if (Input.GetMouseButton(0))
            {
                if (!_swiping && (at - _gesture.startPosition).magnitude >= minSwipeLength)
                {
                    _swiping = true;
                    On_SwipeStart?.Invoke(_gesture);
                }
                if (_swiping) On_Swipe?.Invoke(_gesture);
                return;
            }
            if (_swiping) On_SwipeEnd?.Invoke(_gesture);
            _gesture = null;
        }

        // Eight sectors of 45 degrees, screen y upwards.
        private static SwipeDirection Direction(Vector2 delta)
        {
            SwipeDirection[] sectors = { SwipeDirection.Right, SwipeDirection.UpRight, SwipeDirection.Up, SwipeDirection.UpLeft,
                SwipeDirection.Left, SwipeDirection.DownLeft, SwipeDirection.Down, SwipeDirection.DownRight };
            double angle = Math.Atan2(delta.y, delta.x) * 180 / Math.PI + 360 + 22.5;
            return sectors[(int)(angle / 45) % 8];
        }
    }
}
