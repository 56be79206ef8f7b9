/*
 * Hosts a ScatterGraph that fills the page, with a trace preview strip below it. The graph, the
 * preview selection and the page's zoom all share one Range. A whole log is shown without preview
 * or zoom; a sub-log also feeds its three axis channels into the preview and sets the range to its
 * time span. The page's state is saved as the log name, an optional sub-log index, the title and
 * the axis indices, and SetSettings restores it through the same Set calls.
 */
using System;
using com.Lorvabex.GenericLibrary.DisplaySupport.Control2D.Canvas;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Core;
using System.Drawing;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.DataLogViewer.SwfUI.Renderers;
using com.Lorvabex.DataLogViewer.SwfUI.Models;
using com.Lorvabex.DataLogViewer.Core.ProjectSettings;

namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
	class ScatterPage : DisplayPage, IZoomable, IPrintable
	{
		Log m_log;
		SubLog m_subLog;
		ChannelInformation m_xInfo;
		ChannelInformation m_yInfo;
		ChannelInformation m_zInfo;
		ScatterGraph m_scatterGraph = new ScatterGraph();

		Panel m_space = new Panel();

		TracePreview m_tracePreview = new TracePreview();
		Boolean m_zoomed = false;
		Boolean m_zoomEnabled = true;

		/// <summary>
		/// This range is shared with the graph and the preview, so a change made through any of
		/// them is seen by all three.
		/// </summary>
		Range m_range = new Range(0, 10000);

		String m_printDescription = String.Empty;

		public ScatterPage()
		{
			Text = Strings.ScatterGraph;

			m_scatterGraph.BorderStyle = BorderStyle.Fixed3D;
			m_scatterGraph.Dock = DockStyle.Fill;

			m_scatterGraph.Range = m_range;
			m_range.SelectionChanged += new EventHandler(m_range_SelectionChanged);

			// The fill control is added first, so docking gives it only the space left after the
			// bottom-docked spacer and preview.
			Controls.Add(m_scatterGraph);

			m_space.Height = 4;
			m_space.Dock = DockStyle.Bottom;

			Controls.Add(m_space);

			m_tracePreview.Height = 70;
			m_tracePreview.Dock = DockStyle.Bottom;
			m_tracePreview.BorderStyle = BorderStyle.Fixed3D;
			m_tracePreview.BackColor = Color.Black;
			m_tracePreview.ClearOnClick = true;
			m_tracePreview.ViewSelection = m_range;
			m_tracePreview.EnableOffset = false;


			Controls.Add(m_tracePreview);


		}

		public String PrintDescription
		{
			get { return m_printDescription; }
			set { m_printDescription = value; }
		}

		public Boolean Zoomed
		{
			get { return m_zoomed; }
		}

		public Boolean Zoomable
		{
			get { return m_zoomEnabled; }

		}

		public Range Range
		{
			get
			{
				return m_range;
			}
		}

		public Double MaximumTimeSpan
		{
			get
			{
				return m_tracePreview.Range.Span;
			}
		}


		public Log Log
		{
			get { return m_log; }
		}

		public SubLog subLog
		{
			get { return m_subLog; }
		}

		public ChannelInformation XAxis
		{
			get {  return m_xInfo; }
		}

		public ChannelInformation YAxis
		{
			get { return m_yInfo; }
		}

		public ChannelInformation ZAxis
		{
			get { return m_zInfo; }
		}

		public void Set(Log log, ChannelInformation xInfo, ChannelInformation yInfo, ChannelInformation zInfo)
		{
			m_subLog = null;
			m_log = log;
			m_xInfo = xInfo;
			m_yInfo = yInfo;
			m_zInfo = zInfo;


			// The view object is set before the axes, because SetAxes registers again whatever
			// view object the graph holds.
			m_scatterGraph.ViewObject(log);
			m_scatterGraph.SetAxes(xInfo, yInfo, zInfo);

			m_tracePreview.Visible = false;
			m_space.Visible = false;

			m_zoomEnabled = false;

			

		}

		public void Set(SubLog subLog, ChannelInformation xInfo, ChannelInformation yInfo, ChannelInformation zInfo)
		{
			m_subLog = subLog;
			m_log = null;
			m_xInfo = xInfo;
			m_yInfo = yInfo;
			m_zInfo = zInfo;

			m_scatterGraph.ViewObject(subLog);
			m_scatterGraph.SetAxes(xInfo, yInfo, zInfo);

			DisplayData xData = subLog[xInfo];
			DisplayData yData = subLog[yInfo];
			DisplayData zData = subLog[zInfo];

			m_tracePreview.Data.Add(xData);
			m_tracePreview.Data.Add(yData);
			m_tracePreview.Data.Add(zData);

			m_tracePreview.Visible = true;
			m_space.Visible = true;

			
			this.m_zoomEnabled = true;


			// The selectable range ends at the sub-log's time span, while the graph range is set
			// from 0 over TimeSpan plus Offset. The three candidates are equal, so the Max calls
			// return that same value. m_scatterGraph.Range is m_range, so this sets the shared
			// range.
			m_range.EndBoundary = subLog.TimeSpan;

			double rangeX = subLog.TimeSpan + subLog.Offset;
			double rangeY = subLog.TimeSpan + subLog.Offset;
			double rangeZ = subLog.TimeSpan + subLog.Offset;


			m_scatterGraph.Range.Set(0, Math.Max(Math.Max(rangeX, rangeY), rangeZ));
			

		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);


			// Each wheel direction zooms by one step, and a zero delta does nothing.
			if (e.Delta > 0)
			{

				ZoomIn();
			}

			if (e.Delta < 0)
			{

				ZoomOut();
			}

		}

		void m_range_SelectionChanged(object sender, EventArgs e)
		{
			// Zoomed is true whenever the selection no longer covers the whole range.
			m_zoomed = !m_range.IsFull;
		}

		/// <summary>
		/// Keeps the middle half of the selection, so start 0 with span 100 becomes start 25 with
		/// span 50. It does nothing when zoom is disabled, as in a whole-log view.
		/// </summary>
		public void ZoomIn()
		{
			if (m_zoomEnabled)
			{
				double start = m_range.Start + m_range.Span / 4;
				double end = m_range.End - m_range.Span / 4;

				m_range.Set(start, end - start);
			}
		}

		/// <summary>
		/// Widens the selection by half a span on each side, doubling it, so start 25 with span 50
		/// becomes start 0 with span 100.
		/// </summary>
		public void ZoomOut()
		{
			if (m_zoomEnabled)
			{
				double start = m_range.Start - m_range.Span / 2;
				double end = m_range.End + m_range.Span / 2;

				m_range.Set(start, end - start);
			}
		}
		

		#region IPrintable Members

		public void RenderTo(Graphics g, Rectangle rect, RenderStyle rederStyle)
		{
			m_scatterGraph.PaintTo(g, rect);
		}

		#endregion

		#region Settings

		/// <summary>
		/// Axis indices are positions in the log's channel list, or in the sub-log for a sub-log
		/// view. When no log is set a sub-log is expected, and its index within its parent log is
		/// saved as well.
		/// </summary>
		public ProjectSettingsObject Settings
		{
			get
			{
				ProjectSettingsObject produced = new ProjectSettingsObject("ScatterPage");

				int xIndex = -1;
				int yIndex = -1;
				int zIndex = -1;

				if (m_log != null)
				{
					produced.Settings.Add(new ProjectSetting("Log", new string[] { m_log.Name }));

					xIndex = m_log.Data.IndexOf(m_xInfo);
					yIndex = m_log.Data.IndexOf(m_yInfo);
					zIndex = m_log.Data.IndexOf(m_zInfo);

				}
				else
				{
					produced.Settings.Add(new ProjectSetting("Log", new string[] { m_subLog.Log.Name }));
					produced.Settings.Add(new ProjectSetting("SubLog", new string[] { m_subLog.Log.IndexOf(m_subLog).ToString() }));

					xIndex = m_subLog.IndexOf(m_xInfo);
					yIndex = m_subLog.IndexOf(m_yInfo);
					zIndex = m_subLog.IndexOf(m_zInfo);

				}


				produced.Settings.Add(new ProjectSetting("Text", new string[] { this.Text }));

				produced.Settings.Add(new ProjectSetting("XAxisInfo", new string[] { xIndex.ToString() }));
				produced.Settings.Add(new ProjectSetting("YAxisInfo", new string[] { yIndex.ToString() }));
				produced.Settings.Add(new ProjectSetting("ZAxisInfo", new string[] { zIndex.ToString() }));


				return produced;
			}
		}

		/// <summary>
		/// Missing keys are checked as null. A sub-log index that fails to parse falls back to
		/// showing the whole log, and the axis channels are taken by index from the parent log's
		/// channel list even for a sub-log view. Nothing beyond the title changes unless the log is
		/// found and all three axis indices parse.
		/// </summary>
		public void SetSettings(ProjectSettingsObject settings, LogCollection logs)
		{
			ProjectSetting log = settings.Settings["Log"];
			ProjectSetting sublog = settings.Settings["SubLog"];
			ProjectSetting xInfo = settings.Settings["XAxisInfo"];
			ProjectSetting yInfo = settings.Settings["YAxisInfo"];
			ProjectSetting zInfo = settings.Settings["ZAxisInfo"];
			ProjectSetting text = settings.Settings["Text"];

			if (text != null)
			{
				this.Text = text.Value;
			}

			if (log != null)
			{
				Log parentLog = logs[log.Value];
				if (parentLog != null)
				{
					SubLog parentSubLog = null;
					if (sublog != null)
					{
						int sublogIndex = 0;
						if (Int32.TryParse(sublog.Value, out sublogIndex))
						{
							parentSubLog = parentLog[sublogIndex];
						}
					}

					if (xInfo != null && yInfo != null && zInfo != null)
					{
						int xIndex = 0;
						int yIndex = 0;
						int zIndex = 0;

						if (Int32.TryParse(xInfo.Value, out xIndex) && Int32.TryParse(yInfo.Value, out yIndex) && Int32.TryParse(zInfo.Value, out zIndex))
						{
							if (parentSubLog == null)
							{
								Set(parentLog, parentLog.Data.GetThreadInformation(xIndex), parentLog.Data.GetThreadInformation(yIndex), parentLog.Data.GetThreadInformation(zIndex));
							}
							else
							{
								Set(parentSubLog, parentLog.Data.GetThreadInformation(xIndex), parentLog.Data.GetThreadInformation(yIndex), parentLog.Data.GetThreadInformation(zIndex));
							}
						}
					}
				}
			}
		}
		#endregion
	}



}
