using System.Runtime.InteropServices;

namespace ZalnoRo.ExpressApp.Win
{
    static class NativeMethods
    {
        private const int KEY_PRESSED = 0x8000;
        private const int VK_CONTROL = 0x11;
        private const int VK_SHIFT = 0x10;
        private const int VK_MENU = 0x12;

        [DllImport("user32.dll", EntryPoint = "GetKeyState")]
        private static extern short GetKeyState(int key);

        public static bool IsControlKeyDown()
        {
            return (GetKeyState(VK_CONTROL) & KEY_PRESSED) != 0;
        }

        public static bool IsShiftKeyDown()
        {
            return (GetKeyState(VK_SHIFT) & KEY_PRESSED) != 0;
        }

        public static bool IsAltKeyDown()
        {
            return (GetKeyState(VK_MENU) & KEY_PRESSED) != 0;
        }
    }
}
