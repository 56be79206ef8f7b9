/*
 * Read-only contract for an enumerable series of DataValue samples. It exposes extremes, average,
 * count, date, start time and time span, lookups by time, and a change event.
 */
using System;
using System.Collections;

namespace com.Lorvabex.DataLogViewer.Core
{
    public interface IData : IEnumerable
    {
        event EventHandler DataChanged;

        DataValue this[int index] { get; }
        DataValue MaximumPoint { get; }
        DataValue MinimumPoint { get; }
        float Average { get; }
        int Count { get; }
        DateTime Date { get; }
        double StartTime { get; }
        double TimeSpan { get; }

        DataValue GetValue(double time);
        int GetIndexBefore(double time);
        int GetIndexAfter(double time);
    }
}
