/*
 * Computes a derived channel by parsing an equation string over other display channels and
 * evaluating it at merged sample times. FromString turns the text into a MathEquation tree and
 * registers its variable leaves per source channel in m_variables. ApplyFilters walks the source
 * channels in time order, writes each channel's current value into its leaves and evaluates the
 * tree. It can then differentiate or integrate the series, and it records the minimum, maximum and
 * average. The variable list must be filled, by OnParentChanged or an equation change, before
 * parsing, because {n} placeholders index into it. Data changes on any variable channel, unit
 * changes and equation changes all lead back to Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.Lorvabex.ECUManager.Core.UnitConversion;
using com.Lorvabex.DataLogViewer.Core.Equations;

namespace com.Lorvabex.DataLogViewer.Core
{
    internal class MathDisplayData : DisplayData
    {
        private MathChannelInformation m_mathChannelInformation;

        /// <summary>
        /// Root of the parsed expression; it is replaced by an empty MathEquation whenever parsing
        /// fails or throws.
        /// </summary>
        private MathEquation m_equation = new MathEquation();

        /// <summary>
        /// The list of DisplayData variables which are used in the equation
        /// </summary>
        private DisplayData[] m_dspDataList;

        /// <summary>
        /// Key = Variable
        /// Value = Equations where this variable appears
        /// </summary>
        private Dictionary<DisplayData, List<MathEquation>> m_variables = new Dictionary<DisplayData, List<MathEquation>>();

        /// <summary>
        /// For complex equations, we need to store all the possible results of other equations within the main general equation
        /// (as well as the whole general equation)
        /// </summary>
        private List<MathEquation> m_tempSubMath = new List<MathEquation>();

        /// <summary>
        /// Bounds and average of the latest output; after ApplyFilters they are in base units when
        /// the channel has a non-raw unit converter.
        /// </summary>
        private DataValue m_min;
        private DataValue m_max;

        private float m_avgValue = 0;

        /// <summary>
        /// ApplyFilters fills this with at most one section covering every output sample.
        /// </summary>
        private List<DisplayDataSection> m_dataSections = new List<DisplayDataSection>();

        /// <summary>
        /// One delegate used both to subscribe to and to unsubscribe from each variable channel's
        /// DataChanged, so any change to an input recomputes this channel.
        /// </summary>
        private EventHandler m_varDataChanged;

        public MathDisplayData(MathChannelInformation channelInfo)
            : base(channelInfo)
        {
            // The check runs only after the base constructor has already received channelInfo.
            if (channelInfo == null)
            {
                throw new Exception("Channel Information cannot be null");
            }

            m_mathChannelInformation = channelInfo;
            // A unit change only needs a recompute, so it shares the data-changed handler.
            m_mathChannelInformation.UnitsChanged += dspData_DataChanged;
            m_mathChannelInformation.EquationChanged += m_math_EquationChanged;
            m_varDataChanged = dspData_DataChanged;
        }

        #region DisplayData Overrides

        public override DataValue MaximumPoint
        {
            get { return m_max; }
        }

        public override DataValue MinimumPoint
        {
            get { return m_min; }
        }

        public override float Average
        {
            get { return m_avgValue; }
        }

        /// <summary>
        /// The list holds at most one section, so any index other than 0 throws, and so does 0 when
        /// there is no output.
        /// </summary>
        public override DisplayDataSection GetSection(int index)
        {
            return m_dataSections[index];
        }

        /// <summary>
        /// With the single section built by ApplyFilters, this returns 0 for any index, including
        /// indices past the end, and -1 when there is no data.
        /// </summary>
        public override int GetSectionIndexContaining(int index)
        {
            int i = -1;
            foreach (DisplayDataSection section in m_dataSections)
            {
                i++;
                if (index >= section.StartIndex && index <= section.EndIndex) { return i; }
            }
            return i;
        }

        #endregion

        /// <summary>
        /// Moves the data-changed subscription from the old variable channels to the new ones, then
        /// rebuilds the equation. A parse failure or exception leaves an empty equation in place, so the
        /// channel still updates instead of failing.
        /// </summary>
        private void m_math_EquationChanged(object sender, EquationEventArgs args)
        {
            bool success = false;
            foreach (var dd in m_dspDataList)
            {
                dd.DataChanged -= m_varDataChanged;
            }
            m_dspDataList = new DisplayData[args.Variables.Length];
            for (int i = 0; i < args.Variables.Length; i++)
            {
                // Position i in this array is what {i} refers to in the equation string, so the
                // order of args.Variables matters.
                m_dspDataList[i] = SubLog[args.Variables[i]];
                m_dspDataList[i].DataChanged += m_varDataChanged;
            }

            try
            {
                m_equation = FromString(m_mathChannelInformation.EquationString, out success) ?? new MathEquation();
            }
            catch
            {
                m_equation = new MathEquation();
            }
            Update();
        }

        /// <summary>
        /// True when FromString parses the equation over the given number of variable channels.
        /// </summary>
        internal static bool CanParse(string equation, int variableCount)
        {
            // A throwaway instance with a raw, unnamed channel is enough for parsing.
            MathDisplayData data = new MathDisplayData(new MathChannelInformation(string.Empty, UnitType.Raw));
            // Filling every slot with the instance itself lets {0} to {n-1} pass the range check
            // in FromString without real channel data; {n} and above still fail.
            data.m_dspDataList = Enumerable.Repeat<DisplayData>(data, variableCount).ToArray();
            bool success = false;
            try
            {
                data.FromString(equation, out success);
            }
            catch
            {
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Parses recursively. Functions that wrap the whole string become tasks. Bracketed groups
        /// and multiplicative terms are parsed into sub-equations, stored in m_tempSubMath and
        /// replaced by [k] placeholders. The flattened rest is read left to right as numbers, {n}
        /// variables and [k] sub-equations joined by + - * /. Example: with an empty m_tempSubMath,
        /// "sin({0})*2+{1}" becomes "[0]*2+{1}" and then "[1]+{1}". This gives Initial =
        /// sub-equation 1 plus variable 1, where sub-equation 1 is sub-equation 0 times 2.
        /// </summary>
        private MathEquation FromString(string equation, out bool success)
        {
            MathEquation finalEquation = new MathEquation();
            equation.Trim();

            // Peels off functions that wrap the whole string, e.g. "abs(sin({0}))" adds Absolute
            // and Sin tasks and leaves "{0}".
            while (equation.StartsWith("sin(") || equation.StartsWith("cos(") || equation.StartsWith("tan(") || equation.StartsWith("abs("))
            {
                int cursor = 4;
                int brackets = 0;
                // Finds the bracket that closes the one at index 3 by counting nested pairs,
                // starting just after "sin(".
                while (cursor < equation.Length && !(equation[cursor].ToString() == ")" && brackets == 0))
                {
                    if (equation[cursor].ToString() == "(") { brackets++; }
                    else if (equation[cursor].ToString() == ")") { brackets--; }
                    cursor++;
                }

                // If that bracket is not the last character, as in "sin({0})+1", the function
                // covers only part of the string and the bracket loop below handles it.
                if (cursor != equation.Length - 1) { break; }

                if (equation.StartsWith("sin(")) { finalEquation.AddTask(MathTask.Sin); }
                else if (equation.StartsWith("cos(")) { finalEquation.AddTask(MathTask.Cos); }
                else if (equation.StartsWith("tan(")) { finalEquation.AddTask(MathTask.Tan); }
                else if (equation.StartsWith("abs(")) { finalEquation.AddTask(MathTask.Absolute); }
                equation = equation.Remove(0, 4); // Remove sin( etc..
                equation = equation.Remove(equation.Length - 1, 1); // Remove last )
            }

            // Each pass replaces the first remaining bracket group with a [k] placeholder until no
            // "(" is left.
            int i = equation.IndexOf("(");

            while (i != -1)
            {
                string subEquationString = string.Empty;
                int j = i + 1;
                int brackets = 0;
                // Collects the text between the brackets; nested groups stay in it and are handled
                // by the recursive call.
                while (j < equation.Length && !(equation[j].ToString() == ")" && brackets == 0))
                {
                    if (equation[j].ToString() == "(") { brackets++; }
                    else if (equation[j].ToString() == ")") { brackets--; }
                    subEquationString += equation[j];
                    j++;
                }
                
                bool removeBrackets = true;

                // A function name just before the bracket is pulled into the sub-equation and i
                // moves back onto it, so the removal below spans "sin(...)" exactly; a plain group
                // removes its two brackets through the +2 instead.
                if (i >= 3)
                {
                    string trig = equation.Substring(i - 3, 3);
                    if (trig == "sin" || trig == "cos" || trig == "tan" || trig == "abs")
                    {
                        i -= 3;
                        subEquationString = string.Format("{0}({1})", trig, subEquationString);
                        removeBrackets = false;
                    }
                }

                MathEquation subEquation = null;

                // Empty brackets "()" make the whole parse fail.
                if (subEquationString != string.Empty)
                {
                    subEquation = FromString(subEquationString, out success);
                    if (!success) { return null; }

                    m_tempSubMath.Add(subEquation);

                    if (removeBrackets)
                    {
                        equation = equation.Remove(i, subEquationString.Length + 2);
                    }
                    else
                    {
                        equation = equation.Remove(i, subEquationString.Length);
                    }
                    
                    // The number is the sub-equation's index in m_tempSubMath, which the [k]
                    // branch below reads back.
                    equation = equation.Insert(i, "[" + (m_tempSubMath.Count - 1).ToString() + "]");
                }
                else { success = false; return null; }

                i = equation.IndexOf("(");
            }

            equation.Trim();
            char[] delimiters = { '+', '-' };
            string[] result = equation.Split(delimiters);

            // Splitting on + and - finds the additive terms. Any term with * or / is parsed on its
            // own and swapped for a placeholder, so a product acts as one operand of the sum:
            // "2*{0}+1" becomes "[k]+1".
            if (result.Length > 1)
            {
                foreach (string res in result)
                {
                    if (res.Contains("*") || res.Contains("/"))
                    {
                        MathEquation termEquation = FromString(res, out success);
                        if (!success) { return null; }

                        m_tempSubMath.Add(termEquation);
                        int termIndex = equation.IndexOf(res);

                        equation = equation.Remove(termIndex, res.Length);
                        equation = equation.Insert(termIndex, "[" + (m_tempSubMath.Count - 1).ToString() + "]");
                    }
                }
            }

            equation.Trim();
            char[] delimiter2 = { '+', '-', '/', '*' };
            // Every remaining piece is now a number, a {n} variable or a [k] placeholder. The
            // string is consumed from the front as pieces are read, so its first character is
            // always the operator before the current piece.
            string[] result2 = equation.Split(delimiter2);
            
            double number = 0;
            for (int i2 = 0; i2 < result2.Length; i2++)
            {
                bool empty = false;
                // An empty piece comes from a leading sign: "-5" splits into "" and "5" and is
                // read as 0, then Subtract 5. Nothing is removed for the empty piece, which leaves
                // "-" as the next operator.
                if (result2[i2] == string.Empty)
                {
                    result2[i2] = "0";
                    empty = true;
                }
                // Numbers are tried first; {n} and [k] pieces reach the branches below because
                // they don't parse as a double.
                if (double.TryParse(result2[i2].Trim(), out number))
                {
                    MathEquation eq = new MathEquation(number);

                    if (i2 == 0)
                    {
                        finalEquation.Initial = eq;
                        if (!empty) { equation = equation.Remove(0, result2[i2].Length); }
                    }
                    else
                    {
                        string op = equation.Substring(0, 1);
                        MathOperation ope = MathOperation.Add;
                        if (op == "-") { ope = MathOperation.Subtract; }
                        else if (op == "/") { ope = MathOperation.Divide; }
                        else if (op == "*") { ope = MathOperation.Multiply; }
                        finalEquation.AddOperation(ope, eq);
                        if (!empty) { equation = equation.Remove(0, result2[i2].Length + 1); }
                    }
                }
                else
                {
                    int resultInt = -1;
                    // Braces mark a variable, and the number inside indexes m_dspDataList.
                    if (int.TryParse(result2[i2].Trim(" {}".ToCharArray()), out resultInt))
                    {
                        // An index outside the variable list fails the whole parse.
                        if (resultInt >= 0 && resultInt <= m_dspDataList.Length - 1)
                        {
                            MathEquation eq = new MathEquation();
                            List<MathEquation> mathList;
                            // Each occurrence gets its own leaf, listed under its channel so
                            // ApplyFilters can set them together; "{0}*{0}" puts two leaves under
                            // channel 0.
                            if (m_variables.ContainsKey(m_dspDataList[resultInt]))
                            {
                                mathList = m_variables[m_dspDataList[resultInt]];
                            }
                            else
                            {
                                mathList = new List<MathEquation>();
                                m_variables.Add(m_dspDataList[resultInt], mathList);
                            }

                            mathList.Add(eq);

                            if (i2 == 0)
                            {
                                finalEquation.Initial = eq;
                                equation = equation.Remove(0, result2[i2].Length);
                            }
                            else
                            {
                                string op = equation.Substring(0, 1);
                                MathOperation ope = MathOperation.Add;
                                if (op == "-") { ope = MathOperation.Subtract; }
                                else if (op == "/") { ope = MathOperation.Divide; }
                                else if (op == "*") { ope = MathOperation.Multiply; }
                                finalEquation.AddOperation(ope, eq);
                                equation = equation.Remove(0, result2[i2].Length + 1);
                            }
                        }
                        else
                        {
                            success = false;
                            return null;
                        }
                    }
                    else if (int.TryParse(result2[i2].Trim(" []".ToCharArray()), out resultInt))
                    {
                        if (resultInt >= 0 && resultInt <= m_tempSubMath.Count - 1)
                        {
                            if (i2 == 0)
                            {
                                finalEquation.Initial = m_tempSubMath[resultInt];
                                equation = equation.Remove(0, result2[i2].Length);
                            }
                            else
                            {
                                string op = equation.Substring(0, 1);
                                MathOperation ope = MathOperation.Add;
                                if (op == "-") { ope = MathOperation.Subtract; }
                                else if (op == "/") { ope = MathOperation.Divide; }
                                else if (op == "*") { ope = MathOperation.Multiply; }
                                finalEquation.AddOperation(ope, m_tempSubMath[resultInt]);
                                equation = equation.Remove(0, result2[i2].Length + 1);
                            }
                        }
                        else
                        {
                            success = false;
                            return null;
                        }
                    }
                    else
                    {
                        success = false;
                        return null;
                    }
                }
            }

            // Success is reported only after every piece has been read.
            success = true;
            return finalEquation;
        }

        /// <summary>
        /// Rebuilds the output series. Returns an empty array, leaving bounds unchanged, when any
        /// variable channel has no samples; otherwise it evaluates the equation at each merged time
        /// step.
        /// </summary>
        protected override DataValue[] ApplyFilters()
        {
            m_avgValue = 0;
            m_dataSections.Clear();
            
            double integrated = 0;
            float tempPoint = 0;
            double lastTime = 0;
            List<DataValue> dspData = new List<DataValue>();

            bool reachEnd = false;
            double smallestTime = 0;

            Dictionary<DisplayData, int> cursors = new Dictionary<DisplayData, int>(m_variables.Count);

            bool first = true;
            foreach (DisplayData dd in m_dspDataList)
            {
                if (dd.Count == 0)
                {
                    reachEnd = true;
                    break;
                }
                else
                {
                    // smallestTime first takes the latest StartTime among the channels, so output
                    // starts where all of them have begun.
                    double ddTime = dd.StartTime;
                    if (first || ddTime > smallestTime)
                    {
                        smallestTime = ddTime;
                    }
                    first = false;
                    cursors[dd] = 0;
                }
            }

            if (!reachEnd)
            {
                foreach (DisplayData dd in m_dspDataList)
                {
                    // Every sample up to the starting time is consumed, so the walk never goes
                    // back before the first point; a channel with none left ends it there.
                    while (cursors[dd] < dd.Count && dd[cursors[dd]].Time <= smallestTime) { cursors[dd]++; }
                    if (cursors[dd] == dd.Count) { reachEnd = true; }
                }

                // The first pass evaluates at the starting time. Each later pass moves to the
                // earliest sample time any cursor points at and advances every cursor sitting at
                // that time, so a time shared by several channels gives one output point.
                do
                {
                    if (dspData.Count > 0)
                    {
                        first = true;
                        foreach (DisplayData dd in m_dspDataList)
                        {
                            double ddTime = dd[cursors[dd]].Time;
                            if (first || ddTime < smallestTime)
                            {
                                smallestTime = ddTime;
                            }
                            first = false;
                        }

                        foreach (DisplayData dd in m_dspDataList)
                        {
                            if (dd[cursors[dd]].Time == smallestTime)
                            {
                                cursors[dd]++;
                                // The loop stops after the pass in which any channel's cursor
                                // moves past its last sample.
                                if (cursors[dd] == dd.Count) { reachEnd = true; }
                            }
                        }
                    }
                    
                    // Each channel's value at the step time goes through that channel's unit
                    // converter unless it is the raw one; a missing value counts as 0. The same
                    // value is written into every leaf registered for that channel.
                    foreach (KeyValuePair<DisplayData, List<MathEquation>> kvp in m_variables)
                    {
                        UnitConverter converter = kvp.Key.ChannelInformation.GetUnitConverter();
                        DataValue d = kvp.Key.GetValue(smallestTime);

                        float value = 0;
                        if (d != null)
                        {
                            if (converter == UnitManager.GlobalUnitManager.RawConverter)
                            {
                                value = d.Value;
                            }
                            else
                            {
                                value = converter.Convert((int)d.Value);
                            }
                        }
                        foreach (MathEquation equation in kvp.Value)
                        {
                            equation.InitialValue = value;
                        }
                    }
                    
                    tempPoint = (float)m_equation.Calculate();
                    // Infinite results are stored as 0.
                    if (tempPoint == float.PositiveInfinity || tempPoint == float.NegativeInfinity) { tempPoint = 0; }
                    dspData.Add(new DataValue(tempPoint, smallestTime));

                    int i = dspData.Count - 1;

                    // With Differentiate, point i-1 is overwritten with the rate from it to the
                    // newest point: the value difference divided by the time difference over 1000.
                    // The newest point keeps its equation value for now. A change of rate is drawn
                    // as a slope centred on the older sample, from half an interval before it to
                    // half an interval after, limited by what the previous interval left.
                    if (m_mathChannelInformation.TimeOperation == TimeOperation.Differentiate)
                    {
                        // Example: samples 0 at 0, 1 at 100 and 3 at 200 give rate 10 for point 0
                        // here and lastTime 100. The next pass finds rate 20, inserts (10 at 50),
                        // moves the rate-20 point to 150 and leaves lastTime 50.
                        if (i == 1)
                        {
                            double dt = dspData[i].Time - dspData[i - 1].Time;
                            dspData[i - 1].Value = (dspData[i].Value - dspData[i - 1].Value) / (float)(dt / 1000.0);
                            lastTime = dt;
                            tempPoint = dspData[i - 1].Value;
                        }
                        else if (i >= 2)
                        {
                            double dt = dspData[i].Time - dspData[i - 1].Time;
                            float newPoint = (dspData[i].Value - dspData[i - 1].Value) / (float)(dt / 1000.0);
                            dspData[i - 1].Value = newPoint;
                            if (newPoint != tempPoint)
                            {
                                double sTime = dt / 2.0;
                                if (sTime < lastTime)
                                {
                                    // The inserted point repeats the previous rate; i is bumped
                                    // because everything after it shifted one place.
                                    dspData.Insert(i-1, new DataValue(dspData[i - 2].Value, dspData[i-1].Time - sTime));
                                    i++;
                                }
                                else
                                {
                                    // When half the interval exceeds what the previous interval
                                    // left, nothing is inserted and the shift is limited to that
                                    // remainder.
                                    sTime = lastTime;
                                }
                                dspData[i-1] = dspData[i-1].Clone(dspData[i-1].Time + sTime);
                                dt -= sTime;
                                tempPoint = newPoint;
                            }
                            // The last sample never gets a following interval, so at the end it
                            // takes the latest rate.
                            if (reachEnd)
                            {
                                dspData[i].Value = newPoint;
                            }
                            // What remains of this interval after the shift bounds the next step's
                            // half-width.
                            lastTime = dt;
                        }
                    }
                    else if (m_mathChannelInformation.TimeOperation == TimeOperation.Integrate)
                    {
                        // With Integrate, point i-1 becomes the running total up to its own time,
                        // and the trapezoid area to point i is added afterwards. Example: 2 at 0
                        // and 4 at 1000 give dt 1 and area 2*1+0.5*1*2 = 3. Point 0 becomes 0, and
                        // at the end point 1 becomes 3.
                        if (i > 0 && dspData[i].Time != dspData[i - 1].Time)
                        {
                            double dt = (dspData[i].Time - dspData[i - 1].Time) / 1000.0;
                            double result = dspData[i-1].Value * dt + 0.5*dt*(dspData[i].Value - dspData[i-1].Value);
                            dspData[i - 1].Value = (float)integrated;
                            integrated += result;
                            if (reachEnd)
                            {
                                dspData[i].Value = (float)integrated;
                            }
                        }
                        else if (i > 0)
                        {
                            // A sample at the same time as the one before replaces it, so no
                            // zero-length interval is integrated.
                            dspData.RemoveAt(i - 1);
                            i--;
                        }
                    }

                    // With a time operation, the newest point is still an unprocessed equation
                    // value. So bounds are seeded from point 0 at i == 1, then track point i-1,
                    // and take in point i only at the end. Without one, every point is final as
                    // soon as it is added.
                    if ((i == 0 && m_mathChannelInformation.TimeOperation == TimeOperation.None)
                        || (i == 1 && m_mathChannelInformation.TimeOperation != TimeOperation.None))
                    {
                        m_min = dspData[0].Clone();
                        m_max = dspData[0].Clone();
                    }
                    else if ((i > 0 && m_mathChannelInformation.TimeOperation == TimeOperation.None)
                        || (i > 1 && m_mathChannelInformation.TimeOperation != TimeOperation.None))
                    {
                        if (m_mathChannelInformation.TimeOperation == TimeOperation.None)
                        {
                            if (dspData[i].Value > m_max.Value) { m_max = dspData[i].Clone(); }
                            if (dspData[i].Value < m_min.Value) { m_min = dspData[i].Clone(); }
                        }
                        else
                        {
                            if (dspData[i-1].Value > m_max.Value) { m_max = dspData[i-1].Clone(); }
                            if (dspData[i-1].Value < m_min.Value) { m_min = dspData[i-1].Clone(); }
                            if(reachEnd)
                            {
                                if (dspData[i].Value > m_max.Value) { m_max = dspData[i].Clone(); }
                                if (dspData[i].Value < m_min.Value) { m_min = dspData[i].Clone(); }
                            }
                        }
                    }
                } while (!reachEnd);

                DataValue[] outputValue = dspData.ToArray();
                // The average is taken over the final samples, after rates or integrals and step
                // points are in place.
                foreach (DataValue value in dspData) { m_avgValue += value.Value; }
                if (dspData.Count > 0) { m_avgValue /= dspData.Count; }

                // Conversion to base units happens after min, max and average are found, so all
                // four end up in the same units; a null or raw converter leaves them as computed.
                UnitConverter converter2 = m_mathChannelInformation.GetUnitConverter();
                if (converter2 != null && converter2 != UnitManager.GlobalUnitManager.RawConverter)
                {
                    foreach (DataValue val in outputValue)
                    {
                        val.Value = converter2.ConvertToBase(val.Value);
                    }
                    m_max.Value = converter2.ConvertToBase(m_max.Value);
                    m_min.Value = converter2.ConvertToBase(m_min.Value);
                    m_avgValue = converter2.ConvertToBase(m_avgValue);
                }

                if (outputValue.Length - 1 >= 0)
                {
                    m_dataSections.Add(new DisplayDataSection(0, outputValue.Length - 1));
                }

                return outputValue;
            }
            else
            {
                return new DataValue[0];
            }
        }

        /// <summary>
        /// Any input channel's data change or a unit change recomputes the whole series.
        /// </summary>
        void dspData_DataChanged(object sender, EventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Detaches from the variable channels so their later data changes no longer call Update on
        /// this channel.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            foreach (var dd in m_dspDataList)
            {
                dd.DataChanged -= m_varDataChanged;
            }
        }

        /// <summary>
        /// Variables are looked up again in SubLog from the entries of Variables, then the equation
        /// is reparsed so new leaves are registered under the new DisplayData objects.
        /// </summary>
        protected override void OnParentChanged()
        {
            // The list starts out null, so there may be nothing to detach.
            if (m_dspDataList != null)
            {
                foreach (var dd in m_dspDataList)
                {
                    dd.DataChanged -= m_varDataChanged;
                }
            }
            m_dspDataList = new DisplayData[m_mathChannelInformation.Variables.Length];
            for (int i = 0; i < m_mathChannelInformation.Variables.Length; i++)
            {
                m_dspDataList[i] = SubLog[m_mathChannelInformation.Variables[i]];
                m_dspDataList[i].DataChanged += m_varDataChanged;
            }

            bool success = false;
            try
            {
                m_equation = FromString(m_mathChannelInformation.EquationString, out success) ?? new MathEquation();
            }
            catch
            {
                m_equation = new MathEquation();
            }
        }
    }
}
