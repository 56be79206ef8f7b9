/*
 * Converts a saved project settings tree from the known version it best matches up to the newest
 * registered version. Convert flattens the tree into path/value pairs and counts, for each
 * registered version, how many of those paths it lacks. It then picks the version with the fewest
 * misses and runs one remapping pass per later version, rebuilding a ProjectSettingsObject after
 * each pass. Subclasses define the chain by calling Add oldest to newest; the last call sets
 * CurrentSettings. The return value tells whether some version knew every path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using com.Lorvabex.DataLogViewer.Core.ProjectSettings;

namespace com.Lorvabex.DataLogViewer.Core.Versioning
{
	internal class SettingsConverter
	{
		/// <summary>
		/// One flattened setting: its object path plus name, and its string value.
		/// </summary>
		[DebuggerDisplay("Path = {SettingPath.Path} Value = {Value}")]
		private class SettingConverterObject
		{
			public SettingPath SettingPath = null;
			public string Value = string.Empty;
		}

		private List<Settings> m_versionSettings = new List<Settings>();
		private Settings m_currentVersionList = null;
		/// <summary>
		/// Call order is the conversion order; each call makes the added version the current one.
		/// </summary>
		protected void Add(Settings settings)
		{
			m_versionSettings.Add(settings);
			m_currentVersionList = settings;
			return;
		}

		/// <summary>
		/// Gets the current version List
		/// </summary>
		/// <value>The current settings.</value>
		public Settings CurrentSettings
		{
			get
			{
				return m_currentVersionList;
			}
		}

		/// <summary>
		/// Converts from the old to the new version
		/// </summary>
		/// <param name="oldSettings"></param>
		/// <param name="newSettings"></param>
		/// <returns></returns>
		public bool Convert(ProjectSettingsObject oldSettings, out ProjectSettingsObject newSettings)
		{
			//for new versions need to convert now
			List<SettingConverterObject> settingList = new List<SettingConverterObject>();
			// Child objects are flattened recursively into paths such as "TracePage[0] >
			// Trace[1]".
			foreach (ProjectSettingsObject settingObject in oldSettings)
			{
				settingList.AddRange(GetSettingObjectList(settingObject, oldSettings, string.Empty, string.Empty));
			}

			// Top-level settings get an empty object path.
			foreach (ProjectSetting setting in oldSettings.Settings)
			{
				SettingConverterObject converter = new SettingConverterObject();
				converter.SettingPath = new SettingPath(string.Empty, setting.Name);
				converter.Value = setting.Value;
				settingList.Add(converter);
			}

			//find version to convert
			Dictionary<Settings, int> versionMap = new Dictionary<Settings, int>();
			// A version's score is the number of flattened paths it does not contain; zero means a
			// full match.
			foreach (Settings version in m_versionSettings)
			{
				versionMap.Add(version, 0);
				foreach (SettingConverterObject setting in settingList)
				{
					if (version.IndexOf(setting.SettingPath) == -1)
					{
						versionMap[version]++;
					}
				}
			}
			Settings versionToUse = m_currentVersionList;

			int minErrors = -1;
			foreach (KeyValuePair<Settings, int> kvp in versionMap)
			{
				// A zero score stops the search at once; otherwise a strictly lower score wins, so
				// ties keep the version met first.
				if (kvp.Value == 0)
				{
					versionToUse = kvp.Key;
					minErrors = 0;
					break;
				}
				else if (minErrors == -1 || kvp.Value < minErrors)
				{
					versionToUse = kvp.Key;
					minErrors = kvp.Value;
				}
			}

			// Already fully in the newest format, so the input is returned unchanged.
			if (minErrors == 0 && versionToUse == m_currentVersionList)
			{
				newSettings = oldSettings;
				return true;
			}

			bool completeConvert = true;
			// A partial match still converts from the closest version but reports false.
			if (minErrors != 0)
			{
				completeConvert = false;
			}

			newSettings = oldSettings;

			// Starting at the last version runs no passes, so the input comes back as is.
			int startIndex = m_versionSettings.IndexOf(versionToUse);
			// Each pass maps one version to the next, e.g. 00 to 01 then 01 to 02. Every pass
			// reads the previous pass output, and only the result of the last pass is returned.
			IList<SettingConverterObject> passList = settingList;
			for (int i = startIndex; i < m_versionSettings.Count - 1; i++)
			{
				Settings oldVersionList = m_versionSettings[i];
				Settings newVersionList = m_versionSettings[i + 1];
				IList<SettingConverterObject> list = CreateSettingList(passList, oldVersionList, newVersionList);
				passList = list;
				newSettings = CreateSettingObject(list, newVersionList.Name);
			}

			return completeConvert;
		}

		IList<SettingConverterObject> CreateSettingList(IList<SettingConverterObject> settingList, Settings oldVersionList, Settings newVersionList)
		{
			List<SettingConverterObject> newSettingList = new List<SettingConverterObject>();
			List<SettingConverterObject> objectSettingList = new List<SettingConverterObject>();
			//create a setting list that applys old settings to new settings
			//first just do exact match
			foreach (SettingConverterObject setting in settingList)
			{
				// Settings unknown to the old version, or at an index past the current version's
				// size, are dropped. So are those whose new slot is null.
				int index = oldVersionList.IndexOf(setting.SettingPath);
				if (index != -1 && index <= m_currentVersionList.Count - 1)
				{
					SettingPath path = newVersionList[index];
					SettingPath oldPath = oldVersionList[index];
					if (path != null)
					{
						if (path.Path == oldPath.Path)
						{
							newSettingList.Add(setting);
						}
						else
						{
							objectSettingList.Add(setting);
						}
					}
				}
			}

			//lets do the nested objects
			foreach (SettingConverterObject setting in objectSettingList)
			{
				// A paired template and setting with differing paths is remapped. E.g. old
				// template "TracePage[a] > Trace[b]" with setting "TracePage[0] > Trace[2]" maps a
				// to 0 and b to 2. Those indices are then written into the new template's object
				// path.
				int index = oldVersionList.IndexOf(setting.SettingPath);
				SettingPath oldPath = oldVersionList[index];
				SettingPath path = newVersionList[index];

				//get indices
				Dictionary<string, int> indexTable = new Dictionary<string, int>();
				if (path.ObjectPath != null)
				{
					for (int i = 0; i < oldPath.ObjectPath.Count; i++)
					{
						string old = oldPath.ObjectPath.GetTagIndexer(i);
						string n = setting.SettingPath.ObjectPath.GetTagIndexer(i);
						int newIndex = 0;
						if (old != null && n != null && int.TryParse(n, out newIndex))
						{
							// A repeated template indexer would make Dictionary.Add throw.
							indexTable.Add(old, newIndex);
						}
					}

					//create path
					string key = path.ObjectPath.Path;
					foreach (KeyValuePair<string, int> kvp in indexTable)
					{
						key = key.Replace("[" + kvp.Key + "]", "[" + kvp.Value + "]");
					}

					SettingConverterObject converterObject = new SettingConverterObject();
					converterObject.SettingPath = new SettingPath(key, path.Name);
					converterObject.Value = setting.Value;
					newSettingList.Add(converterObject);
				}
			}
			
			return newSettingList;
		}

		/// <summary>
		/// Builds a fresh object with the version's name from the flat list.
		/// </summary>
		ProjectSettingsObject CreateSettingObject(IList<SettingConverterObject> settingList, string name)
		{
			ProjectSettingsObject settingObject = new ProjectSettingsObject(name);
			foreach (SettingConverterObject setting in settingList)
			{
				settingObject.AddSetting(setting.SettingPath, setting.Value);
			}

			return settingObject;
		}

		IList<SettingConverterObject> GetSettingObjectList(ProjectSettingsObject settingObject, ProjectSettingsObject parent, string path, string indices)
		{
			// Stays -1 without a parent; otherwise it is the position among same-named siblings,
			// giving keys like "Trace[2]".
			int index = -1;
			if (parent != null)
			{
				IList<ProjectSettingsObject> listObjects = parent[settingObject.Name];
				index = listObjects.IndexOf(settingObject);
			}
			string key = path;
			if (key == string.Empty)
			{
				if (index == -1)
				{
					key = settingObject.Name;
				}
				else
				{
					key = string.Format("{0}[{1}]", settingObject.Name, index.ToString());
				}
			}
			else
			{
				if (index == -1)
				{
					key = string.Format("{0} > {1}", key, settingObject.Name);
				}
				else
				{
					key = string.Format("{0} > {1}[{2}]", key, settingObject.Name, index.ToString());
				}
			}

			List<SettingConverterObject> settingList = new List<SettingConverterObject>();
			foreach (ProjectSettingsObject obj in settingObject)
			{
				settingList.AddRange(GetSettingObjectList(obj, settingObject, key, indices));
			}

			foreach (ProjectSetting setting in settingObject.Settings)
			{
				SettingConverterObject converter = new SettingConverterObject();
				converter.SettingPath = new SettingPath(key, setting.Name);
				converter.Value = setting.Value;
				settingList.Add(converter);
			}
			return settingList;
		}
	}
}
