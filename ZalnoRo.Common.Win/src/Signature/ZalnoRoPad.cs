/*
 * Holds per-model layout settings for a signature pad: Y positions for the signature line and
 * who/why text, a button width, and three Verdana fonts sized by the constructor's arguments.
 */
using System;
using System.Drawing;

namespace ZalnoRo.Common.Win.Signature
{ 
    class ZalnoRoPad : IDisposable
    {
        public string Model { get; private set; }
        public Font TextFont { get; private set; }
        public Font ButtonFont { get; private set; }
        public Font SigLineFont { get; private set; }

        public int SignatureLineY { get; private set; }
        public int WhoY { get; private set; }
        public int WhyY { get; private set; }
        public int ButtonWith { get; private set; }
        public ZalnoRoPad(string model,int signatureLineY,int whoY, int whyY,int textFontSize, int buttonFontSize,int signLineSize, int buttonWith)
        {
            Model = model;
            SignatureLineY = signatureLineY;
            WhoY = whoY;
            WhyY = whyY;
            ButtonWith = buttonWith;

            // Sizes are in points, the Font constructor's default unit.
            TextFont = new Font("Verdana", textFontSize, FontStyle.Regular);
            ButtonFont = new Font("Verdana", buttonFontSize, FontStyle.Regular);
            SigLineFont = new Font("Verdana", signLineSize, FontStyle.Regular);
        }

        /// <summary>
        /// Releases the three fonts the constructor created; the instance owns them, so TextFont,
        /// ButtonFont and SigLineFont must not be used afterwards.
        /// </summary>
        public void Dispose()
        {
            TextFont.Dispose();
            ButtonFont.Dispose();
            SigLineFont.Dispose();
        }
    }
}
