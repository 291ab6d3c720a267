/*
 * Turns W, A and D key input into one launch direction for the Controller interface. While the
 * controller is activated, each frame a held key pushes an accumulating vector up, left or right
 * by speed times frame time, clamped on each axis. When any of those keys is released and the
 * vector is non-zero, the vector is copied to MoveDir, IsMoved is set and input turns off, so each
 * StartAction yields one launch. Clear resets the state so the shared instance can be reused.
 */
using UnityEngine;

namespace Calvolor
{
    public class MouseKeyboard : Controller
    {
        /// <summary>
        /// Clamps y to at most 1 and x to between -1 and 1; y never goes below 0 because only W
        /// changes it.
        /// </summary>
        public const float MaxValue = 1f;
        public const float MinValue = 0f;

        private Vector2 _moveDir;
        private Vector2 _lastDir;
        /// <summary>
        /// Growth per second of a held key: with 0.4, holding W for 1 s gives y 0.4, and 2.5 s
        /// reaches the cap of 1.
        /// </summary>
        private readonly float _powerSpeed;
        /// <summary>
        /// Each flag is set when its key is released and lets the built vector be handed over; it
        /// is cleared only when that same key is pressed again.
        /// </summary>
        private bool _w, _a, _d;
        private bool _isMoved;
        private bool _isActivated;
        public MouseKeyboard(float speed)
        {
            _moveDir = Vector2.zero;
            _lastDir = Vector2.zero;

            _powerSpeed = speed;
            _isMoved = false;
            _a = _w = _d = false;
            _isActivated = false;
        }
        public bool IsActivated { get { return _isActivated; } set { _isActivated = value; } }

        public bool IsMoved { get { return _isMoved; } }

        /// <summary>
        /// Returns the direction already handed over, not the one being built, so callers see a
        /// fixed value until the next handover or Clear.
        /// </summary>
        public Vector2 MoveDir { get { return _lastDir; } }

        public void Execute()
        {
            if (_isActivated)
            { 
                if (Input.GetKeyDown(KeyCode.Space))
                {

                }

                // The press frame, each held frame and the release frame each add one step, so the
                // release frame also counts toward the total.
                if (Input.GetKeyDown(KeyCode.W))
                {
                    // A new press clears this key's release flag and IsMoved, so a new hold can
                    // lead to a new handover.
                    _w = false;
                    _isMoved = false;
                    _moveDir += new Vector2(0, _powerSpeed * Time.deltaTime);
                    if (_moveDir.y > MaxValue)
                    {
                        _moveDir = new Vector2(_moveDir.x, MaxValue);
                    }
                }
                else if (Input.GetKey(KeyCode.W))
                {
                    _moveDir += new Vector2(0, _powerSpeed * Time.deltaTime);
                    if (_moveDir.y > MaxValue)
                    {
                        _moveDir = new Vector2(_moveDir.x, MaxValue);
                    }
                }
                else if (Input.GetKeyUp(KeyCode.W))
                {
                    _moveDir += new Vector2(0, _powerSpeed * Time.deltaTime);
                    if (_moveDir.y > MaxValue)
                    {
                        _moveDir = new Vector2(_moveDir.x, MaxValue);
                    }
                    _w = true;
                }

                if (Input.GetKeyDown(KeyCode.A))
                {
                    _a = false;
                    _isMoved = false;
                    // A pushes x negative, so its clamp sits at -1 instead of 1.
                    _moveDir += new Vector2(-_powerSpeed * Time.deltaTime, 0);
                    if (_moveDir.x < -MaxValue)
                    {
                        _moveDir = new Vector2(-MaxValue, _moveDir.y);
                    }
                }
                else if (Input.GetKey(KeyCode.A))
                {
                    _moveDir += new Vector2(-_powerSpeed * Time.deltaTime, 0);
                    if (_moveDir.x < -MaxValue)
                    {
                        _moveDir = new Vector2(-MaxValue, _moveDir.y);
                    }
                }
                else if (Input.GetKeyUp(KeyCode.A))
                {
                    _moveDir += new Vector2(-_powerSpeed * Time.deltaTime, 0);
                    if (_moveDir.x < -MaxValue)
                    {
                        _moveDir = new Vector2(-MaxValue, _moveDir.y);
                    }
                    _a = true;
                }

                if (Input.GetKeyDown(KeyCode.D))
                {
                    _d = false;
                    _isMoved = false;
                    _moveDir += new Vector2(_powerSpeed * Time.deltaTime, 0);
                    if (_moveDir.x > MaxValue)
                    {
                        _moveDir = new Vector2(MaxValue, _moveDir.y);
                    }
                }
                else if (Input.GetKey(KeyCode.D))
                {
                    _moveDir += new Vector2(_powerSpeed * Time.deltaTime, 0);
                    if (_moveDir.x > MaxValue)
                    {
                        _moveDir = new Vector2(MaxValue, _moveDir.y);
                    }
                }
                else if (Input.GetKeyUp(KeyCode.D))
                {
                    _moveDir += new Vector2(_powerSpeed * Time.deltaTime, 0);
                    if (_moveDir.x > MaxValue)
                    {
                        _moveDir = new Vector2(MaxValue, _moveDir.y);
                    }
                    _d = true;
                }

                // Checked after all three keys, so releasing W while A is still held hands over
                // both axes in one vector.
                if (_w || _a || _d)
                {
                    // Worked case: speed 0.4, W held for 1 s then released gives _lastDir (0,
                    // 0.4). Setting _isMoved prevents a second handover, and clearing _isActivated
                    // stops all input until StartAction.
                    if (!_isMoved && !_moveDir.Equals(Vector2.zero))
                    {
                        _lastDir = _moveDir;
                        _moveDir = Vector2.zero;
                        _isMoved = true;
                        _isActivated = false;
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
        /// <summary>
        /// This only turns input back on; IsMoved and MoveDir keep their last values until a key is
        /// pressed or Clear runs.
        /// </summary>
        public void StartAction()
        {
            _isActivated = true;
        }
        /// <summary>
        /// Puts everything back to the constructor's state except the speed, which is readonly.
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
