using System;

namespace PaymentGateway
{
    internal sealed class Level2Data2 : System.ICloneable
    {
        /// <summary>
        /// ICloneable implementation
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone is a shallow copy, so the five buffer fields are copied as they
            // stand; if TextBuffer is a reference type, the copy and the original share the same
            // buffers.
            return MemberwiseClone();
        }

        private TextBuffer primary = new TextBuffer();
        private TextBuffer secondary = new TextBuffer();
        private TextBuffer tertiary = new TextBuffer();
        private TextBuffer quaternary = new TextBuffer();
        private TextBuffer quinary = new TextBuffer();
        private bool enabled;

        public Level2Data2()
        {
            // Every new record starts in the same state that Reset leaves behind, with enabled
            // false.
            this.Reset();
        }

        public string GetPrimary()
        {
            return this.primary.S();
        }

        public string GetSecondary()
        {
            return secondary.S();
        }

        public string GetTertiary()
        {
            return tertiary.S();
        }

        public string GetQuaternary()
        {
            return quaternary.S();
        }

        public string GetQuinary()
        {
            return quinary.S();
        }

        public bool IsEnabled()
        {
            return enabled;
        }

        public int PrimaryIndexOf(string value)
        {
            return this.primary.g(value);
        }

        public int SecondaryIndexOf(string value)
        {
            return secondary.g(value);
        }

        public int TertiaryIndexOf(string value)
        {
            return tertiary.g(value);
        }

        public int QuaternaryIndexOf(string value)
        {
            return quaternary.g(value);
        }

        public int QuinaryIndexOf(string value)
        {
            return quinary.g(value);
        }

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public int SetEnabled(bool value)
        {
            enabled = value;
            return 0;
        }

        /// <summary>
        /// Clears all five buffers before disabling; always returns 0.
        /// </summary>
        public int Reset()
        {
            this.primary.q();
            secondary.q();
            tertiary.q();
            quaternary.q();
            quinary.q();
            enabled = false;
            return 0;
        }
    }
}
