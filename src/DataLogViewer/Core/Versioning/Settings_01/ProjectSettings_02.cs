/*
 * Defines the newest project settings version: all of ProjectSettings_01 plus a per-channel
 * Visible setting nested inside trace models.
 */
using com.Lorvabex.DataLogViewer.Core.ProjectSettings;
using com.Lorvabex.DataLogViewer.Core.Versioning.Settings_00;

namespace com.Lorvabex.DataLogViewer.Core.Versioning.Settings_01
{
	class ProjectSettings_02 : ProjectSettings_01
	{
		public override string Name
		{
			get
			{
				return "Project";
			}
		}

		public ProjectSettings_02()
		{
			this.Add(@"TracePage[a] > Trace[b] > TraceModel[c] > Channel[d] : Visible");
			return;
		}
	}
}
