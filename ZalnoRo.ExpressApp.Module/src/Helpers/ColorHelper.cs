using System;
using System.Drawing;

namespace ZalnoRo.ExpressApp.Module.Helpers
{
    public static class ColorHelper
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// A light colour: each channel is a random value mixed half and half with white.
        /// </summary>
        public static Color GetRandomPastelColor()
        {
            lock (random)
            {
                return Color.FromArgb((random.Next(256) + 255) / 2, (random.Next(256) + 255) / 2, (random.Next(256) + 255) / 2);
            }
        }
    }
}
