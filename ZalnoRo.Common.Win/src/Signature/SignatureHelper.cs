/*
 * Matches the pad width reported by the signature control to a fixed pad profile, and renders a
 * captured signature object as PNG bytes at 300 by 200.
 */
using Florentis;
using System.Windows.Forms;

namespace ZalnoRo.Common.Win.Signature
{
    internal static class SignatureHelper
    {
        public static ZalnoRoPad GetZalnoRoPad(AxWizCtl wizCtl) {
            int padWidth = wizCtl.PadWidth;
            // Only four widths are recognised; any other width falls through to return null, so
            // callers must check the result before using it.
            switch(padWidth) {
            case 396:
                return new ZalnoRoPad("STU-300", 60, 200, 200, 8, 8, 16, 70);
            case 640:
                return new ZalnoRoPad("STU-500", 300, 360, 390, 16, 22, 32, 110);
            case 800:
                return new ZalnoRoPad("STU-520/STU-530/STU-540", 300, 360, 390, 16, 22, 32, 110);
            case 320:
                return new ZalnoRoPad("STU-430/ePad", 100, 130, 150, 10, 12, 16, 110);
            }
            return null;
        }
        public static byte[] GetSignatureImage(SigObj sigObj) {
            return (byte[])((ISigObj4)sigObj).RenderBitmap(null, 300, 200, "image/png", 0.7f, (uint)0xFF0000, (uint)0xFFFFFF, -1f, -1f, (RBFlags)0x580800);
        }
    }
}
