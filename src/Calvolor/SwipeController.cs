/*
 * Turns a single one-finger swipe into a launch direction. While activated, it records where a
 * lone touch begins. When that same finger lifts, it takes the screen-space difference, clamps it
 * to 80% of the screen width and 70% of the height, and divides by those limits so each axis lands
 * in -1 to 1. The result becomes MoveDir, IsMoved is set, and input stays off until StartAction.
 */
using UnityEngine;
namespace Calvolor
{
    public class SwipeController : Controller
    {
        public const float MaxValue = 1f;
        public const float MinValue = 0f;

        /// <summary>
        /// Only x and y are read; z is zero.
        /// </summary>
        public readonly Vector3 MaxMoveScreenPercent = new Vector3(0.8f, 0.7f);
        public readonly Vector2 MaxMovePixels;
        private Vector2 _moveDir;
        private Vector2 _lastDir;
        private Vector2 _startPosition;
        private Vector2 _endPosition;
        private int _fingerId;
        private bool _w, _a, _d;
        private bool _isMoved;
        private bool _isActivated;
        public SwipeController()
        {
            // The screen size is read once here, so the limits follow the resolution at
            // construction: 1000x2000 gives 800 by 1400 pixels.
            MaxMovePixels = new Vector2(Screen.width * MaxMoveScreenPercent.x, Screen.height * MaxMoveScreenPercent.y);
            _moveDir = Vector2.zero;
            _lastDir = Vector2.zero;
            _isMoved = false;
            _a = _w = _d = false;
            _isActivated = false;
        }
        public bool IsActivated { get { return _isActivated; }set { _isActivated = value; } }

        public bool IsMoved { get { return _isMoved; } }

        public Vector2 MoveDir { get { return _lastDir; } }


        public void Execute()
        {
            if (_isActivated)
            {
                // Frames with no touch or with two or more touches are skipped, including a Began
                // or Ended that happens while a second finger is down.
                if (Input.touchCount == 1)
                {
                    Touch touch = Input.GetTouch(0);
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            _fingerId = touch.fingerId;
                            _startPosition = touch.position;
                            break;
                        case TouchPhase.Ended:
                            // An Ended from a different finger than the one recorded at Began is
                            // ignored; _fingerId is 0 until the first Began.
                            if (_fingerId == touch.fingerId)
                            {
                                _endPosition = touch.position;
                                Vector2 dir = _endPosition - _startPosition;
                                // Overshoot is clamped on both sides, so -1000 px over a 800 px
                                // limit gives -1 rather than -1.25.
                                if (dir.x > MaxMovePixels.x)
                                {
                                    dir = new Vector2(MaxMovePixels.x, dir.y);
                                }
                                if (dir.x < -MaxMovePixels.x)
                                {
                                    dir = new Vector2(-MaxMovePixels.x, dir.y);
                                }
                                if (dir.y > MaxMovePixels.y)
                                {
                                    dir = new Vector2(dir.x, MaxMovePixels.y);
                                }
                                if (dir.y < -MaxMovePixels.y)
                                {
                                    dir = new Vector2(dir.x, -MaxMovePixels.y);
                                }
                                // Worked case on 1000x2000: a swipe of (400, 2100) px has y
                                // clamped to 1400 and gives (0.5, 1).
                                dir = new Vector2(dir.x / MaxMovePixels.x, dir.y / MaxMovePixels.y);
                                _lastDir = dir;
                                _moveDir = Vector2.zero;
                                _isMoved = true;
                                // With input off, later touches are ignored until StartAction runs
                                // again.
                                _isActivated = false;
                            }
                            break;
                    }
                }
            }
        }

        public void FixedExecute()
        {

        }

        public void LateExecute()
        {

        }
        public void StartAction()
        {
            _isActivated = true;
        }
        /// <summary>
        /// Returns to the constructor's state; MaxMovePixels keeps the size computed at
        /// construction.
        /// </summary>
        public void Clear()
        {
            _moveDir = Vector2.zero;
            _lastDir = Vector2.zero;
            _isMoved = false;
            _a = _w = _d = false;
            _isActivated = false;
        }
    }
}
