/*
 * Joystick version of Controller whose action methods are empty, so IsMoved stays false and
 * MoveDir stays zero; only IsActivated can change.
 */
using UnityEngine;

namespace Calvolor
{
    public class JoystickController : Controller
    {
        public bool IsActivated { get; set; }
        public bool IsMoved { get; private set; }
        public Vector2 MoveDir { get; private set; }

        public void Execute()
        {

        }
        public void FixedExecute()
        {

        }
        public void LateExecute()
        {

        }
        public void StartAction()
        {

        }
        public void Clear()
        {

        }
    }
}
