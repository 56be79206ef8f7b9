/*
 * Contracts for a time-bounded section of items. The non-generic part covers removal, bounds,
 * count and offset, and the typed part adds indexed reads and appends.
 */
using System;

namespace com.Lorvabex.DataLogViewer.Core
{
    public interface IDataSectionGeneric
    {
        void RemoveAt(int index);
        double StartTime { get; }
        double EndTime { get; }
        double TimeSpan { get; }
        int Count { get; }
        double Offset { get; }
    }

    public interface IDataSection<T> : IDataSectionGeneric
    {
        T this[int index] { get; }
        void Add(T data);
    }
}
