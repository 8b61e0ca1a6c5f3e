/*
 * Reports whether Control, Shift or Alt is held at this moment. Each method masks the Windows
 * Forms modifier state with one flag, so other keys held at the same time do not change the
 * result.
 */
using System.Runtime.InteropServices;

namespace ZalnoRo.ExpressApp.Win
{
    // The key state comes from Control.ModifierKeys, which reads the same state on Windows and
    // also works under Mono, where user32's GetKeyState does not exist.
    static class NativeMethods
    {
        private const int KEY_PRESSED = 0x8000;
        private const int VK_CONTROL = 0x11;
        private const int VK_SHIFT = 0x10;
        private const int VK_MENU = 0x12;

        [DllImport("user32.dll", EntryPoint = "GetKeyState")]
        private static extern short GetKeyState(int key);

        /// <summary>
        /// True for either the left or the right key, because the modifier flag does not
        /// distinguish sides.
        /// </summary>
        public static bool IsControlKeyDown()
        {
            return (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) != 0;
        }

        public static bool IsShiftKeyDown()
        {
            return (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) != 0;
        }

        public static bool IsAltKeyDown()
        {
            return (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Alt) != 0;
        }
    }
}
