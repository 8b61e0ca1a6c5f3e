/*
 * Collects characters from keyboard-style input into one read and treats a 250 ms gap without new
 * characters as the end of it. The first key starts a System.Timers.Timer. Each tick raises
 * Reading when the text has grown since the previous tick, and on the first unchanged tick it
 * raises DoneReading. Timer ticks run on a thread-pool thread.
 */
using System;
using System.Timers;

namespace ZalnoRo.Common.Win.KeyboardEmulation
{
    public class KeyboardEmulationReader : IDisposable
    {
        private Timer timer;

        private string lastBuffer;

        private string buffer;

        private string fullRead;

        /// <summary>
        /// Once a read completes, this must be called before another can start, because KeyPress
        /// drops keys while fullRead holds text.
        /// </summary>
        public void Reset()
        {
            buffer = null;
            lastBuffer = null;
            fullRead = null;
            timer?.Dispose();
            timer = null;
        }

        public void KeyPress(char keyChar)
        {
            if (string.IsNullOrEmpty(fullRead))
            {
                ReadKey(keyChar);
            }
        }

        private void ReadKey(char keyChar)
        {
            // A null buffer marks the first key of a new read, so the timer starts only then.
            if (buffer == null)
            {
                InitializeTimer();
            }
            buffer += keyChar.ToString();
        }

        private void StopReading()
        {
            if (timer != null)
            {
                timer.Enabled = false;
            }
            // lastBuffer equals buffer here, since this runs only on an unchanged tick.
            fullRead = lastBuffer;
            OnDoneReading(new KeyboardEmulationReaderDoneEventArgs(fullRead));
        }

        private void InitializeTimer()
        {
            if (timer == null)
            {
                timer = new Timer();
            }
            timer.Elapsed += Timer_Elapsed;
            // After the last key, the read ends 250 to 500 ms later.
            timer.Interval = 250.0;
            lastBuffer = null;
            buffer = null;
            timer.Enabled = true;
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // For example, with "AB" typed before the first tick, that tick raises Reading("AB")
            // and the next tick raises DoneReading("AB").
            if (lastBuffer != buffer)
            {
                OnReading(new KeyboardEmulationReaderReadingEventArgs(buffer));
                lastBuffer = buffer;
            }
            else
            {
                StopReading();
            }
        }

        public event EventHandler<KeyboardEmulationReaderDoneEventArgs> DoneReading;

        protected virtual void OnDoneReading(KeyboardEmulationReaderDoneEventArgs e)
        {
            DoneReading?.Invoke(this, e);
        }

        public event EventHandler<KeyboardEmulationReaderReadingEventArgs> Reading;

        protected virtual void OnReading(KeyboardEmulationReaderReadingEventArgs e)
        {
            Reading?.Invoke(this, e);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }
    }
}
