/*
 * Defines per-channel metadata for the log viewer and the event args that carry it.
 * ChannelInformation turns a raw channel key into a display name and short name using embedded
 * resource tables. When a key has no entry, it falls back to the key itself and makes the name
 * editable. It also takes a unit converter from the global UnitManager and subscribes to that
 * manager's change event, which Dispose removes again. Unit, name and scale group changes raise
 * events carrying the new and old text. The scale group defaults to the unit type's name.
 */
using System;
using System.Text;
using com.Lorvabex.ECUManager.Core.UnitConversion;
using System.Resources;
using com.Lorvabex.ECUManager.Core;
using com.Lorvabex.GenericLibrary.Events;

namespace com.Lorvabex.DataLogViewer.Core
{
	/// <summary>
	/// Carries the channel passed to DataModel's ThreadAdded and ThreadRemoved handlers.
	/// </summary>
	public class ChannelInformationEventArgs
	{
		ChannelInformation m_channelInfo;
		public ChannelInformationEventArgs(ChannelInformation channelInfo)
		{
			m_channelInfo = channelInfo;
		}

		public ChannelInformation ChannelInformation
		{
			get
			{
				return m_channelInfo;
			}
		}
	}

	public class ChannelInformation
	{
		public event EventHandler UnitsChanged;
		public event StringChangedEventHandle NameChanged;
		public event StringChangedEventHandle ScaleGroupChanged;

		/// <summary>
		/// Kept by the first constructor, and by the second one when its parsing throws.
		/// </summary>
		private ChannelIdentifier m_channelType = ChannelIdentifier.AcceleratorPedal;

		UnitType m_unitType;

		string m_name = string.Empty;
		/// <summary>
		/// Null or empty means the scale group follows the unit type's name; see ScaleGroup.
		/// </summary>
		string m_scaleGroup;

		bool m_hasDisplayBounds;
		int m_displayMax;
		int m_displayMin;
		
		string m_shortName = string.Empty;

		/// <summary>
		/// True only when the name did not come from a resource table; the Name setter ignores
		/// writes while it is false.
		/// </summary>
		bool m_isNameEditable;

		Log m_log;

		// Makes sure we use the rightconverter
		UnitConverter m_unitConverter;
		UnitManager m_unitConverters;
		/// <summary>
		/// Kept in a field so Dispose can unsubscribe the handler that the constructors add.
		/// </summary>
		UnitTypeEventHandler unitChanged;

		// Channel needs to know its unit type and which converter to use
		public ChannelInformation(string name, string unitType, Log log, bool FullNames)
		{
			unitChanged = new UnitTypeEventHandler(m_unitConverters_UnitConverterChanged);

			m_unitConverters = UnitManager.GlobalUnitManager;
			m_log = log;
			// With FullNames false, name is a resource key; GetString returns null for a missing
			// entry, so the key becomes the name and the name becomes editable.
			if (!FullNames)
			{
				try
				{
					m_name = ChannelNamesResourceManager.GetString(name);
					if (m_name == null)
					{
						m_name = name;
						m_isNameEditable = true;
					}

					// A missing short name falls back to the key but does not change editability.
					m_shortName = ChannelShortNamesResourceManager.GetString(name);
					if (m_shortName == null) m_shortName = name;
				}
				catch
				{
					// Reached when a lookup throws, e.g. the resource set itself cannot be found;
					// both names fall back to the key.
					m_name = name;
					m_shortName = name;
					m_isNameEditable = true;
				}
			}
			else
			{
				m_name = name;
				m_shortName = name;
				m_isNameEditable = true;
			}

			try
			{
				// Enum.Parse throws on an unknown name, so the raw converter is used and
				// m_unitType keeps its default value.
				m_unitType = (UnitType)Enum.Parse(typeof(UnitType), unitType);
				m_unitConverter = m_unitConverters.GetSelectedConverter(m_unitType);
			}
			catch
			{
				m_unitConverter = m_unitConverters.RawConverter;
			}
			m_unitConverters.UnitConverterChanged += this.unitChanged;
		}

		public ChannelInformation(string name, UnitType unitType)
		{
			unitChanged = new UnitTypeEventHandler(m_unitConverters_UnitConverterChanged);
			m_unitConverters = UnitManager.GlobalUnitManager;
			do
			{
				try
				{
					int intValue = 0;
					// A numeric name such as "12" is cast straight to ChannelIdentifier, while a
					// non-numeric one must match a member. The original string is still used as
					// the resource key.
					if (int.TryParse(name, out intValue))
					{
						m_channelType = (ChannelIdentifier)intValue;
					}
					else
					{
						m_channelType = (ChannelIdentifier)Enum.Parse(typeof(ChannelIdentifier), name);
					}

					m_name = ChannelNamesResourceManager.GetString(name);
					if (m_name == null)
					{
						m_name = name;
						m_isNameEditable = true;
					}

					m_shortName = ChannelShortNamesResourceManager.GetString(name);
					if (m_shortName == null) m_shortName = name;
				}
				catch
				{
					m_name = name;
					m_shortName = name;
					m_isNameEditable = true;
				}

				// Runs after the try/catch, so unit setup happens even when name lookup failed.
				m_unitType = unitType;
				m_unitConverter = m_unitConverters.GetSelectedConverter(m_unitType);
				m_unitConverters.UnitConverterChanged += unitChanged;
			} while (false);
		}

		public virtual void Dispose()
		{
			m_unitConverters.UnitConverterChanged -= unitChanged;
		}

		private void m_unitConverters_UnitConverterChanged(object source, UnitTypeEventArgs e)
		{
			// Only reacts to changes for this channel's own unit type.
			if (e.UnitType == m_unitType)
			{
				m_unitConverter = m_unitConverters.GetSelectedConverter(m_unitType);
				OnUnitsChanged();
			}
		}

		public UnitType UnitType
		{
			get
			{
				return m_unitType;
			}
			set
			{
				if (m_unitType != value)
				{
					// A scale group that follows the unit type changes with it, so ScaleGroupChanged is
					// raised as well.
					string old = ScaleGroup;
					m_unitType = value;
					m_unitConverter = m_unitConverters.GetSelectedConverter(m_unitType);
					// ScaleGroup is read again after the change. With no explicit group, it
					// reports the new and old unit type names.
					if (ScaleGroup != old && ScaleGroupChanged != null)
					{
						ScaleGroupChanged(this, new StringChangedEventArgs(ScaleGroup, old));
					}
					OnUnitsChanged();
				}
			}
		}

		/// <summary>
		/// Gets or Sets the name
		/// </summary>
		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				// Equal values and resource-derived names leave the state unchanged and raise no
				// events.
				if (m_isNameEditable && m_name != value)
				{
					string old = m_name;
					// Checked before assignment; when the scale group equalled the old name,
					// ScaleGroupChanged is raised with the new and old name as well.
					bool wasScaleGroup = (ScaleGroup == m_name);
					m_name = value;
					if (NameChanged != null)
					{
						NameChanged(this, new StringChangedEventArgs(m_name, old));
					}

					if (wasScaleGroup && ScaleGroupChanged != null)
					{
						ScaleGroupChanged(this, new StringChangedEventArgs(m_name, old));
					}
				}
			}
		}

		/// <summary>
		/// Gives the name alone without a sublog. If the log holds one sublog, it gives "name:
		/// log"; otherwise it gives "name: sublog - log".
		/// </summary>
		public static string DisplayName(ChannelInformation info, SubLog sublog)
		{
			string log = string.Empty;
			string subLog = string.Empty;
			if (sublog != null)
			{
				log = sublog.Log.Name;
				if (sublog.Log.Count == 1)
				{
					return string.Format("{0}: {1}", info.Name, log);
				}
				else
				{
					subLog = sublog.Name;
					return string.Format("{0}: {1} - {2}", info.Name, subLog, log);
				}
			}
			else
			{
				return string.Format("{0}", info.Name);
			}
		}

		/// <summary>
		/// Log names longer than five characters are cut, e.g. "Session1" becomes "Sessi...". With
		/// several sublogs, the 1-based position is appended, so the third sublog gives "RPM :
		/// Sessi... - 3".
		/// </summary>
		public static string DisplayShortName(ChannelInformation info, SubLog sublog)
		{
			if (sublog != null)
			{
				string log = sublog.Log.Name;
				if (log.Length > 5) log = log.Substring(0, 5) + "...";

				int index = sublog.Log.IndexOf(sublog) + 1;
				if (sublog.Log.Count == 1)
				{
					return string.Format("{0} : {1}", info.ShortName, log);
				}
				else
				{
					return string.Format("{0} : {2} - {1}", info.ShortName, index.ToString(), log);
				}
			}
			else
			{
				return string.Format("{0}", info.ShortName);
			}
		}

		/// <summary>
		/// Determines if this name can be changed
		/// </summary>
		public bool IsNameEditable
		{
			get
			{
				return m_isNameEditable;
			}
		}

		/// <summary>
		/// Gets the ShortName
		/// </summary>
		public string ShortName
		{
			get
			{
				return m_shortName;
			}
		}

		public string ScaleGroup
		{
			get
			{
				// Null or empty falls back to the unit type's name.
				if (m_scaleGroup == null || m_scaleGroup == string.Empty)
				{
					return m_unitType.ToString();
				}
				else return m_scaleGroup;
			}
			set
			{
				// The event reports effective values: setting "Speed" while unset reports new
				// "Speed" and old as the unit type's name.
				if (m_scaleGroup != value)
				{
					string old = m_scaleGroup;
					if (old == null || old == string.Empty)
					{
						old = m_unitType.ToString();
					}
					m_scaleGroup = value;
					string newValue = m_unitType.ToString();
					if (m_scaleGroup != null && m_scaleGroup != string.Empty)
					{
						newValue = m_scaleGroup;
					}

					if (ScaleGroupChanged != null)
					{
						ScaleGroupChanged(this, new StringChangedEventArgs(newValue, old));
					}

				}
			}
		}


		/// <summary>
		/// Gets the ChannelIdentifer
		/// </summary>
		public ChannelIdentifier ChannelType
		{
			get
			{
				return m_channelType;
			}
		}

		/// <summary>
		/// Gets the Log
		/// </summary>
		public Log Log
		{
			get
			{
				return m_log;
			}
		}

		/// <summary>
		/// Gets the UnitConverter
		/// </summary>
		public UnitConverter GetUnitConverter()
		{
			return m_unitConverter;
		}

		private void OnUnitsChanged()
		{
			if (UnitsChanged != null)
			{
				UnitsChanged(this, EventArgs.Empty);
			}
		}

		public bool HasDisplayBounds
		{
			get
			{
				return m_hasDisplayBounds;
			}
			set
			{
				m_hasDisplayBounds = value;
			}
		}
			
		public int DisplayMaximum
		{
			get
			{
				return m_displayMax;
			}
			set
			{
				m_displayMax = value;
			}
		}

		public int DisplayMinimum
		{
			get
			{
				return m_displayMin;
			}
			set
			{
				m_displayMin = value;
			}
		}

		public string GetConvertedValue(int rawValue)
		{
			string strValue = string.Empty;
			string strUnit = string.Empty;
			// Falls back to the raw converter when none was selected; value and unit are joined by
			// one space.
			if (m_unitConverter == null)
			{
				m_unitConverters.RawConverter.Convert(rawValue, 0, out strValue, out strUnit);
			}
			else
			{
				m_unitConverter.Convert(rawValue, 0, out strValue, out strUnit);
			}

			return String.Format( "{0} {1}", strValue, strUnit);
		}

		ResourceManager ChannelShortNamesResourceManager
		{
			get
			{
				// Created on first use and stored in a static field, so all instances share one
				// manager per table.
				if (object.ReferenceEquals(channelShortNamesResourceMan, null))
				{
					System.Resources.ResourceManager temp = new System.Resources.ResourceManager("com.Lorvabex.ECUManager.Resources.ChannelShortNames", System.Reflection.Assembly.GetExecutingAssembly());
					channelShortNamesResourceMan = temp;
				}
				return channelShortNamesResourceMan;
			}
		}
		ResourceManager ChannelNamesResourceManager
		{
			get
			{
				if (object.ReferenceEquals(channelNamesResourceMan, null))
				{
					System.Resources.ResourceManager temp = new System.Resources.ResourceManager("com.Lorvabex.ECUManager.Resources.ChannelNames", System.Reflection.Assembly.GetExecutingAssembly());
					channelNamesResourceMan = temp;
				}
				return channelNamesResourceMan;
			}
		}

		static System.Resources.ResourceManager channelShortNamesResourceMan;
		static System.Resources.ResourceManager channelNamesResourceMan;
	} // End of the class
} // End of the namespace
