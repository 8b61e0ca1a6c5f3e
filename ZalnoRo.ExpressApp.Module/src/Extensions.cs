using System;
using DevExpress.ExpressApp;

namespace ZalnoRo.ExpressApp.Module
{
    public static class XafApplicationExtensions
    {
        /// <summary>
        /// Shows a message through the application's view strategy.
        /// </summary>
        public static void ShowMessage(this XafApplication application, string caption, string message, InformationType type = InformationType.Info, int displayInterval = 5000, WinMessageType winMessageType = WinMessageType.Flyout, InformationPosition position = InformationPosition.Top)
        {
            var options = new MessageOptions
            {
                Message = message,
                Type = type,
                Duration = displayInterval,
                Web = { Position = position },
            };
            options.Win.Caption = caption;
            options.Win.Type = winMessageType;
            application.ShowViewStrategy.ShowMessage(options);
        }
    }

    public static class ObjectSpaceExtensions
    {
        /// <summary>
        /// Commits a nested object space and then each parent above it, so the changes reach the
        /// database.
        /// </summary>
        public static void CommitObjectSpaceHierarchy(this IObjectSpace objectSpace)
        {
            for (var current = objectSpace; current != null; current = (current as INestedObjectSpace)?.ParentObjectSpace)
            {
                current.CommitChanges();
            }
        }
    }

    public static class DateTimeExtensions
    {
        /// <summary>
        /// Rounds up to the next multiple of the interval: 10:07 with 15 minutes gives 10:15.
        /// </summary>
        public static DateTime Ceiling(this DateTime dateTime, TimeSpan interval)
        {
            var overflow = dateTime.Ticks % interval.Ticks;
            return overflow == 0 ? dateTime : dateTime.AddTicks(interval.Ticks - overflow);
        }

        /// <summary>
        /// Rounds down to the multiple of the interval: 10:07 with 15 minutes gives 10:00.
        /// </summary>
        public static DateTime Floor(this DateTime dateTime, TimeSpan interval)
        {
            return dateTime.AddTicks(-(dateTime.Ticks % interval.Ticks));
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        /// Cuts the text to at most length characters, at the last word break that fits.
        /// </summary>
        public static string TruncateAtWord(this string value, int length)
        {
            if (value == null || value.Length <= length)
            {
                return value;
            }

            var cut = value.LastIndexOf(' ', length);
            return (cut > 0 ? value.Substring(0, cut) : value.Substring(0, length)).TrimEnd();
        }
    }
}
