/*
 * Builds on LogSettings_01 by adding split start and end times per sublog and changing the sublog
 * indexer from "a" to "0" on every inherited sublog path. Each Change must name the path exactly
 * as the earlier version left it.
 */
namespace com.Lorvabex.DataLogViewer.Core.Versioning.Settings_01 {
    class LogSettings_02 : Settings_01.LogSettings_01 {
        public LogSettings_02() {
            Add("Sublog[a] : SplitStartTime");
            Add("Sublog[a] : SplitEndTime");

            // All this stuff we keep but just add a generic [0] at the first of each of the tags
            Change("Sublog[a] : Name", "Sublog[0] : Name");
            Change("Sublog[a] : Visible", "Sublog[0] : Visible");
            Change("Sublog[a] : Offset", "Sublog[0] : Offset");

            Change("Sublog[a] > Section[b] : Colapsed", "Sublog[0] > Section[b] : Colapsed");
            // These two paths are the forms LogSettings_01 produced from the span paths, so Change
            // finds them; the older span form would throw.
            Change("Sublog[a] > Section[b] : Start", "Sublog[0] > Section[b] : Start");
            Change("Sublog[a] > Section[b] : End", "Sublog[0] > Section[b] : End");

            Change("Sublog[a] > Channel[b] : Color", "Sublog[0] > Channel[b] : Color");
            Change("Sublog[a] > Channel[b] : Filter", "Sublog[0] > Channel[b] : Filter");
        }

        public override string Name {
            get { return "LogSettings"; }
        }
    }
}
