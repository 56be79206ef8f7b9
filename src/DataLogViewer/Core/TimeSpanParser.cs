/*
 * Builds a time label for a millisecond value by choosing which of hours, minutes, seconds and
 * milliseconds to show from the size of that value and of an end time, then formatting the value
 * with those fields followed by a legend of their units.
 */
using System;

namespace com.Lorvabex.DataLogViewer.Core
{
    static class TimeSpanParser
    {
        /// <summary>
        /// Milliseconds appear only for spans under one minute; each larger unit is added when the
        /// span falls in its range or the end time reaches that unit, so a large end time keeps
        /// coarse fields even for a small span. For example, 1500 with end 1500 gives "01.500
        /// (sec.ms)", and 90000 with end 90000 gives "01:30 (min:sec)".
        /// </summary>
        public static string GetTimeFormatString(double timeSpanVal, double endTimeVal)
        {
            // The sign is kept aside and the magnitude formatted, with a minus prepended at the
            // end.
            bool neg = false;
            if (timeSpanVal < 0)
            {
                neg = true;
            }
            timeSpanVal = Math.Abs(timeSpanVal);
            TimeSpan tsTimeSpan = TimeSpan.FromMilliseconds(timeSpanVal);
            TimeSpan tsTime = TimeSpan.FromMilliseconds(endTimeVal);
            string format = string.Empty;
            string labelformat = string.Empty;
            if (tsTimeSpan.TotalMinutes < 1)
            {
                format = "{0:fff}";
                labelformat = "ms";
            }
            if ((tsTimeSpan.TotalSeconds > 1 && tsTimeSpan.TotalHours < 1) || tsTime.TotalSeconds >= 1)
            {
                if (format != string.Empty)
                {
                    format = "." + format;
                    labelformat = "." + labelformat;
                }
                format = "{0:ss}" + format;
                labelformat = "sec" + labelformat;
            }
            if ((tsTimeSpan.TotalMinutes > 1 && tsTimeSpan.TotalDays < 1) || tsTime.TotalMinutes >= 1)
            {
                if (format != string.Empty)
                {
                    format = ":" + format;
                    labelformat = ":" + labelformat;
                }
                format = "{0:mm}" + format;
                labelformat = "min" + labelformat;
            }
            if (tsTimeSpan.TotalHours > 1 || tsTime.TotalHours >= 1)
            {
                if (format != string.Empty)
                {
                    format = ":" + format;
                    labelformat = ":" + labelformat;
                }
                format = "{0:HH}" + format;
                labelformat = "hour" + labelformat;
            }
            // The span is placed onto DateTime.MinValue so the custom format fields can display
            // it. Above 24 hours, whole days are dropped and "HH" shows the remaining hours.
            DateTime dt = DateTime.MinValue.Add(TimeSpan.FromMilliseconds(timeSpanVal));

            if (neg)
            {
                // The outer Format inserts the field pattern and legend as plain text; that result
                // is then the format string for dt, with every {0:...} field reading the same
                // DateTime.
                return string.Format(String.Format("-{0} ({1})", format, labelformat), dt);
            }
            else
            {
                return string.Format(String.Format("{0} ({1})", format, labelformat), dt);
            }
        }

        /// <summary>
        /// Uses the value itself as the end time, so unit choice depends on the value alone.
        /// </summary>
        public static string GetTimeFormatString(double timeSpanVal)
        {
            return GetTimeFormatString(timeSpanVal, timeSpanVal);
        }
    }
}
