/*
 * Keeps the ordered list of DisplayData items shown together in a trace, along with per-item
 * visibility, the current selection and the distinct sub logs and channels those items reference.
 * For each scale group it keeps two ranges: the absolute range spanned by the items' data, and a
 * displayed range that can be zoomed within it. Adding or removing an item attaches or detaches
 * event handlers, updates both ranges and the largest time span, then raises events for listeners.
 * Data, offset and scale group changes coming from the items trigger a full range recomputation.
 * Settings saves the list, visibility, zooms and selection, and SetSettings rebuilds them against
 * a loaded log collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.SwfUI.Interfaces;
using com.Lorvabex.GenericLibrary.Events;


namespace com.Lorvabex.DataLogViewer.SwfUI.Models
{
	/// <summary>
	/// Add and Insert ignore items already in the list; each listed item gets a visibility entry,
	/// and its scale group gets an entry in both range dictionaries.
	/// </summary>
	public class TraceDataModel : IList<DisplayData>
	{
		#region Properties

		public com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSettingsObject Settings
		{
			// Builds a new settings object on each read: one Channel child per item in list order,
			// holding the log name, sub log position, the channel's position in its sub log and
			// the visibility flag; then one AxisZoom child per displayed scale group; then the
			// selected index, which is -1 when nothing is selected.
			get
			{
				com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSettingsObject psoModel = new com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSettingsObject("TraceModel");
				foreach (DisplayData dd in m_traceDataList)
				{
					com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSettingsObject psoSetting = new com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSettingsObject("Channel");
					SubLog subLog = dd.SubLog;
					Log log = subLog.Log;
					int chnlPos = subLog.IndexOf(dd.ChannelInformation);
					// The sub log's index within its log is written under the "SubLog" key that
					// SetSettings reads back.
					int subLogPos = log.IndexOf(subLog);
					com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting psLog = new com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting("Log", new string[] { log.Name });
					psoSetting.Settings.Add(psLog);
					com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting psSubLog = new com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting("SubLog", new string[] { subLogPos.ToString() });
					psoSetting.Settings.Add(psSubLog);
					com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting psData = new com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting("Data", new string[] { chnlPos.ToString() });
					psoSetting.Settings.Add(psData);
					com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting psVisible = new com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting("Visible", new string[] { m_visible[dd].ToString() });
					psoSetting.Settings.Add(psVisible);
					psoModel.Add(psoSetting);
				}
				foreach (KeyValuePair<string, ValueMaxMin> kvp in m_dspMinMax)
				{
					com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSettingsObject psoZoom = new com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSettingsObject("AxisZoom");
					com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting psGroupName = new com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting("GroupName", new string[] { kvp.Key });
					psoZoom.Settings.Add(psGroupName);
					// Invariant culture keeps the decimal separator independent of the machine's
					// locale.
					com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting psMin = new com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting("Minimum", new string[] { kvp.Value.min.ToString(CultureInfo.InvariantCulture) });
					psoZoom.Settings.Add(psMin);
					com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting psMax = new com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting("Maximum", new string[] { kvp.Value.max.ToString(CultureInfo.InvariantCulture) });
					psoZoom.Settings.Add(psMax);
					psoModel.Add(psoZoom);
				}
				com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting psSelectedIndex = new com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting("SelectedIndex", new string[] { m_traceDataList.IndexOf(m_selectedData).ToString() });
				psoModel.Settings.Add(psSelectedIndex);

				return psoModel;
			}
		}

		/// <summary>
		/// Channels must be restored before zooms, because SetMaxMins ignores a group that no item
		/// has created yet. Each restored channel goes through Add, so it becomes selected and
		/// DataAdded is raised. Entries that fail to parse, whose log is missing or whose positions
		/// exceed the log's counts are skipped.
		/// </summary>
		public void SetSettings(com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSettingsObject settings, LogCollection logs)
		{
			IList<com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSettingsObject> psoChannels = settings["Channel"];

			foreach (com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSettingsObject psoChannel in psoChannels)
			{
				int subLogPos = -1, datPos = -1;
				if (int.TryParse(psoChannel.Settings.GetValue("SubLog"), out subLogPos) && int.TryParse(psoChannel.Settings.GetValue("Data"), out datPos))
				{
					string logName = psoChannel.Settings.GetValue("Log");
					Log log = logs[logName];
					if ((log != null) && (subLogPos < log.Count) && (datPos < log[subLogPos].Count))
					{
						DisplayData dd = log[subLogPos][datPos];
						Add(dd);

						// Add has already set visibility to true; it is overwritten only when the
						// saved value parses, for example "False" as written by Settings.
						bool isVis = true;
						if (bool.TryParse(psoChannel.Settings.GetValue("Visible"), out isVis))
						{
							m_visible[dd] = isVis;
						}
					}
				}
			}

			IList<com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSettingsObject> psoZooms = settings["AxisZoom"];

			foreach (com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSettingsObject psoZoom in psoZooms)
			{
				string groupName = psoZoom.Settings.GetValue("GroupName");
				
				if (groupName != null)
				{
					// The zoom is applied only when both bounds parse; SetMaxMins then orders them
					// and clamps them.
					float max = 1, min = 0;
					if (com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting.TryParseFloat(psoZoom.Settings.GetValue("Maximum"), out max) && com.Lorvabex.DataLogViewer.Core.ProjectSettings.ProjectSetting.TryParseFloat(psoZoom.Settings.GetValue("Minimum"), out min))
					{
						SetMaxMins(groupName, min, max);
					}
				}
			}

			// The selection is written straight to the field, so no selection events fire for it;
			// otherwise the selection left by the last Add remains.
			int selectedInd = -1;
			if ((settings.Settings["SelectedIndex"] != null) && (int.TryParse(settings.Settings["SelectedIndex"].Value, out selectedInd)) && (selectedInd < m_traceDataList.Count) && (selectedInd >= 0))
			{
				m_selectedData = m_traceDataList[selectedInd];
			}
		}

		/// <summary>
		/// Distinct sub logs referenced by the items, maintained by RegisterData and
		/// UnregisterData.
		/// </summary>
		List<SubLog> m_subLogList = new List<SubLog>();
		List<DisplayData> m_traceDataList = new List<DisplayData>();
		/// <summary>
		/// Distinct channels referenced by the items, maintained the same way as m_subLogList.
		/// </summary>
		List<ChannelInformation> m_traceChannelInfo = new List<ChannelInformation>();
		Dictionary<DisplayData, bool> m_visible = new Dictionary<DisplayData, bool>();
		/// <summary>
		/// Absolute range per scale group: the span of MinRange..MaxRange over every item in the
		/// group.
		/// </summary>
		Dictionary<string, ValueMaxMin> m_minMax = new Dictionary<string, ValueMaxMin>();
		//dsp stands for displayed. This should be the maximum values that are required to be seen by the data selected.
		Dictionary<string, ValueMaxMin> m_dspMinMax = new Dictionary<string, ValueMaxMin>();

		/// <summary>
		/// Starts at 10000 and is replaced by the computed value once the first item is added or
		/// removed.
		/// </summary>
		double m_maxTime = 10000;

		public TraceDataModel()
		{
			// The handler delegates are created once and kept, so that RegisterData and
			// UnregisterData attach and detach the same instances.
			m_channelGroupChanged = new com.Lorvabex.GenericLibrary.Events.StringChangedEventHandle(ChannelInformation_GroupChanged);
			m_dataChangedHandler = new EventHandler(item_DataChanged);
		}

		public int ChannelInfomationCount
		{
			get { return m_traceChannelInfo.Count; }
		}

		public ChannelInformation GetChannelInfomation(int index)
		{
			return m_traceChannelInfo[index];
		}

		public DisplayData SelectedData
		{
			get { return m_selectedData; }
			set 
			{
				// Both events fire on every assignment, even when the value does not change.
				OnBeforeSelectedDataChanged();
				m_selectedData = value;
				OnSelectedDataChanged();
			}
		}

		public double MaximumTimeSpan
		{
			get { return m_maxTime; }
		}

		public IDisplayControl Parent
		{
			get { return m_parent; }
		}

		public IList GetSubLogs()
		{
			// Returns the model's own list rather than a copy, so it reflects later additions and
			// removals.
			return m_subLogList;
		}

		public ValueMaxMin GetAbsoluteMaxMins(string name)
		{
			// Throws KeyNotFoundException for a group no item belongs to. The returned object is
			// the stored instance, so changing it alters the model.
			return m_minMax[name];
		}

		public ValueMaxMin GetMaxMins(string name)
		{
			// Same lookup rules as GetAbsoluteMaxMins, but for the zoomed range.
			return m_dspMinMax[name];
		}

		/// <summary>
		/// Reversed bounds are swapped, then clamped into the absolute range. For example, with
		/// absolute 0..100, SetMaxMins(g, 120, -10) swaps to -10..120 and stores 0..100. Groups
		/// without items are ignored.
		/// </summary>
		public void SetMaxMins(string name, float min, float max)
		{
			if (m_dspMinMax.ContainsKey(name))
			{
				if (max < min)
				{
					float swap = max;
					max = min;
					min = swap;
				}

				m_dspMinMax[name].max = Math.Min(max, m_minMax[name].max);
				m_dspMinMax[name].min = Math.Max(min, m_minMax[name].min);
			}
		}

		#endregion

		#region internal methods

		/// <summary>
		/// UpdateMaximumTimeSpan reads EnableOffset from this parent, so the parent has to be set
		/// before items are added or removed.
		/// </summary>
		internal void SetParent(IDataDisplayControl parent)
		{
			m_parent = parent;
		}

		/// <summary>
		/// Throws KeyNotFoundException for an item not in the model; the event fires only when the
		/// flag actually changes.
		/// </summary>
		public void SetVisibility(DisplayData data, bool value)
		{
			if (m_visible[data] != value)
			{
                m_visible[data] = value;
                OnDataVisiblitiyChanged(data);
			}
		}

		public bool GetVisibility(DisplayData data)
		{
			return m_visible[data];
		}

		#endregion

		#region private methods
		/// <summary>
		/// Recomputes the longest sub log time span across the items, adding each sub log's offset
		/// when the parent enables offsets, and raises MaxTimeSpanChanged only if the result
		/// differs. For example, spans 50 and 80 with offsets 40 and 0 give 90 with offsets enabled
		/// and 80 without. An empty list gives 0.
		/// </summary>
		private void UpdateMaximumTimeSpan()
		{
			double max = m_maxTime;
			m_maxTime = 0;
			foreach (DisplayData data in m_traceDataList)
			{
				double time = data.SubLog.TimeSpan;
				if (m_parent.EnableOffset)
				{
					time += data.SubLog.Offset;
				}

				if (time > m_maxTime)
				{
					m_maxTime = time;
				}
			}

			if (max != m_maxTime)
			{
				OnMaxTimeSpanChanged();
			}
		}

		#endregion

		#region IList<DisplayData> Members

		public int IndexOf(DisplayData item)
		{
			return m_traceDataList.IndexOf(item);
		}

		public void Insert(int index, DisplayData item)
		{
			// Unlike Add, inserting leaves the selection unchanged. The item enters the list
			// before UpdateMaximumTimeSpan runs, so its sub log is counted.
			if (!m_traceDataList.Contains(item))
			{
				RegisterData(item);
				m_visible.Add(item, true);
				m_traceDataList.Insert(index, item);
				AddItemScale(item);
				UpdateMaximumTimeSpan();
				OnDataAdded(item);
			}
		}

		public void RemoveAt(int index)
		{
			DisplayData item = m_traceDataList[index];
			// UnregisterData ignores the item itself when checking whether its sub log and channel
			// are still in use, so calling it while the item is still listed gives the same
			// result.
			UnregisterData(item);
			m_traceDataList.RemoveAt(index);
			m_visible.Remove(item);
			RemoveItemScale(item);
			UpdateMaximumTimeSpan();
			OnDataRemoved(item);
			// When the selected item goes, the selection moves to the first remaining item, or to
			// null, after DataRemoved has been raised.
			if (item == m_selectedData)
			{
				if (m_traceDataList.Count > 0)
				{
					SelectedData = m_traceDataList[0];
				}
				else
				{
					SelectedData = null;
				}
			}
		}

		public DisplayData this[int index]
		{
			get
			{
				return m_traceDataList[index];
			}
			// Replaces the item, moving registration, visibility and scale over to the new item.
			set
			{
				DisplayData old = m_traceDataList[index];
				UnregisterData(old);
				m_traceDataList[index] = value;
				// Visibility is removed before it is set again, so assigning the same item resets
				// it to visible. No DataAdded, DataRemoved or selection events are raised here.
				m_visible.Remove(old);
				RemoveItemScale(old);
				RegisterData(value);
				m_visible[value] = true;
				AddItemScale(value);
				UpdateMaximumTimeSpan();
			}
		}

		/// <summary>
		/// The data range uses the raw MinRange and MaxRange. The displayed range is additionally
		/// narrowed by the channel's DisplayMinimum and DisplayMaximum when the channel has display
		/// bounds. An existing group's
		/// displayed range only follows growth when it was not zoomed, meaning it equalled the full
		/// range.
		/// </summary>
		private void AddItemScale(DisplayData item)
		{
			string scaleGroup = item.ChannelInformation.ScaleGroup;
			float dmin = item.MinRange;
			float dmax = item.MaxRange;
			//register the scale group if needed
			float vmin = item.ChannelInformation.HasDisplayBounds ? Math.Max(dmin, item.ChannelInformation.DisplayMinimum) : dmin;
			float vmax = item.ChannelInformation.HasDisplayBounds ? Math.Min(dmax, item.ChannelInformation.DisplayMaximum) : dmax;

			if ((m_minMax.ContainsKey(scaleGroup)) && (m_dspMinMax.ContainsKey(scaleGroup)))
			{
				// This check must run before the absolute range is widened, or an unzoomed group
				// would no longer match. Example: a group 0..10 shown as 0..10 widens both ranges
				// to -5..20 when -5..20 is added, while a group shown as 2..8 keeps 2..8.
				bool wasDisplayEqual = false;
				if ((m_dspMinMax[scaleGroup].min == m_minMax[scaleGroup].min) && (m_dspMinMax[scaleGroup].max == m_minMax[scaleGroup].max))
				{
					//if min/max display is equal
					//to min/max display is to be the same
					//its a simple way of making it easier to auto update
					//with less stupid things happening
					wasDisplayEqual = true;
				}

				if (m_minMax[scaleGroup].min > dmin)
				{
					m_minMax[scaleGroup].min = dmin;
				}
				if (wasDisplayEqual && (m_dspMinMax[scaleGroup].min > vmin))
				{
					m_dspMinMax[scaleGroup].min = vmin;
				}
				if (m_minMax[scaleGroup].max < dmax)
				{
					m_minMax[scaleGroup].max = dmax;
				}
				if (wasDisplayEqual && (m_dspMinMax[scaleGroup].max < vmax))
				{
					m_dspMinMax[scaleGroup].max = vmax;
				}
			}
			else
			{
				// A new group starts unzoomed unless display bounds narrowed vmin or vmax.
				m_minMax.Add(scaleGroup, new ValueMaxMin(dmin, dmax));
				m_dspMinMax.Add(scaleGroup, new ValueMaxMin(vmin, vmax));
			}
		}

		private void RemoveItemScale(DisplayData item)
		{
			// Rebuilds the group's absolute range from the remaining items: the first match resets
			// it and later ones widen it. The displayed range follows only when one of its edges
			// matched the removed item's range. Example: items A 0..10 and B -5..5 shown as 0..10;
			// removing A leaves both ranges at -5..5. A group with no remaining items is dropped
			// from both dictionaries.
			bool readded = false;
			string scaleGroup = item.ChannelInformation.ScaleGroup;

			bool wasDisplayEqual = false;
			if ((m_dspMinMax[scaleGroup].max == item.MaxRange) || (m_dspMinMax[scaleGroup].min == item.MinRange))
			{
				//if min/max display is equal we can only assume it is related to the inserted
				//value and therefore has to be updated or removed
				wasDisplayEqual = true;
			}

			foreach (DisplayData data in m_traceDataList)
			{
				if ((data.ChannelInformation.ScaleGroup == scaleGroup) && (data != item))
				{
					if (!readded)
					{
						m_minMax[scaleGroup].max = data.MaxRange;
						m_minMax[scaleGroup].min = data.MinRange;
						if (wasDisplayEqual)
						{
							m_dspMinMax[scaleGroup].max = data.MaxRange;
							m_dspMinMax[scaleGroup].min = data.MinRange;
						}
					}
					if (m_minMax[scaleGroup].max < data.MaxRange)
					{
						m_minMax[scaleGroup].max = data.MaxRange;
						if (wasDisplayEqual)
						{
							m_dspMinMax[scaleGroup].max = data.MaxRange;
						}
					}
					if (m_minMax[scaleGroup].min > data.MinRange)
					{
						m_minMax[scaleGroup].min = data.MinRange;
						if (wasDisplayEqual)
						{
							m_dspMinMax[scaleGroup].min = data.MinRange;
						}
					}
					readded = true;
				}
			}

			if (!readded)
			{
				m_minMax.Remove(scaleGroup);
				m_dspMinMax.Remove(scaleGroup);
			}
		}

		private void UpdateItemScale()
		{
			// Makes three passes. First it records, per group, whether the displayed range
			// equalled the absolute range; groups without an entry count as unzoomed. Then it
			// rebuilds every absolute range from scratch. Then it clamps each displayed range into
			// its group's new range, resets unzoomed groups entirely and drops groups no item
			// uses. Example: absolute 0..100 shown as 20..80, with data shrinking to 30..60, is
			// shown as 30..60; a group shown as 0..100 that shrinks to 0..50 is shown as 0..50.
			Dictionary<string, bool> updateDsp = new Dictionary<string, bool>();
			foreach (DisplayData item in m_traceDataList)
			{
				string scaleGroup = item.ChannelInformation.ScaleGroup;
				if (!updateDsp.ContainsKey(scaleGroup))
				{
					if ((m_minMax.ContainsKey(scaleGroup)) && (m_dspMinMax.ContainsKey(scaleGroup)))
					{
						if ((m_minMax[scaleGroup].max == m_dspMinMax[scaleGroup].max) && (m_minMax[scaleGroup].min == m_dspMinMax[scaleGroup].min))
						{
							updateDsp.Add(scaleGroup, true);
						}
						else
						{
							updateDsp.Add(scaleGroup, false);
						}
					}
					else
					{
						updateDsp.Add(scaleGroup, true);
					}
				}
			}

			m_minMax.Clear();
			foreach (DisplayData item in m_traceDataList)
			{
				string scaleGroup = item.ChannelInformation.ScaleGroup;
				//register the scale group if needed
				if (!m_minMax.ContainsKey(scaleGroup))
				{
					ValueMaxMin mm = new ValueMaxMin(item.MinRange, item.MaxRange);
					m_minMax.Add(scaleGroup, mm);

					if (!m_dspMinMax.ContainsKey(scaleGroup))
					{
						//should not get here!!!
						m_dspMinMax.Add(scaleGroup, new ValueMaxMin(mm.min, mm.max));
					}
				}
				else
				{
					ValueMaxMin mm = m_minMax[scaleGroup];
					if (mm.max < item.MaxRange)
					{
						mm.max = item.MaxRange;
					}
					if (mm.min > item.MinRange)
					{
						mm.min = item.MinRange;
					}
				}
			}

			List<string> toRemove = new List<string>();
			// ValueMaxMin is a class, so assigning through kvp.Value updates the stored entry.
			// Keys to drop are collected first because a dictionary cannot be changed while it is
			// being enumerated.
			foreach (KeyValuePair<string, ValueMaxMin> kvp in m_dspMinMax)
			{
				if (m_minMax.ContainsKey(kvp.Key))
				{
					if ((kvp.Value.min < m_minMax[kvp.Key].min) || ((updateDsp.ContainsKey(kvp.Key)) && (updateDsp[kvp.Key])))
					{
						kvp.Value.min = m_minMax[kvp.Key].min;
					}
					if ((kvp.Value.max > m_minMax[kvp.Key].max) || ((updateDsp.ContainsKey(kvp.Key)) && (updateDsp[kvp.Key])))
					{
						kvp.Value.max = m_minMax[kvp.Key].max;
					}
				}
				else
				{
					toRemove.Add(kvp.Key);
				}
			}
			foreach (string remove in toRemove)
			{
				m_dspMinMax.Remove(remove);
			}
		}
		#endregion

		#region ICollection<DisplayData> Members

		public void Add(DisplayData item)
		{
			// Appends the item, makes it the selection (raising both selection events) and then
			// raises DataAdded; an item already present is ignored without any event.
			if (!m_traceDataList.Contains(item))
			{
				RegisterData(item);
				m_traceDataList.Add(item);
				m_visible.Add(item, true);
				AddItemScale(item);
				UpdateMaximumTimeSpan();
				SelectedData = item;
				OnDataAdded(item);
			}
		}

		private void RegisterData(DisplayData data)
		{
			// Each item attaches its own handlers, so a channel shared by two items calls
			// ChannelInformation_GroupChanged twice per change; UnregisterData detaches one copy
			// per item, which keeps the counts balanced. Sub log offset changes go to the same
			// handler as data changes, since offsets move the time span.
			data.ChannelInformation.ScaleGroupChanged += m_channelGroupChanged;
			data.DataChanged += m_dataChangedHandler;
			if (data.SubLog != null)
			{
				data.SubLog.OffsetChanged += m_dataChangedHandler;
			}
			if ((data.SubLog != null) && (!m_subLogList.Contains(data.SubLog)))
			{
				m_subLogList.Add(data.SubLog);
			}
			if (!m_traceChannelInfo.Contains(data.ChannelInformation))
			{
				m_traceChannelInfo.Add(data.ChannelInformation);
			}
		}

		private void UnregisterData(DisplayData data)
		{
			// The ScaleGroupChanged handler is always detached, as RegisterData always attaches it.
			data.ChannelInformation.ScaleGroupChanged -= m_channelGroupChanged;
			data.DataChanged -= m_dataChangedHandler;
			if (data.SubLog != null)
			{
				data.SubLog.OffsetChanged -= m_dataChangedHandler;
			}
			// The sub log and channel leave the distinct lists only when no other listed item
			// still uses them. The item itself is excluded from the comparison, so this works
			// whether or not it is still in the list.
			bool subLogUsed = false;
			foreach (DisplayData checkData in m_traceDataList)
			{
				if ((data.SubLog == checkData.SubLog) && (data != checkData))
				{
					subLogUsed = true;
					break;
				}
			}
			if (!subLogUsed)
			{
				m_subLogList.Remove(data.SubLog);
			}
			bool channelInfoUsed = false;
			foreach (DisplayData checkData in m_traceDataList)
			{
				if ((data.ChannelInformation == checkData.ChannelInformation) && (data != checkData))
				{
					channelInfoUsed = true;
					break;
				}
			}
			if (!channelInfoUsed)
			{
				m_traceChannelInfo.Remove(data.ChannelInformation);
			}
		}

        public event DataInformationEventHandler GroupChanged;
        void ChannelInformation_GroupChanged(object sender, com.Lorvabex.GenericLibrary.Events.StringChangedEventArgs args)
        {
            // Rebuilds all scale ranges, since the channel now belongs to a different group key,
            // then forwards the change with the channel as payload; the payload is null when the
            // sender is not a ChannelInformation.
            UpdateItemScale();
            if (GroupChanged != null)
            {
                GroupChanged(this, new DataInformationEventArgs(sender as com.Lorvabex.DataLogViewer.Core.ChannelInformation));
            }
        }

		void item_DataChanged(object sender, EventArgs e)
		{
			// Handles both DataChanged and sub log OffsetChanged, since either may alter the
			// ranges or the time span.
			UpdateItemScale();
			UpdateMaximumTimeSpan();
		}

		public event EventHandler BeforeDataCleared;
		/// <summary>
		/// Trace handlers are detached and the selection is reset, but no DataRemoved events are
		/// raised.
		/// </summary>
		public void Clear()
		{
			// Raised before anything is removed, so handlers still see the full list.
			if (BeforeDataCleared != null) BeforeDataCleared(this, EventArgs.Empty);
			foreach (DisplayData data in m_traceDataList)
			{
				UnregisterData(data);
			}
			m_traceDataList.Clear();
			m_subLogList.Clear();
			m_traceChannelInfo.Clear();
			m_visible.Clear();
			// The time span drops to 0 without a MaxTimeSpanChanged event.
			m_maxTime = 0;
			m_minMax.Clear();
			m_dspMinMax.Clear();
			SelectedData = null;
		}

		public bool Contains(DisplayData item)
		{
			return m_traceDataList.Contains(item);
		}

		public bool Contains(ChannelInformation item)
		{
			foreach (DisplayData dd in m_traceDataList)
			{
				if (dd.ChannelInformation == item)
				{
					return true;
				}
			}
			return false;
		}

		public void CopyTo(DisplayData[] array, int arrayIndex)
		{
			m_traceDataList.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get { return m_traceDataList.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool Remove(DisplayData item)
		{
			// DataRemoved is raised after the selection has moved, whereas RemoveAt raises it
			// before.
			UnregisterData(item);
			bool removed = m_traceDataList.Remove(item);
			m_visible.Remove(item);
			UpdateMaximumTimeSpan();
			RemoveItemScale(item);
			if (item == m_selectedData)
			{
				if (m_traceDataList.Count > 0)
				{
					SelectedData = m_traceDataList[0];
				}
				else
				{
					SelectedData = null;
				}
			}
			OnDataRemoved(item);
			return removed;
		}

		/// <summary>
		/// Clears anything that is displaying a channel
		/// </summary>
		/// <param name="item">channel to remove</param>
		public void Remove(ChannelInformation item)
		{
			// Matches are collected first because Remove changes m_traceDataList, which would
			// invalidate this enumeration.
			List<DisplayData> removes = new List<DisplayData>();
			foreach (DisplayData dd in m_traceDataList)
			{
				if (dd.ChannelInformation == item)
				{
					removes.Add(dd);
				}
			}
			foreach (DisplayData remove in removes)
			{
                Remove(remove);
			}
		}

        #endregion

        #region IEnumerable<DisplayData> Members

        public IEnumerator<DisplayData> GetEnumerator()
		{
			// Returns the inner list's enumerator, so adding or removing items during enumeration
			// makes it throw.
			return m_traceDataList.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return m_traceDataList.GetEnumerator();
		}

		#endregion

		#region Events

		public event DataEventHandler DataRemoved;
		protected void OnDataRemoved(DisplayData displayData)
		{
			if (DataRemoved != null) DataRemoved(this, new DataEventArgs(displayData));
		}

		public event DataEventHandler DataAdded;
		protected void OnDataAdded(DisplayData displayData)
		{
			if (DataAdded != null) DataAdded(this, new DataEventArgs(displayData));
		}

		public event DataEventHandler DataVisibilityChanged;
		protected void OnDataVisiblitiyChanged(DisplayData displayData)
		{
			if (DataVisibilityChanged != null) DataVisibilityChanged(this, new DataEventArgs(displayData));
		}

		/// <summary>
		/// Carries no arguments; listeners read SelectedData for the new value.
		/// </summary>
		public event EventHandler SelectedDataChanged;
		protected void OnSelectedDataChanged()
		{
			if (SelectedDataChanged != null) SelectedDataChanged(this, EventArgs.Empty);
		}

		public event EventHandler BeforeSelectedDataChanged;
		protected void OnBeforeSelectedDataChanged()
		{
			if (BeforeSelectedDataChanged != null) BeforeSelectedDataChanged(this, EventArgs.Empty);
		}

		public event EventHandler MaxTimeSpanChanged;
		protected void OnMaxTimeSpanChanged()
		{
			if (MaxTimeSpanChanged != null) MaxTimeSpanChanged(this, System.EventArgs.Empty);
		}


		#endregion

		#region Dispose

		public void Dispose()
		{
			// Detaches every item's handlers so the channels, data and sub logs stop calling into
			// this model; m_traceDataList itself is not cleared.
			foreach (DisplayData data in m_traceDataList)
			{
				UnregisterData(data);
			}
		}

		#endregion
		#region Nested classes

		/// <summary>
		/// Mutable pair of bounds held by reference in the range dictionaries, so in-place updates
		/// are seen by anyone holding the instance; the constructor takes the minimum first.
		/// </summary>
		public class ValueMaxMin
		{
			public ValueMaxMin(float dmin, float dmax)
			{
				max = dmax;
				min = dmin;
			}
			public float max;
			public float min;
		}
        #endregion


        #region Private fields
        EventHandler m_dataChangedHandler;
        com.Lorvabex.GenericLibrary.Events.StringChangedEventHandle m_channelGroupChanged;
        /// <summary>
        /// Null when nothing is selected, for example after Clear or after removing the last item.
        /// </summary>
        private DisplayData m_selectedData;

        private IDataDisplayControl m_parent;
        #endregion


    }
}
