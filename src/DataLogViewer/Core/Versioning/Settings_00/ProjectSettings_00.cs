/*
 * Defines the first project settings format, named "Project", as an ordered list of setting paths
 * for the selected page, logs, trace pages and scatter pages. The base Add splits each string at
 * its first colon into an object path and a setting name. ProjectSettings_01 adds to this list.
 */
namespace com.Lorvabex.DataLogViewer.Core.Versioning.Settings_00 {
    internal class ProjectSettings_00 : Settings {
        public ProjectSettings_00() {
            // Project Settings
            Add("SelectedPage");
            Add("Log[a] : Name");
            Add("Log[a] : ShowAll");

            // TracePage settings
            Add("TracePage[a] : Text");
            Add("TracePage[a] > Zoom[b] : Start");
            Add("TracePage[a] > Zoom[b] : End");
            Add("TracePage[a] > Selection[b] : Start");
            Add("TracePage[a] > Selection[b] : End");
            // Paths nest up to four objects deep: each channel and axis zoom belongs to a trace
            // model, within a trace, within a trace page.
            Add("TracePage[a] > Trace[b] > TraceModel[c] > Channel[d] : Log");
            Add("TracePage[a] > Trace[b] > TraceModel[c] > Channel[d] : SubLog");
            Add("TracePage[a] > Trace[b] > TraceModel[c] > Channel[d] : Data");
            Add("TracePage[a] > Trace[b] > TraceModel[c] > AxisZoom[d] : GroupName");
            Add("TracePage[a] > Trace[b] > TraceModel[c] > AxisZoom[d] : Minimum");
            Add("TracePage[a] > Trace[b] > TraceModel[c] > AxisZoom[d] : Maximum");
            // SelectedIndex sits on the trace model itself, not on one of its children.
            Add("TracePage[a] > Trace[b] > TraceModel[c] : SelectedIndex");
            Add("TracePage[a] > Trace[b] > Note[c] : Text");
            Add("TracePage[a] > Trace[b] > Note[c] : NotePos");

            // ScatterPage Settings
            Add("ScatterPage[a] : Log");
            Add("ScatterPage[a] : SubLog");
            Add("ScatterPage[a] : Text");
            Add("ScatterPage[a] : XAxisInfo");
            Add("ScatterPage[a] : YAxisInfo");
            Add("ScatterPage[a] : ZAxisInfo");
        }


        public override string Name {
            get { return "Project"; }
        }
    }
}
