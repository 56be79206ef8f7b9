using System;

namespace com.Lorvabex.DataLogViewer.Core
{
    /// <summary>
    /// A Marker will represent the Start time and index for a marker in a SubLog.
    /// </summary>
    public class Marker
    {
        #region Variables
        // The start time of this marker
        private DateTime m_startTime;

        // The start index of this marker
        private int m_startIndex = -1;
        #endregion

        /// <summary>
        /// A start index of -1 is the default for this field.
        /// </summary>
        public Marker(DateTime startTime, int startIndex)
        {
            m_startTime = startTime;
            m_startIndex = startIndex;
        }

        #region Properties
        /// <summary>
        /// Gets the start time of this marker.
        /// </summary>
        public DateTime StartTime
        {
            get { return m_startTime; }
        }

        /// <summary>
        /// Gets the start index of this marker.
        /// </summary>
        public int StartIndex
        {
            get { return m_startIndex; }
        }
        #endregion
    }
}
