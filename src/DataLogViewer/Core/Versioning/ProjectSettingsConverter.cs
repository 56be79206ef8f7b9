/*
 * Supplies one shared converter for project settings. Versions are registered oldest to newest, so
 * ProjectSettings_02 becomes CurrentSettings and is the last step of every conversion chain.
 */
using com.Lorvabex.DataLogViewer.Core.ProjectSettings;
using com.Lorvabex.DataLogViewer.Core.Versioning.Settings_01;

namespace com.Lorvabex.DataLogViewer.Core.Versioning
{
	internal class ProjectSettingsConverter : SettingsConverter
	{
		private static ProjectSettingsConverter m_defualtProjectSettingsConverter = null;
		public static ProjectSettingsConverter DefualtProjectSettingsConverter
		{
			get
			{
				if (m_defualtProjectSettingsConverter == null)
				{
					m_defualtProjectSettingsConverter = new ProjectSettingsConverter();
				}
				return m_defualtProjectSettingsConverter;
			}
		}

		internal ProjectSettingsConverter()
		{
			this.Add(new Settings_00.ProjectSettings_00());
			this.Add(new Settings_01.ProjectSettings_01());
			this.Add(new Settings_01.ProjectSettings_02());
			return;
		}

	}
}
