namespace com.Lorvabex.DataLogViewer.Core.DataFilters {
    /// <summary>
    /// Rolling average, will only filter backwards.
    /// </summary>
    public class RollingAverageFilter : DataFilter {
        /// <summary>
        /// A strength of 1 gives a = 1, so each output equals its input and nothing is smoothed.
        /// </summary>
        int m_count = 1;
        DataValue m_prevValue;

        /// <summary>
        /// Create a new filter
        /// </summary>
        public RollingAverageFilter() {
        }

        /// <summary>
        /// Filter this value. Not that it will alter the values in the DataValue object given.
        /// </summary>
        public override DataValue Filter(DataValue value) {
            // Smoothing factor 2/(N+1). With N = 3, a = 0.5, so a previous 10 and a new 20 give
            // 15.
            float a = 2f / (m_count + 1);

            // The first sample passes through unchanged unless SetInitialValue supplied a starting
            // point.
            if (this.m_prevValue != null) {
                value.Value = this.m_prevValue.Value + (a * (value.Value - m_prevValue.Value));
            }

            // The filtered object becomes the new history, so each step blends with the previous
            // output and not with the previous raw input.
            this.m_prevValue = value;
            return value;
        }

        /// <summary>
        /// When a filter is set in the ECU, the log base point is set incorrectly so to compensate we take the first value and stae that as the 
        /// filter value, just so it start from a correct location.
        /// </summary>
        public void SetInitialValue(DataValue value) {
            m_prevValue = value;
        }

        /// <summary>
        /// Get or set the filter stength. Setting a value smaller than one will always result in one.
        /// </summary>
        public int FilterStength {
            get { return m_count; }
            set {
                if (value < 1)
                    m_count = 1;
                else
                    m_count = value;
            }
        }
    }
}
