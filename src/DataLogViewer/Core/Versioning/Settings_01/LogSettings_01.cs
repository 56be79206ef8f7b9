/*
 * Extends the first log settings format with a ShowAll setting, and moves the span Start and End
 * settings onto their section while keeping their list positions.
 */
using System;
using com.Lorvabex.DataLogViewer.Core.Versioning.Settings_00;

namespace com.Lorvabex.DataLogViewer.Core.Versioning.Settings_01 {
    class LogSettings_01 : Settings_00.LogSettings_00 {
        public LogSettings_01() {
            Add("ShowAll");
            Change("Sublog[a] > Section[b] > Span[c] : Start", "Sublog[a] > Section[b] : Start");
            Change("Sublog[a] > Section[b] > Span[c] : End", "Sublog[a] > Section[b] : End");
        }

        public override string Name {
            get {return "LogSettings"; }
        }
    }
}
