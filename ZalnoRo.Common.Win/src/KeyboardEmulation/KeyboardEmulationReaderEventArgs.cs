using System;

namespace ZalnoRo.Common.Win.KeyboardEmulation
{
    public class KeyboardEmulationReaderReadingEventArgs : EventArgs
    {
        public KeyboardEmulationReaderReadingEventArgs(string data)
        {
            Data = data;
        }

        /// <summary>
        /// The keys read so far.
        /// </summary>
        public string Data { get; }
    }

    public class KeyboardEmulationReaderDoneEventArgs : EventArgs
    {
        public KeyboardEmulationReaderDoneEventArgs(string data)
        {
            Data = data;
        }

        /// <summary>
        /// All keys of the finished read.
        /// </summary>
        public string Data { get; }
    }
}
