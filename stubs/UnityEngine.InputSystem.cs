// A stand-in for Unity's Input System (UnityEngine.InputSystem), not the package: actions bound to one
// control, with the press and hold interactions, fed by Host.Press and Host.Release.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private const double HOLD_TIME = 0.4;
        private static List<InputAction> enabled_actions = new List<InputAction>();
        private string binding;
        private string interactions;
        private double? pressed_at;
        private bool hold_performed;

        public struct CallbackContext
        {
        }

        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public InputAction(string name = null, string binding = null, string interactions = null)
        {
            this.binding = binding;
            this.interactions = interactions;
        }

        public void Enable()
        {
            enabled_actions.Remove(this);
            enabled_actions.Add(this);
        }

        public void Disable()
        {
            enabled_actions.Remove(this);
            pressed_at = null;
        }

        // "press" performs on the press; "hold" starts timing it
        internal static void Press(string control)
        {
            foreach (InputAction action in enabled_actions.FindAll(action => action.binding == control))
            {
                if (action.interactions == "press")
                {
                    action.performed?.Invoke(default);
                }
                else
                {
                    action.pressed_at = Host.time;
                    action.hold_performed = false;
                }
            }
        }

        // A hold is canceled on release
        internal static void Release(string control)
        {
            foreach (InputAction action in enabled_actions.FindAll(action => action.binding == control && action.pressed_at != null))
            {
                action.pressed_at = null;
                action.canceled?.Invoke(default);
            }
        }

        // A hold performs once its control has been down for the hold time
        internal static void UpdateHolds()
        {
            foreach (InputAction action in enabled_actions.FindAll(action => action.pressed_at != null && !action.hold_performed))
            {
                if (Host.time - action.pressed_at >= HOLD_TIME - Host.EPSILON)
                {
                    action.hold_performed = true;
                    action.performed?.Invoke(default);
                }
            }
        }
    }
}
