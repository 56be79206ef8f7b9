/*
 * Supplies one shared converter for log settings. It registers the log settings versions oldest to
 * newest, so LogSettings_02 becomes the version that conversions end at.
 */
using com.Lorvabex.DataLogViewer.Core.Versioning.Settings_01;

namespace com.Lorvabex.DataLogViewer.Core.Versioning
{
	internal class LogSettingsConverter : SettingsConverter
	{
		private static LogSettingsConverter m_defualtLogSettingsConverter = null;
		public static LogSettingsConverter DefualtLogSettingsConverter
		{
			get
			{
				// Created lazily on first access.
				if (m_defualtLogSettingsConverter == null)
				{
					m_defualtLogSettingsConverter = new LogSettingsConverter();
				}
				return m_defualtLogSettingsConverter;
			}
		}

		internal LogSettingsConverter()
		{
			this.Add(new Settings_00.LogSettings_00());
			this.Add(new Settings_01.LogSettings_01());
			this.Add(new Settings_01.LogSettings_02());
			return;
		}
	}
}
