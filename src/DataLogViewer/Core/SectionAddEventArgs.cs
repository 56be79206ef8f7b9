/*
 * Holds a sub-section's range and collapsed flag in three fields whose properties read and write
 * them directly, with no checks, so values a handler sets are kept exactly as given.
 */
using System;

namespace com.Lorvabex.DataLogViewer.Core
{
    /// <summary>
    /// Sent before a sub-section is added; handlers may change its range and collapsed state.
    /// </summary>
    public class SectionAddEventArgs : EventArgs
    {
        private double m_start;
        private double m_end;
        private bool m_colapsed;

        /// <summary>
        /// Stores the proposed values unchanged; any handler may overwrite them afterwards.
        /// </summary>
        public SectionAddEventArgs(double start, double end, bool colapsed)
        {
            m_start = start;
            m_end = end;
            m_colapsed = colapsed;
        }

        public double Start
        {
            get { return m_start; }
            set { m_start = value; }
        }

        public double End
        {
            get { return m_end; }
            set { m_end = value; }
        }

        public bool Colapsed
        {
            get { return m_colapsed; }
            set { m_colapsed = value; }
        }
    }
}
