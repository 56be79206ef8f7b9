/*
 * Extends the first project settings format with one more top-level setting, TreeOrder, appended
 * after all inherited paths.
 */
using com.Lorvabex.DataLogViewer.Core.Versioning.Settings_00;

namespace com.Lorvabex.DataLogViewer.Core.Versioning.Settings_01 {
    class ProjectSettings_01 : Settings_00.ProjectSettings_00 {
        public ProjectSettings_01() {
            Add("TreeOrder");
        }

        public override string Name {
            get {
                return "Project";
            }
        }
    }
}
