/*
 * Helpers for WPF controls and keys: run work on a control's dispatcher, map a WPF Key to a
 * WinForms key code, and test key events for Ctrl, Alt or Shift.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using Control = System.Windows.Controls.Control;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace Galnodex.WPF
{
    public static class Utils
    {
        public static void InvokeOnUiThreadIfRequired(Control control, System.Action action)
        {
            // Dispatcher.Invoke runs the action synchronously on the control's thread and blocks
            // the caller until it returns.
            control.Dispatcher.Invoke(action);
        }

        public static int? ToKeyCode(this Key key)
        {
            // Modifier keys are mapped by hand because their WPF and WinForms names differ. Other
            // keys rely on matching enum names, so Key.A parses to Keys.A (65), and an unmatched
            // name yields null.
            switch (key)
            {
                case Key.LeftCtrl:
                    return (int)Keys.LControlKey;
                case Key.RightCtrl:
                    return (int)Keys.RControlKey;
                case Key.LeftAlt:
                    return (int)Keys.LMenu;
                case Key.RightAlt:
                    return (int)Keys.RMenu;
                case Key.LeftShift:
                    return (int)Keys.LShiftKey;
                case Key.RightShift:
                    return (int)Keys.RShiftKey;
                default:
                    if (Enum.TryParse<Keys>(key.ToString(), out Keys val))
                        return (int)val;
                    return null;
            }
        }

        public static bool IsControl(this KeyEventArgs args)
        {
            if (args.Key == Key.LeftCtrl || args.Key == Key.RightCtrl)
                return true;

            // With Alt held, WPF reports Key as Key.System and puts the real key in SystemKey, so
            // both are checked; IsAlt and IsShift follow the same pattern.
            if (args.SystemKey == Key.LeftCtrl || args.SystemKey == Key.RightCtrl)
                return true;

            return false;
        }

        public static bool IsAlt(this KeyEventArgs args)
        {
            if (args.Key == Key.LeftAlt || args.Key == Key.RightAlt)
                return true;

            if (args.SystemKey == Key.LeftAlt || args.SystemKey == Key.RightAlt)
                return true;

            return false;
        }

        public static bool IsShift(this KeyEventArgs args)
        {
            if (args.Key == Key.LeftShift || args.Key == Key.RightShift)
                return true;

            if (args.SystemKey == Key.LeftShift || args.SystemKey == Key.RightShift)
                return true;

            return false;
        }
    }
}
