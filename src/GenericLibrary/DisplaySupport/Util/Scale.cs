/*
 * Maps a raw value range onto a span of drawing positions and builds the tick marks for it. The
 * mapping from value to label can optionally bend through a piecewise-linear node table that has
 * one unit per node. The setters only store their value and clear the initialised flag. Initialise
 * then rebuilds the SubScale list, cutting the range at nodes, and merges every sub-scale's ticks
 * into arrays sorted by position. Convert and ConvertToRaw map between raw and display values
 * along the node segments, while PositionFromRawValue and RawValueFromPosition map linearly
 * between raw values and positions.
 */
using System;
using System.Collections;
using System.Drawing;

namespace com.Lorvabex.GenericLibrary.DisplaySupport.Util
{
	public class Scale : IEnumerable
	{

        #region Events
        /// <summary>
        /// Raised at the end of Initialise, after the flag is set, so handlers can index and
        /// enumerate the rebuilt sub-scales while BoundaryValueChanged still reports any pending
        /// boundary change.
        /// </summary>
        public event EventHandler ScaleValidated;
        /// <summary>
        /// Raised at the start of Initialise, before the sub-scales are rebuilt, so handlers still
        /// see the previous build.
        /// </summary>
        public event EventHandler BeforeScaleValidated;
        #endregion

        /// <summary>
        /// Holds SubScale objects in the order CreateSubScales builds them; it is cleared and
        /// refilled on every Initialise.
        /// </summary>
        private ArrayList m_subScales = new ArrayList();

        /// <summary>
        /// Desired minimum distance between ticks in position units; each SubScale divides its
        /// position length by it to get a target number of steps.
        /// </summary>
        private float m_sizePerIncrements = 15;
        /// <summary>
        /// Guards m_subScales while it is rebuilt and while its ticks are merged.
        /// </summary>
        private object m_subScaleLock = new object();


        /// <summary>
        /// Raw boundaries as set; end may be below start, which CreateSubScales handles by swapping
        /// them for the build.
        /// </summary>
        private float m_rawStartValue;
        private float m_rawEndValue;

        /// <summary>
        /// Raw boundaries passed through Convert; refreshed whenever a raw boundary or the node
        /// table changes.
        /// </summary>
        private float m_displayStartValue;
        private float m_displayEndValue;

        private float m_startPosition;
        private float m_endPosition;
        /// <summary>
        /// Passed to each SubScale and compared there with the absolute spacing of one step in
        /// position units; when the threshold is at least that spacing, every second label is
        /// dropped.
        /// </summary>
        private float m_skipEverySecondThreshold;

        /// <summary>
        /// Cleared by every setter and by SplitNodes; only Initialise sets it.
        /// </summary>
        private bool m_initialised = false;
        /// <summary>
        /// Merged tick arrays from OrderScale, parallel index by index and ascending by position;
        /// null until the first Initialise.
        /// </summary>
        private float[] m_rawValues;
        private float[] m_values;
        private float[] m_positions;
        /// <summary>
        /// Set by the two boundary setters and cleared at the end of Initialise.
        /// </summary>
        private bool m_boundaryValuesChanged;
        /// <summary>
        /// Node table: X is a raw value and Y the display value at it; m_units is read with the
        /// same index as the nodes.
        /// </summary>
        private PointF[] m_nodes = null;
        private string[]  m_units;
        int  m_decimalPlaces;
        public Scale()
        {

        }
        #region Scale Definition

        public float StartValue
        {
            get { return m_rawStartValue; }
            set
            {
                m_rawStartValue = value;
                // Converted with whatever node table is current; SplitNodes recomputes this if the
                // nodes arrive later.
                m_displayStartValue = Convert(m_rawStartValue);
                m_boundaryValuesChanged = true;
                m_initialised = false;
            }
        }
      	public float EndValue
        {
            get { return m_rawEndValue; }
            set 
            {
                m_rawEndValue = value;
                m_displayEndValue = Convert(m_rawEndValue);
                m_boundaryValuesChanged = true;
                m_initialised = false;
            }
        }

        public float StartPosition
        {
            get { return m_startPosition; }
            set 
            {
                m_startPosition = value; 
                m_initialised = false;
            }
        }
        public float EndPosition
        {
            get { return m_endPosition; }
            set 
            {
                m_endPosition = value; 
                m_initialised = false;
            }
        }
        public float MinSizePerIncrements

        {
            get { return m_sizePerIncrements; }
            set
            {
                m_sizePerIncrements = value;
                m_initialised = false;
            }
        }

        /// <summary>
        /// This is the percentage of the total scale size.  eg if the threshold = 20, if an increment is less than 20% of the total size of the scale it gets skipped.
        /// </summary>
        public float SkipEverySecondThreshold
        {
            get { return m_skipEverySecondThreshold; }
            set
            {
                m_skipEverySecondThreshold = value; 
                m_initialised = false;
            }
        }
        #endregion

        public bool Initialised
        {
            get { return m_initialised; }
        }

        /// <summary>
        /// Throws until Initialise has run since the last change to any setting.
        /// </summary>
        public SubScale this[int index]
        {
            get
            {
                if (!m_initialised)
                    throw new ApplicationException("Scale not initialised");

                return (SubScale)m_subScales[index];
            }
        }

        public int Count
        {
            get
            {
                // Not checked against the flag, so after a setting changes this still reports the
                // previous build's count (zero before the first build).
                return m_subScales.Count;
            }
        }
        /// <summary>
        /// gets the array of values calculated
        /// </summary>
        public float[] Values
        {
            // Unlike the indexer, Values, Positions and RawValues skip the initialised check and
            // return the arrays from the last OrderScale.
            get { return m_values; }
        }

        public float[] Positions
        {
            get { return m_positions; }
        }
        public float[] RawValues
        {
            get
            {
                return m_rawValues;
            }
        }
        public bool BoundaryValueChanged
        {
            get
            {
                return m_boundaryValuesChanged;
            }
        }
        /// <summary>
        /// Replaces the node table, units and decimal places. The display boundaries are
        /// recalculated because Convert depends on the nodes, and the scale has to be initialised
        /// again.
        /// </summary>
        public void SplitNodes(int decimals, PointF[] nodes, string[] units)
        {
            m_decimalPlaces = decimals;
            m_nodes = nodes;
            m_units = units;

          
            m_displayStartValue = Convert(m_rawStartValue);
            m_displayEndValue = Convert(m_rawEndValue);

            m_initialised = false;
        }

        /// <summary>
        /// Joins the first unit with every second unit after it, using ", ", e.g. units
        /// {"a","b","c","d","e"} give "a, c, e". SplitNodes must have supplied a non-null,
        /// non-empty units array first.
        /// </summary>
        public string GetUnits()
        {
            string retVal = m_units[0];
            for (int i = 2; i < m_units.Length; i += 2)
            {
                retVal = string.Format("{0}, {1}", retVal, m_units[i]);
            }
            return retVal;
        }

        public void Initialise()
        {
            if (BeforeScaleValidated != null) BeforeScaleValidated(this, new EventArgs());
            // Sub-scales must exist before OrderScale can merge their ticks.
            CreateSubScales();
            OrderScale();
            // Set before ScaleValidated fires so handlers can use the indexer and enumerator.
            m_initialised = true;
            if (ScaleValidated != null) ScaleValidated(this, new EventArgs());
            // Cleared only after the event so handlers can still read BoundaryValueChanged.
            m_boundaryValuesChanged = false;
        }

        /// <summary>
        /// Linear interpolation that ignores the node table, e.g. raw 0..100 on positions 10..210
        /// maps 25 to 10 + 0.25 × 200 = 60; values outside the range extrapolate.
        /// </summary>
        public float PositionFromRawValue(float rawValue)
        {
            // A zero-width raw range would divide by zero, so every value maps to the start
            // position.
            if (m_rawEndValue == m_rawStartValue)
            {
                return m_startPosition;
            }
            return m_startPosition + (rawValue - m_rawStartValue) / (m_rawEndValue - m_rawStartValue) * (m_endPosition - m_startPosition);
        }
        /// <summary>
        /// Inverse of PositionFromRawValue: on the same scale, position 60 returns 25.
        /// </summary>
        public float RawValueFromPosition(float pos)
        {
            return m_rawStartValue + (pos - m_startPosition) / (m_endPosition - m_startPosition) * (m_rawEndValue - m_rawStartValue);
            

        }

        #region IEnumerable Members

        /// <summary>
        /// Yields SubScale objects and throws until the scale is initialised.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            if (!m_initialised) throw new Exception("The scale has not been initialised.");
            return m_subScales.GetEnumerator();
        }

        #endregion

        #region CreateSubScales
        /// <summary>
        /// Rebuilds m_subScales over the raw range, cutting it at the node table's nodes and giving
        /// each piece its unit, step and skip settings.
        /// </summary>
        private void CreateSubScales()
        {
            float startValue, endValue, convertedStartValue, convertedEndValue, startPos, endPos, temp;
            bool isReversed = false;

            // All work reads local copies so the swap for reversed ranges never touches the
            // fields.
            lock (m_subScaleLock)
            {
                startValue = m_rawStartValue;
                endValue = m_rawEndValue;
                convertedStartValue = m_displayStartValue;
                convertedEndValue = m_displayEndValue;
                startPos = m_startPosition;
                endPos = m_endPosition;
                isReversed = false;

                //just in case the value is reversed.
                if (endValue - startValue < 0)
                {
                    //so we got to swap them round for creating the scale then we have to swap them back again after.
                    temp = startValue;
                    startValue = endValue;
                    endValue = temp;

                    temp = startPos;
                    startPos = endPos;
                    endPos = temp;

                    temp = convertedStartValue;
                    convertedStartValue = convertedEndValue;
                    convertedEndValue = temp;
                    // Each later construction checks this to pass start and end back in the
                    // original order, so reversed sub-scales keep descending raw values and
                    // positions.
                    isReversed = true;

                }

                m_subScales.Clear();
                // With fewer than two nodes there is no segment to cut at, so the else branch
                // makes one sub-scale whose display values equal raw values, with no units and
                // zero decimals.
                if (m_nodes != null && m_nodes.Length > 1)
                {
                    float previousPosition = startPos;
                    float previousValue = startValue;
                    float previousConvertedValue = convertedStartValue;
                    string firstUnits = String.Empty;
                    int nodeStart = 0;
                    // Start at or below the first node: the first piece takes unit 0, and the scan
                    // begins at node 1.
                    if (startValue <= m_nodes[0].X)
                    {
                        firstUnits = m_units[0];
                        nodeStart = 1;
                    }
                    else
                    {
                        // Advances to the first node whose X is at least the start value.
                        for (; nodeStart < m_nodes.Length && startValue > m_nodes[nodeStart].X; nodeStart++)
                            ;
                        // do the first bit
                        if (nodeStart == m_nodes.Length)
                        {
                            // Every node lies below the start, so the whole range becomes one
                            // sub-scale labelled with the last unit. The loop below then does
                            // nothing because nodeStart equals the node count.
                            if (isReversed)
                            {
                                m_subScales.Add(new SubScale(m_displayStartValue, m_displayEndValue, endValue, startValue, endPos, startPos, m_sizePerIncrements, m_skipEverySecondThreshold, m_units[m_units.Length - 1], m_decimalPlaces));
                            }
                            else
                            {
                                m_subScales.Add(new SubScale(m_displayStartValue, m_displayEndValue, startValue, endValue, startPos, endPos, m_sizePerIncrements, m_skipEverySecondThreshold, m_units[m_units.Length - 1], m_decimalPlaces));
                            }
                        }
                        else
                        {

                            // The piece containing the start takes the unit of the node that
                            // closes it.
                            firstUnits = m_units[nodeStart];
                        }
                    }

                    // A node inside the range, other than the last, closes a sub-scale there when
                    // its unit matches the current one. The first matching node past the end, or a
                    // matching last node, closes the final sub-scale at the range end and stops
                    // the loop. A node with a different unit cuts nothing, so the next cut spans
                    // from the previous boundary.
                    for (int latterNode = nodeStart; latterNode < m_nodes.Length; latterNode++)
                    {
                        if (m_nodes[latterNode].X <= endValue && m_units[latterNode] == firstUnits && latterNode != m_nodes.Length - 1)
                        {
                            // Equivalent to startPos + (endPos − startPos)(X − start)/(end −
                            // start), e.g. start 0, end 100, positions 0..200, node X 40 → 0 +
                            // (−200)(40 / −100) = 80.
                            float tempPos = startPos + (startPos - endPos) * ((m_nodes[latterNode].X - startValue) / (startValue - endValue));
                            // A node at the previous boundary would give a zero-length sub-scale,
                            // so it is passed over.
                            if (tempPos != previousPosition)
                            {
                                float tempVal = m_nodes[latterNode].X;
                                // The node's Y is used directly as the display boundary; no call
                                // to Convert is needed at a node.
                                float convertedTempVal = m_nodes[latterNode].Y;
                                if (isReversed)
                                {
                                    m_subScales.Add(new SubScale(convertedTempVal, previousConvertedValue, tempVal, previousValue, tempPos, previousPosition, m_sizePerIncrements, m_skipEverySecondThreshold, m_units[latterNode], m_decimalPlaces));
                                }
                                else
                                {
                                    m_subScales.Add(new SubScale(previousConvertedValue, convertedTempVal, previousValue, tempVal, previousPosition, tempPos, m_sizePerIncrements, m_skipEverySecondThreshold, m_units[latterNode], m_decimalPlaces));
                                }

                                previousPosition = tempPos;
                                previousValue = tempVal;
                                previousConvertedValue = convertedTempVal;
                            }

                        }
                        else if (m_units[latterNode] == firstUnits)
                        {
                            // The final sub-scale ends at the range end with the end's converted
                            // value, labelled with the current unit.
                            float tempPos = endPos;
                            float tempVal = endValue;
                            float convertedTempVal = convertedEndValue;
                            if (isReversed)
                            {
                                m_subScales.Add(new SubScale(convertedTempVal, previousConvertedValue, tempVal, previousValue, tempPos, previousPosition, m_sizePerIncrements, m_skipEverySecondThreshold, firstUnits, m_decimalPlaces));
                            }
                            else
                            {
                                m_subScales.Add(new SubScale(previousConvertedValue, convertedTempVal, previousValue, tempVal, previousPosition, tempPos, m_sizePerIncrements, m_skipEverySecondThreshold, firstUnits, m_decimalPlaces));
                            }
                            previousPosition = tempPos;
                            previousValue = tempVal;
                            previousConvertedValue = convertedTempVal;
                            break;
                        }
                        // Reached after the first branch too, where it changes nothing; it only
                        // matters for a node whose unit differs.
                        firstUnits = m_units[latterNode];
                    }
                }
                else
                {
                    if (isReversed)
                    {
                        m_subScales.Add(new SubScale(endValue, startValue, endValue, startValue, endPos, startPos, m_sizePerIncrements, m_skipEverySecondThreshold, "", 0));
                    }
                    else
                    {
                        m_subScales.Add(new SubScale(startValue, endValue, startValue, endValue, startPos, endPos, m_sizePerIncrements, m_skipEverySecondThreshold, "", 0));
                    }
                }
            }
        }

        /// <summary>
        /// Concatenates the ticks of every sub-scale, then sorts them by position and removes
        /// repeated positions, keeping values and raw values aligned.
        /// </summary>
        private void OrderScale()
        {
            ArrayList positions = new ArrayList();
            ArrayList values = new ArrayList();
            ArrayList rawValues = new ArrayList();
            // add ranges 
            lock (m_subScaleLock)
            {

                foreach (SubScale subScale in m_subScales)
                {
                    float[] pos = subScale.Positions;
                    float[] val = subScale.Values;
                    float[] rawval = subScale.RawValues;
                    positions.AddRange(pos);
                    values.AddRange(val);
                    rawValues.AddRange(rawval);

                }
            }

            {
                // Each out-of-order pair is swapped in all three lists and the scan restarts (i =
                // -1 becomes 0 after the increment). An equal pair drops the earlier entry, so a
                // boundary tick shared by neighbouring sub-scales appears once, e.g. positions 0,
                // 50, 50, 100 become 0, 50, 100. Descending positions from reversed ranges also
                // end up ascending.
                for (int i = 0; i < positions.Count - 1; i++)
                {
                    if ((float)positions[i] > (float)positions[i + 1])
                    {
                        float temp = (float)positions[i];
                        positions[i] = (float)positions[i + 1];
                        positions[i + 1] = temp;

                        temp = (float)values[i];
                        values[i] = (float)values[i + 1];
                        values[i + 1] = temp;

                        temp = (float)rawValues[i];
                        rawValues[i] = (float)rawValues[i + 1];
                        rawValues[i + 1] = temp;

                        i = -1;
                    }
                    else if ((float)positions[i] == (float)positions[i + 1])
                    {
                        positions.RemoveAt(i);
                        values.RemoveAt(i);
                        rawValues.RemoveAt(i);
                        i = -1;
                    }
                }
                // The boxed floats are unboxed into typed arrays that stay aligned index by index.
                m_values = (float[])values.ToArray(typeof(float));
                m_positions = (float[])positions.ToArray(typeof(float));
                m_rawValues = (float[])rawValues.ToArray(typeof(float));
            }
        }

        /// <summary>
        /// Piecewise-linear raw-to-display mapping. It uses the first node after node 0 whose X
        /// exceeds raw, together with that node's predecessor, so it finds the enclosing segment
        /// only when nodes ascend in X. Example: nodes (0,0),(10,100),(20,150) and raw 15 pick
        /// (10,100)-(20,150), giving slope 5 and intercept 50, so the result is 125.
        /// </summary>
        public float Convert(float raw)
        {
            if (m_nodes == null || m_nodes.Length < 2)
            {
                return raw;
            }
            PointF node = PointF.Empty;
            
            //run through all nodes are find where the value lies.
            for (int i =1; i <m_nodes.Length;i++)
            {
                node = m_nodes[i];
                if (node.X>raw)
                {
                    return toDisplayValue(raw,node,m_nodes[i-1]);
                }
            }
            
           // No node lies above raw, so the last segment is extrapolated.
           node= m_nodes[m_nodes.Length-2];
           return toDisplayValue(raw, node, m_nodes[m_nodes.Length - 1]);

        }
        /// <summary>
        /// Same search over Y, so the nodes must also ascend in Y; with the example nodes, display
        /// 125 gives back raw 15.
        /// </summary>
        public float ConvertToRaw(float value)
        {
            if (m_nodes == null || m_nodes.Length < 2)
            {
                return value;
            }
            PointF node = PointF.Empty;
            
            //run through all nodes are find where the value lies.
            for (int i =1; i <m_nodes.Length;i++)
            {
                node = m_nodes[i];
                if (node.Y>value)
                {
                    return toRawValue(value,node,m_nodes[i-1]);
                }
            }
            
           node= m_nodes[m_nodes.Length-2];
           return toRawValue(value, node, m_nodes[m_nodes.Length - 1]);
        }
        #endregion
        /// <summary>
        /// Line through both nodes; swapping the two nodes gives the same slope and intercept.
        /// </summary>
        private float toDisplayValue(float x,PointF node1,PointF node2)
        {
            float m = (node2.Y - node1.Y) / (node2.X - node1.X);
            float c = node1.Y - m * node1.X;
            return (m*x)+c;
        }
        /// <summary>
        /// Solves the same line for x given y.
        /// </summary>
        private float toRawValue(float y,PointF node1,PointF node2)
        {
            float m = (node2.Y - node1.Y) / (node2.X - node1.X);
            float c = node1.Y - m * node1.X;
            return (y-c)/m;
        }
	}
}
