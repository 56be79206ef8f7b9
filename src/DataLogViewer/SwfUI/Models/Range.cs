/*
 * Models a selection, a start value plus a signed span, held inside StartBoundary and EndBoundary
 * and clamped to them only when read. Changes through Value, Span or Set first raise
 * BeforeSelectionChanged, whose handler may cancel or rewrite the proposed value and span.
 * SelectionChanged is raised after the stored fields change. Boundary setters raise no events and
 * leave the stored fields alone, so later reads clamp against the new bounds.
 */
using System;

namespace com.Lorvabex.DataLogViewer.SwfUI.Models
{
    /// <summary>
    /// Proposed change handed to BeforeSelectionChanged handlers; Value and Span are writable so a
    /// handler can adjust the change, and setting Cancel discards it.
    /// </summary>
    public class BeforeRangeChangedEventArgs
    {
        private double m_value;
        private double m_span;
        private bool m_cancel;
        private RangeChangeEventType m_event = RangeChangeEventType.Both;

        public BeforeRangeChangedEventArgs(double value, double span)
        {
            m_value = value;
            m_span = span;
        }

        public BeforeRangeChangedEventArgs(double value, double span, RangeChangeEventType eventtype)
        {
            m_event = eventtype;
            m_value = value;
            m_span = span;
        }

        public RangeChangeEventType EventType
        {
            get { return m_event; }
        }

        public double Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public double Span
        {
            get { return m_span; }
            set { m_span = value; }
        }

        /// <summary>
        /// Span may be negative, so Start picks the lower end and End the higher; value 5 with span
        /// -2 gives Start 3 and End 5.
        /// </summary>
        public double Start
        {
            get
            {
                if (m_value <= m_value + m_span) { return m_value; }
                return m_value + m_span;
            }
        }

        public double End
        {
            get
            {
                if (m_value >= m_value + m_span) { return m_value; }
                return m_value + m_span;
            }
        }

        public bool Cancel
        {
            get { return m_cancel; }
            set { m_cancel = value; }
        }
    }

    public class Range
    {
        public event BeforeRangeChangedEventHandler BeforeSelectionChanged;
        public event EventHandler SelectionChanged;

        private double m_value;
        /// <summary>
        /// The defaults give a selection from 0 to 1 inside bounds 0 to 1.
        /// </summary>
        private double m_span = 1;

        private double m_minBound;
        private double m_maxBound = 1;

        public static Range Union(Range range1, Range range2)
        {
            return Union(range1, range2, true);
        }

        /// <summary>
        /// With includeSelection false the result keeps only range1's selection; otherwise it runs
        /// from the earlier Start to the later End. The new Range has no handlers yet, so Set
        /// raises no events.
        /// </summary>
        public static Range Union(Range range1, Range range2, bool includeSelection)
        {
            Range top = new Range();
            double curVal = range1.Start;
            double curEnd = range1.End;
            if (includeSelection)
            {
                curVal = Math.Min(range1.Start, range2.Start);
                curEnd = Math.Max(range1.End, range2.End);
            }

            double startBoundary = Math.Min(range1.StartBoundary, range2.StartBoundary);
            double endBoundary = Math.Max(range1.EndBoundary, range2.EndBoundary);
            top.StartBoundary = startBoundary;
            top.EndBoundary = endBoundary;

            top.Set(curVal, curEnd - curVal);
            return top;
        }

        public Range()
        {
        }

        /// <summary>
        /// The bounds are set to the initial selection; (2, 3) gives bounds 2 to 5.
        /// </summary>
        public Range(double value, double length)
        {
            m_value = value;
            m_span = length;

            m_minBound = value;
            m_maxBound = value + length;
        }

        public double Value
        {
            get 
            {
                // The stored value is never clamped, only the read; with bounds 0 to 10 a stored
                // 12 reads as 10.
                return Math.Min(Math.Max(m_minBound, m_value), m_maxBound);
            }
            set 
            {
                double nValue = value;

                // Compares against the raw stored value, so setting a value equal to it raises no
                // events even when the clamped reading differs.
                if (m_value != nValue)
                {
                    BeforeRangeChangedEventArgs args = new BeforeRangeChangedEventArgs(nValue, Span, RangeChangeEventType.Value);
                    if (BeforeSelectionChanged != null) { BeforeSelectionChanged(this, args); }

                    if (!args.Cancel)
                    {
                        // Only the handler's Value is stored; any change it made to Span is
                        // ignored.
                        m_value = args.Value;
                        if (SelectionChanged != null) { SelectionChanged(this, EventArgs.Empty); }
                    }
                }
            }
        }

        public double Span
        {
            get 
            {
                // Clamps the end point, not the span itself: with bounds 0 to 10, value 8 and
                // stored span 5, the end clamps to 10 and Span reads 2.
                return Math.Min(Math.Max(m_minBound, Value + m_span), m_maxBound) - Value;
            }
            set 
            {
                double nSpan = value;
                if (m_span != nSpan)
                {
                    BeforeRangeChangedEventArgs args = new BeforeRangeChangedEventArgs(Value, nSpan, RangeChangeEventType.Span);
                    if (BeforeSelectionChanged != null) { BeforeSelectionChanged(this, args); }

                    if (!args.Cancel)
                    {
                        // Only the handler's Span is stored; any change it made to Value is
                        // ignored.
                        m_span = args.Span;
                        if (SelectionChanged != null) { SelectionChanged(this, EventArgs.Empty); }
                    }
                }
            }
        }

        public double Start
        {
            get
            {
                // Both candidate ends are clamped again, so a negative span still yields Start no
                // greater than End within the bounds.
                if (Value <= Value + Span) { return Math.Min(Math.Max(m_minBound, Value), m_maxBound); }
                return Math.Min(Math.Max(m_minBound, Value + Span), m_maxBound);
            }
        }

        public double End
        {
            get
            {
                if (Value >= Value + Span) { return Math.Min(Math.Max(m_minBound, Value), m_maxBound); }
                return Math.Min(Math.Max(m_minBound, Value + Span), m_maxBound);
            }
        }

        public double EndBoundary
        {
            get { return m_maxBound; }
            set { m_maxBound = value; }
        }

        public double StartBoundary
        {
            get { return m_minBound; }
            set { m_minBound = value; }
        }

        /// <summary>
        /// Uses exact floating-point equality, so it is true only when the clamped selection
        /// touches both bounds exactly.
        /// </summary>
        public bool IsFull
        {
            get 
            {
                return (Start == m_minBound && End == m_maxBound);
            }
        }

        /// <summary>
        /// The event type tells handlers what differs from the raw fields: Span when the value
        /// matches, Value when only the span matches, Both otherwise. When neither differs, no
        /// handler runs and changed stays false, so nothing fires.
        /// </summary>
        public void Set(double value, double span)
        {
            bool changed = false;

            RangeChangeEventType eventType = RangeChangeEventType.Both;
            if (value == m_value)
            {
                eventType = RangeChangeEventType.Span;
            }
            else if (span == m_span)
            {
                eventType = RangeChangeEventType.Value;
            }

            BeforeRangeChangedEventArgs args = new BeforeRangeChangedEventArgs(value, span, eventType);
            if ((m_value != value || m_span != span))
            {
                if (BeforeSelectionChanged != null) { BeforeSelectionChanged(this, args); }
            }

            if (!args.Cancel)
            {
                // Unlike the Value and Span setters, both handler-edited values are applied here,
                // and SelectionChanged fires once for the combined change.
                if (m_value != args.Value)
                {
                    changed = true;
                    m_value = args.Value;
                }

                if (m_span != args.Span)
                {
                    changed = true;
                    m_span = args.Span;
                }

                if (SelectionChanged != null)
                {
                    if (changed) { SelectionChanged(this, EventArgs.Empty); }
                }
            }
        }

        public void Fill()
        {
            // Selects the whole bounded range; bounds 2 to 5 give Set(2, 3).
            Set(m_minBound, m_maxBound - m_minBound);
        }

        public bool Contains(double time)
        {
            // Inclusive at both ends, using the clamped Start and End.
            if (time >= Start && time <= End) { return true; }
            return false;
        }

        /// <summary>
        /// Raises no events and keeps the stored value and span; reads clamp them to the new
        /// bounds.
        /// </summary>
        public void SetBoundaries(double min, double max)
        {
            m_minBound = min;
            m_maxBound = max;
        }
    }
}
