/*
 * Computes the tick labels for one stretch of an axis: a rounded step in display units, the
 * matching positions between its start and end, and a parallel set of raw values. The constructor
 * stores the boundaries and picks the display step from the desired spacing. It then derives the
 * raw step and the skip flag from that step and fills the three arrays. Descending boundaries give
 * a negative step.
 */
using System;

namespace com.Lorvabex.GenericLibrary.DisplaySupport.Util {
    public class SubScale {
        public float[] RawValues { get { return m_rawValues; } }
        public float[] Values { get { return m_convertedValues; } }
        public float[] Positions { get { return m_positions; } }
        public string Units { get { return m_units; } }
        public bool SkipEverySecond { get { return m_skipEverySecond; } }

        private float[] m_rawValues = null;
        private float[] m_convertedValues = null;
        private float[] m_positions = null;
        private bool m_skipEverySecond = false;
        private string m_units;
        private float m_convertedEndValue;
        private float m_convertedStartValue;
        private float m_convertedIncrement;
        private float m_rawEndValue;
        private float m_rawStartValue;
        private float m_rawIncrement;
        private float m_startPosition;
        private float m_endPosition;

        /// <summary>
        /// incper is the desired spacing in position units; incForSkip is the spacing below which
        /// every second label is dropped.
        /// </summary>
        public SubScale(float displayStart, float displayEnd, float startValue, float endValue, float startPosition, float endPosition, float incper, float incForSkip, string units, int decimalPlaces)
        {
            m_units = units;
            m_convertedStartValue = displayStart;
            m_convertedEndValue = displayEnd;
            m_rawStartValue = startValue;
            m_rawEndValue = endValue;
            m_startPosition = startPosition;
            m_endPosition = endPosition;

            m_convertedIncrement = CalculateConvertedIncrement(incper, decimalPlaces);

            // Scales the display step by the raw-to-display range ratio, e.g. display 0..100 over
            // raw 0..50 with step 10 gives 5; a zero display range gives 0.
            m_rawIncrement = (m_convertedEndValue == m_convertedStartValue) ? 0 : (float)Math.Round((float)(m_convertedIncrement / (m_convertedEndValue - m_convertedStartValue) * (m_rawEndValue - m_rawStartValue)), decimalPlaces);

            // Position distance of one display step. When the display range is zero, this is NaN
            // and the comparison is false, so skipping stays off.
            float size = (m_endPosition - m_startPosition) * (m_convertedIncrement / (m_convertedEndValue - m_convertedStartValue));
            if (incForSkip >= Math.Abs(size))
            {
                m_skipEverySecond = true;
            }
            else
            {
                m_skipEverySecond = false;
            }
            CalculateScaleValues(decimalPlaces);
        }

        /// <summary>
        /// Picks a display step near range ÷ (position length ÷ incPer) from powers of ten times 1
        /// or 5, rounded to the decimal places.
        /// </summary>
        private float CalculateConvertedIncrement(float incPer, int decimalPlaces)
        {
            // divide the scale length by the number of intervals specified
            float interval = 1000000000;
            float stepCount;
            if (incPer == 0)
            {
                stepCount = 0;
            }
            else
            {
                stepCount = (m_endPosition - m_startPosition) / incPer;
            }
            // Keeps at least one step so a short span or a zero incPer still yields a step.
            if (Math.Abs(stepCount) < 1)
            {
                stepCount = 1;
            }
            float ItemCountToDraw = Math.Abs(stepCount);

            if (m_convertedEndValue != m_convertedStartValue)
            {
                //calculate the interval between adjacent axis points
                float value = m_convertedEndValue - m_convertedStartValue;
                int multiplier = 2;
                float workingValue = 0;

                // look for the first interval size that is less than what we've requested
                while (true)
                {
                    workingValue = Math.Abs(value / interval);
                    if (workingValue >= ItemCountToDraw)
                    {
                        break;
                    }
                    interval = interval / 2;
                    multiplier = 2;
                    workingValue = Math.Abs(value / interval);
                    if (workingValue >= ItemCountToDraw)
                        break;
                    interval /= 5;
                    multiplier = 5;
                }

                //round the interval

                interval = (float)Math.Round((float)(interval * multiplier), decimalPlaces);
                // Smallest step at the decimal places, e.g. 2 decimals → 0.01; it stops rounding
                // from producing a zero step.
                float smallestValue = (float)Math.Round((float)(1 / Math.Pow(10, decimalPlaces)), decimalPlaces);
                if (interval < smallestValue)
                {
                    interval = smallestValue;
                }
                // A descending display range gets a negative step.
                if (value < 0)
                {
                    interval *= -1;
                }
            }
            else
            {
                interval = 0;
            }
            return interval;

        }

        private void CalculateScaleValues(
            int decimalPlaces)
        {
            if (float.IsNaN(m_convertedIncrement))
            {
                throw new System.Exception("Converted Increment is NAN. This should not be.");
            }
            //work out where to start the vertical labels.
            float remainder;
            // C# % keeps the sign of the start, so for a negative start the result lands above it,
            // which the loop below corrects. A zero step would make this NaN, hence the override
            // to 0.
            remainder = m_convertedStartValue % m_convertedIncrement;
            if (m_convertedIncrement==0)
            {
                remainder = 0;
            }
            float axisLabelTop = m_convertedStartValue - remainder;

            //workout how many labels we need to display.
            int incrementCount=2;
            if (m_convertedIncrement!=0)
            {
                // Truncating division, e.g. start 3, end 47, step 10 → top 0 and count 4.7 → 4 + 1
                // = 5; the loop then moves top to 10 and count to 4, giving labels 10, 20, 30, 40.
                incrementCount = (int)((m_convertedEndValue - (m_convertedStartValue - remainder)) / m_convertedIncrement) + 1;
            }
            while ((axisLabelTop<m_convertedStartValue&&m_convertedIncrement>0) || (axisLabelTop > m_convertedStartValue && m_convertedIncrement < 0))
            {
                incrementCount--;
                axisLabelTop += m_convertedIncrement;
            }

            if (m_skipEverySecond)
            {
                // Skipping keeps the ceiling of half, e.g. 7 labels become 4, or the floor of half
                // when the first label is moved onto a double-step boundary.
                incrementCount -= (axisLabelTop % (m_convertedIncrement * 2.0f) != 0.0f) ? (incrementCount + 1) / 2 : incrementCount / 2;
            }
            //Create the scale
            float scaleValueRange = m_convertedEndValue - m_convertedStartValue;

            float scalePositionRange = m_endPosition - m_startPosition;
            float positionPerValue=0;

            if (scaleValueRange!=0)
            {
                positionPerValue= scalePositionRange / scaleValueRange;
            }

            m_convertedValues = new float[incrementCount];
            m_positions = new float[m_convertedValues.Length];
            bool skipped = false;

            // The first label is off a double-step boundary, so skipping begins by stepping past
            // it.
            if (axisLabelTop % (m_convertedIncrement * 2.0f) != 0.0f)
                skipped = true;
            bool firstSkipped = skipped;

            // With skipping, the first pass advances only when the first label is off a
            // double-step boundary, and every later pass advances an extra step. Example: top 10
            // with step 10, four labels halved to two, gives 20 and 40.
            for (int i = 0; i < incrementCount; i++)
            {
                if (m_skipEverySecond)
                {
                    if (skipped)
                    {
                        axisLabelTop += m_convertedIncrement;
                    }
                }
                skipped = true;

                m_convertedValues[i] = (float)Math.Round((float)axisLabelTop, decimalPlaces);
                // Computed from the rounded value, so rounding moves the position as well.
                m_positions[i] = m_startPosition + positionPerValue * (m_convertedValues[i] - m_convertedStartValue);
                axisLabelTop += m_convertedIncrement;
                
            }
            m_rawValues = new float[incrementCount];

            // Raw values begin at the raw start itself and advance by the raw step with the same
            // skip pattern, independent of where the display labels were aligned.
            float RawValue = m_rawStartValue;
            skipped = firstSkipped;
            for (int i = 0; i < incrementCount; i++)
            {
                if (m_skipEverySecond)
                {
                    if (skipped)
                    {
                        RawValue += m_rawIncrement;
                    }
                }
                    skipped = true;

                    m_rawValues[i] = RawValue;
                    RawValue += m_rawIncrement;
            }

        
        }
    }
}
