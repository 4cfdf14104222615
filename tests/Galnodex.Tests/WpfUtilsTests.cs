/*
 * Checks that WPF Key values convert through ToKeyCode to WinForms numeric key codes, keeping left
 * and right modifiers apart.
 */
using System.Windows.Input;
using Galnodex.WPF;
using Xunit;

namespace Galnodex.Tests
{
    public class WpfUtilsTests
    {
        [Fact]
        public void ToKeyCodeMapsModifiersAndLettersAndGivesNullForKeysWinFormsLacks()
        {
            // WinForms Keys values: LShiftKey 160, RShiftKey 161, LControlKey 162, RControlKey 163, LMenu 164, RMenu 165, A 65.
            Assert.Equal(162, Key.LeftCtrl.ToKeyCode());
            Assert.Equal(163, Key.RightCtrl.ToKeyCode());
            Assert.Equal(164, Key.LeftAlt.ToKeyCode());
            Assert.Equal(165, Key.RightAlt.ToKeyCode());
            Assert.Equal(160, Key.LeftShift.ToKeyCode());
            Assert.Equal(161, Key.RightShift.ToKeyCode());
            Assert.Equal(65, Key.A.ToKeyCode());
            // A key with no WinForms counterpart gives null rather than a number.
            Assert.Null(Key.ImeProcessed.ToKeyCode());
        }
    }
}
