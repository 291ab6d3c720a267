/*
 * Holds one persistent registry of input controllers keyed by short string codes and hands them to
 * gameplay scripts. The first instance builds the mouse/keyboard, swipe and joystick controllers
 * in Awake and picks swipes as the default, and later copies destroy themselves. Callers should
 * use Instance only after that Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Calvolor
{
    public class ControllerManager : MonoBehaviour
    {
        public const string MouseKeyboard = "MAK";
        public const string Joystick = "JS";
        public const string Swipes = "SWP";

        private static ControllerManager _instance;
        private Dictionary<string, Controller> _controllers;
        private Controller _defaultController;

        public static ControllerManager Instance { get { return _instance; } }

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
                DontDestroyOnLoad(gameObject);
                InitControllers();
                SetDefaultController();
            }
            else
            {
                DestroyImmediate(gameObject);
            }
        }
        private void InitControllers()
        {
            _controllers = new Dictionary<string, Controller>();
            // 0.4 is the amount the keyboard direction grows per second while a key is held.
            _controllers.Add(MouseKeyboard, new MouseKeyboard(0.4f));
            _controllers.Add(Swipes, new SwipeController());
            _controllers.Add(Joystick, new JoystickController());
        }


        private void SetDefaultController()
        {
            _defaultController = _controllers[Swipes];
        }

        public void AddController(string type, Controller controller)
        {
            // Registering a type that already exists keeps the first controller and ignores the
            // new one without an error.
            if (!_controllers.ContainsKey(type))
            {
                _controllers.Add(type, controller);
            }
        }
        public Controller GetController(string type)
        {
            // An unknown type throws KeyNotFoundException rather than returning null.
            return _controllers[type];
        }
        public Controller GetDefault()
        {
            return _defaultController;
        }
    }
}
