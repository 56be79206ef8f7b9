/*
 * Defines the first log settings format as a fixed, ordered list of setting paths registered
 * through the base Add in the constructor. Lowercase letter indexers mark repeated objects. The
 * Settings_01 formats inherit this list and edit it.
 */
using System;

namespace com.Lorvabex.DataLogViewer.Core.Versioning.Settings_00 {
    internal class LogSettings_00 : Settings{

        public LogSettings_00() {
            Add("Name");
            Add("ChannelInfo[a] : Name");
            Add("ChannelInfo[a] : Group");

            Add("MathChannelInfo[a] : Name");
            Add("MathChannelInfo[a] : Group");
            Add("MathChannelInfo[a] : Description");
            Add("MathChannelInfo[a] : Equation");
            Add("MathChannelInfo[a] : EquationData");
            Add("MathChannelInfo[a] : UnitType");
            Add("MathChannelInfo[a] : TimeOperation");

            Add("DefinedMathChannelInfo[a] : Name");
            Add("DefinedMathChannelInfo[a] : Group");

            Add("DefinedMathChannelInfo[a] : EquationType");

            Add("Sublog[a] : Name");
            Add("Sublog[a] : Visible");
            Add("Sublog[a] : Offset");

            // The ">" nesting places sections under a sublog and spans under a section.
            // LogSettings_01 moves Start and End from spans up to sections.
            Add("Sublog[a] > Section[b] : Colapsed");
            Add("Sublog[a] > Section[b] > Span[c] : Start");
            Add("Sublog[a] > Section[b] > Span[c] : End");

            Add("Sublog[a] > Channel[b] : Color");
            Add("Sublog[a] > Channel[b] : Filter"); 
        }

        public override string Name {
            get { return "LogSettings";}
        }
    }
}
