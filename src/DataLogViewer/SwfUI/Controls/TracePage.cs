/*
 * A display page that stacks up to four Trace controls in a bordered panel above a preview strip.
 * All traces and the preview share one view Range and one Selection, so they always show the same
 * time window and marks. NewTrace subscribes the page to each trace's data, remove-request and
 * time-span events, and those handlers keep the preview's data list, the range's end boundary and
 * the trace heights in step. The range and the selection each get a before-change handler that
 * clamps proposed values. Settings and SetSettings save and restore traces, zoom and selection as
 * a settings tree, and RenderTo paints the stack onto a supplied Graphics.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.SwfUI.Models;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Core.ProjectSettings;
using com.Lorvabex.DataLogViewer.SwfUI.Renderers;


namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
	class TracePage : DisplayPage, IZoomable, IPrintable, IEnumerable<Trace>
	{
		#region Member Variables

		/// <summary>
		/// Both NewTrace overloads return false once this many traces are present.
		/// </summary>
		private const int m_maxTraceCount = 4;
		/// <summary>
		/// Smallest view span, in the Range's units, that m_range_BeforeSelectionChanged lets
		/// through.
		/// </summary>
		private const double m_minTimeSpan = 50;
		
		/// <summary>
		/// Kept equal to !m_range.IsFull by m_range_SelectionChanged; UpdateMaximumTimeSpan only
		/// stretches the view to the whole boundary while this is false.
		/// </summary>
		private bool m_zoomed = false;
		
		/// <summary>
		/// Created once in the constructor and reused by both RegisterTrace and UnregisterTrace.
		/// </summary>
		private DataEventHandler m_dataRemovedHandle;
		private DataEventHandler m_dataAddedHandle;
		private EventHandler m_maxTimeSpanChanged;
		private EventHandler m_traceRemoveRequest;

		private Color m_traceBackColor = Color.FromArgb(20,20,20);

		/// <summary>
		/// The visible time window, handed by reference to every trace and to the preview as its
		/// ViewSelection.
		/// </summary>
		private Range m_range = new Range(0, 10000);
		private Range m_selection = new Range();

		private List<Trace> m_traceList = new List<Trace>();
		private BorderedPanel m_tracePanel = new BorderedPanel();
		private Panel m_space = new Panel();
		private TracePreview m_tracePreview = new TracePreview();

		private double m_minSelectionPerc = 0.01;
		private string m_printDescription = string.Empty;

		#endregion

		#region Constructor

		/// <summary>
		/// The fill panel is added before the bottom-docked spacer and preview, so those two claim
		/// their strip at the bottom and the panel fills what is left.
		/// </summary>
		public TracePage()
		{
			Text = Resources.Strings.TracePage;
			m_hasBeenNamed = false;
			Margin = new Padding(0, 0, 0, 4);

			Resize += new EventHandler(TracePage_Resize);

			TraceBackColor = m_traceBackColor;

			m_tracePanel.BackColor = Color.Black;
			m_tracePanel.Dock = DockStyle.Fill;
			m_tracePanel.BorderStyle = BorderStyle.Fixed3D;

			m_selection.BeforeSelectionChanged += new BeforeRangeChangedEventHandler(m_selection_BeforeSelectionChanged);

			m_tracePreview.BorderStyle = BorderStyle.None;
			m_tracePreview.Dock = DockStyle.Bottom;
			m_tracePreview.BorderStyle = BorderStyle.Fixed3D;
			m_tracePreview.Height = 70;
			// The preview gets the same Range object, so FitSelection scrolls the view by changing
			// the preview's ViewSelection.
			m_tracePreview.ViewSelection = m_range;
			m_tracePreview.Selection = m_selection;
		
			m_space.Height = 4;
			m_space.Dock = DockStyle.Bottom;
			this.Controls.Add(m_tracePanel);
			this.Controls.Add(m_space);
			this.Controls.Add(m_tracePreview);
			m_maxTimeSpanChanged = new EventHandler(Data_MaxTimeSpanChanged);
			m_dataRemovedHandle = new DataEventHandler(Data_DataRemoved);
			m_dataAddedHandle = new DataEventHandler(Data_DataAdded);
			m_traceRemoveRequest = new EventHandler(trace_RemoveRequest);
			m_range.BeforeSelectionChanged += new BeforeRangeChangedEventHandler(m_range_BeforeSelectionChanged);
			m_range.SelectionChanged += new EventHandler(m_range_SelectionChanged);
		}
		#endregion

		#region Public Properties

		public Trace this[int index]
		{
			get { return m_traceList[index]; }
		}

		public Range Range
		{
			get { return m_range; }
		}

		public int MaximumTraces
		{
			get
			{
				return m_maxTraceCount;
			}
		}

		public Range Selection
		{
			get { return m_selection; }
		}

		public double MinimumSelectionPercentage
		{
			get { return m_minSelectionPerc; }
			set { m_minSelectionPerc = value; }
		}
		
		public bool Zoomable
		{
			get
			{
				return true;
			}
		}

		public bool Zoomed
		{
			get
			{
				return m_zoomed;
			}
		}

		public int Count
		{
			get
			{
				return m_traceList.Count;
			}
		}

		/// <summary>
		/// Existing traces are updated here; traces added later pick up the colour in NewTrace.
		/// </summary>
		public Color TraceBackColor
		{
			get { return m_traceBackColor; }
			set
			{
				m_traceBackColor = value;
				foreach (Trace trace in m_traceList)
					trace.BackColor = value;

				m_tracePreview.BackColor = value;
				m_tracePanel.BackColor = value;
			}
		}

		public string PrintDescription
		{
			get { return m_printDescription; }
			set { m_printDescription = value; }
		}


		#endregion

		#region Public Methods
		/// <summary>
		/// Key heights are summed from each KeyRectangle.Bottom. With rect height 600, three traces
		/// and key bottoms of 20: traceHeight = round(540 / 3) = 180 and hOffset = 50 / 2 = 25. The
		/// first two get 175 each and the last gets 200. The stack therefore uses 550 of the 600
		/// pixels. With no traces nothing is drawn.
		/// </summary>
		public void RenderTo(System.Drawing.Graphics g, Rectangle rect, RenderStyle renderStyle)
		{
			if (m_traceList.Count > 0)
			{
				int totalKeyRecHeight = 0;

				Rectangle keyRect;
				foreach (Trace trace in m_traceList)
				{
					keyRect = trace.KeyRectangle;
					totalKeyRecHeight += keyRect.Bottom;
				}
				
				int traceHeight = (int)Math.Round((rect.Height - totalKeyRecHeight) / (float)m_traceList.Count);

				int top = rect.Top;
				Rectangle keyRec;
				int rHeight;
				int hOffset = 0;

				if (m_traceList.Count > 1)
					hOffset = 50 / (m_traceList.Count - 1);

				int index = 0;
				foreach (Trace trace in m_traceList)
				{
					keyRec = trace.KeyRectangle;
					rHeight = traceHeight + keyRec.Bottom - hOffset;

					if (index == m_traceList.Count - 1)
						rHeight = traceHeight + keyRec.Bottom;

					trace.PaintTo(g, new Rectangle(rect.Left, top, rect.Width, rHeight), renderStyle);
					top += rHeight;
					index++;
				}
			}
		}

		/// <summary>
		/// Returns false and creates nothing when the page is full. RegisterTrace runs before
		/// Data.Add, so the page's DataAdded handler is already attached when the data goes in.
		/// </summary>
		public bool NewTrace(DisplayData displayData)
		{
			if (m_maxTraceCount > m_traceList.Count)
			{
				Trace trace = new Trace();
				m_traceList.Add(trace);
				trace.SuspendRender();

				RegisterTrace(trace);
				
				trace.Range = this.m_range;
				trace.Selection = this.m_selection;
				trace.BorderStyle = BorderStyle.None;
				trace.Data.Add(displayData);
				trace.Dock = DockStyle.Top;
				trace.ShowTimeAxis = true;
				trace.BackColor = m_traceBackColor;
				
				// Only the bottom trace shows the time axis, so the previous last trace loses it.
				if (m_traceList.Count > 1)
					m_traceList[m_traceList.Count - 2].ShowTimeAxis = false;
					
				trace.ResumeRender();
				m_tracePanel.Controls.Add(trace);
				// BringToFront puts the newest trace at the front of the z-order. That docks it
				// below the earlier top-docked traces, matching its last place in m_traceList.
				trace.BringToFront();
				AdjustSizes();
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Works like the other overload but keeps the caller's trace and adds no data. On false
		/// the trace is not attached and is left to the caller.
		/// </summary>
		public bool NewTrace(Trace trace)
		{
			if (m_maxTraceCount > m_traceList.Count)
			{
				m_traceList.Add(trace);
				trace.SuspendRender();
				RegisterTrace(trace);

				trace.Range = this.m_range;
				trace.Selection = this.m_selection;
				trace.BorderStyle = BorderStyle.None;
				trace.Dock = DockStyle.Top;
				trace.ShowTimeAxis = true;
				trace.BackColor = m_traceBackColor;

				if (m_traceList.Count > 1)
					m_traceList[m_traceList.Count - 2].ShowTimeAxis = false;

				trace.ResumeRender();
				m_tracePanel.Controls.Add(trace);
				trace.BringToFront();
				AdjustSizes();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Scrolls the view so the selection stays about 30 pixels inside its edges. Needs at least
		/// one trace. Example: width 600 over a span of 6000 gives 0.1 px per unit, so timeOffset
		/// is 300. With view 0..6000 and selection end 5900, offset is 200. If EndBoundary is 6100,
		/// newEnd 6200 trims offset to 100, and the view moves to 100..6100.
		/// </summary>
		public void FitSelection()
		{
			float pixelPerMS = m_traceList[0].DataRectangle.Width / (float)m_range.Span;
			double timeOffset = 30f / pixelPerMS;

			double start = m_selection.Start;
			double end = m_selection.End;

			if (end > m_range.End - timeOffset)
			{
				double offset = end - (m_range.End - timeOffset);
				double newEnd = end + timeOffset;

				if (newEnd > m_range.EndBoundary)
					offset -= (newEnd - m_range.EndBoundary);

				if ((offset != 0))
					m_tracePreview.ViewSelection.Value += offset;
			}
			else if (start < m_range.Start + timeOffset && end + timeOffset < m_range.EndBoundary)
			{
				// Offset is negative, so the view moves left. If newStart would fall below 0, the
				// offset shrinks to -m_range.Start and the view lands at 0.
				double offset = start - (m_range.Start + timeOffset);
				double newStart = start - timeOffset;

				if (newStart < 0)
					offset -= newStart;

				if (offset != 0)
					m_tracePreview.ViewSelection.Value += offset;
			}
		}

		/// <summary>
		/// With no selection span, the span is halved and centred on the selection value. For a
		/// view of 0..8000 and value 3000 the view becomes 1000..5000. Otherwise the view becomes
		/// the selection. m_range_BeforeSelectionChanged still clamps the result.
		/// </summary>
		public void ZoomIn()
		{
			if (m_selection.Span == 0)
			{
				// Zoom to the center
				double newStart = m_range.Start + m_range.Span / 4;
				double newEnd = m_range.End - m_range.Span / 4;
				double span = newEnd - newStart;

				newStart = m_selection.Value - span / 2;

				m_range.Set(newStart, span);
			}
			else
			{
				m_range.Set(m_selection.Start, Math.Abs(m_selection.Span));
			}
		}

		/// <summary>
		/// Doubles the span around the current centre, so 1000..5000 becomes -1000..7000 before the
		/// range's before-change handler moves it.
		/// </summary>
		public void ZoomOut()
		{
			double newStart = m_range.Start - m_range.Span / 2;
			double newEnd = m_range.End + m_range.Span / 2;
			m_range.Set(newStart, newEnd - newStart);
		}

		public void Zoom(double startTime, double endTime)
		{
			m_range.Set(startTime, endTime - startTime);
		}

		/// <summary>
		/// Each DisplayData appears once, in the order it is first met across traces.
		/// </summary>
		public DisplayData[] GetAllDisplayData()
		{
			List<DisplayData> dataList = new List<DisplayData>();

			foreach (Trace trace in m_traceList)
			{
				foreach (DisplayData data in trace.Data)
				{
					if (!dataList.Contains(data))
						dataList.Add(data);
				}
			}

			return dataList.ToArray();
		}

		/// <summary>
		/// Handlers are removed before each trace is disposed, so a disposed trace cannot call back
		/// into the page.
		/// </summary>
		public void Clear()
		{
			foreach (Trace trace in m_traceList)
			{
				this.Controls.Remove(trace);
				UnregisterTrace(trace);
				trace.Dispose();
			}

			m_traceList.Clear();
			m_tracePreview.Data.Clear();
			GC.Collect();
		}

		#endregion


		/// <summary>
		/// Values are written with the invariant culture, and SetSettings reads them back through
		/// ProjectSetting.TryParseDouble.
		/// </summary>
		public ProjectSettingsObject Settings
		{
			get
			{
				// The root holds one child per trace, then Zoom, then Selection, plus a Text
				// setting.
				ProjectSettingsObject root = new ProjectSettingsObject("TracePage");

				foreach (Trace trace in m_traceList)
				{
					root.Add(trace.Settings);
				}

				ProjectSettingsObject zoom = new ProjectSettingsObject("Zoom");
				zoom.Settings.Add(new ProjectSetting("Start", new string[] { m_range.Start.ToString(CultureInfo.InvariantCulture) }));
				zoom.Settings.Add(new ProjectSetting("End", new string[] { m_range.End.ToString(CultureInfo.InvariantCulture) }));
				root.Add(zoom);

				ProjectSettingsObject selectionSettings = new ProjectSettingsObject("Selection");
				selectionSettings.Settings.Add(new ProjectSetting("Start", new string[] { Selection.Start.ToString(CultureInfo.InvariantCulture) }));
				selectionSettings.Settings.Add(new ProjectSetting("End", new string[] { Selection.End.ToString(CultureInfo.InvariantCulture) }));
				root.Add(selectionSettings);

				root.Settings.Add(new ProjectSetting("Text", new string[] { Text }));

				return root;
			}
		}

		/// <summary>
		/// Text is applied only if present. A Zoom or Selection whose Start or End is missing or
		/// does not parse leaves the current view or selection unchanged. A round trip through
		/// Settings lists the traces before Zoom and Selection, so the traces exist before the
		/// saved window is applied and clamped.
		/// </summary>
		public void SetSettings(ProjectSettingsObject settings, LogCollection logs)
		{
			ProjectSetting text = settings.Settings["Text"];
			
			if (text != null)
				Text = text.Value;

			foreach (ProjectSettingsObject settingObject in settings)
			{
				if (settingObject.Name == "Trace")
				{
					Trace trace = new Trace();
					// NewTrace runs first so the trace already shares the range and selection and
					// has the page's handlers attached while its own settings load.
					this.NewTrace(trace);
					trace.SetSettings(settingObject, logs);
				}
				else if (settingObject.Name == "Zoom")
				{
					double start = 0;
					double end = 0;
					if (ProjectSetting.TryParseDouble(settingObject.Settings.GetValue("Start"), out start))
					{
						if (ProjectSetting.TryParseDouble(settingObject.Settings.GetValue("End"), out end))
						{
							Zoom(start, end);
						}
					}
				}
				else if (settingObject.Name == "Selection")
				{
					double start = 0;
					double end = 0;
					if (ProjectSetting.TryParseDouble(settingObject.Settings.GetValue("Start"), out start))
					{
						if (ProjectSetting.TryParseDouble(settingObject.Settings.GetValue("End"), out end))
						{
							m_selection.Set(start, end - start);
						}
					}
				}
			}
		}

		#region Event Handlers

		void m_range_SelectionChanged(object sender, EventArgs e)
		{
			m_zoomed = !m_range.IsFull;
		}

		/// <summary>
		/// Enforces a view span of at least m_minTimeSpan (50) in either direction. A span of
		/// exactly 0 becomes +50. The view is then shifted back toward the end boundary, and
		/// finally so that it never starts before the start boundary.
		/// </summary>
		void m_range_BeforeSelectionChanged(object sender, BeforeRangeChangedEventArgs args)
		{
			if (args.Span < m_minTimeSpan && args.Span >= 0)
			{
				args.Span = m_minTimeSpan;
			}
			else if (args.Span > -m_minTimeSpan && args.Span <= 0)
			{
				args.Span = -m_minTimeSpan;
			}

			if (args.Value + args.Span > m_range.EndBoundary)
			{
				args.Value = m_range.EndBoundary - args.Span;
			}

			if (Math.Min(args.Value, args.Value + args.Span) < m_range.StartBoundary)
			{
				// For a negative span the start is Value + Span. With StartBoundary 0 and Span
				// -100, Value becomes 100, giving the window 0..100.
				args.Value = m_range.StartBoundary - Math.Min(0, args.Span);
			}
		}

		/// <summary>
		/// Keeps the selection between 0 and the range's EndBoundary. A changed span is treated as
		/// a resize, an unchanged span as a move. Example with EndBoundary 6000: dragging the end
		/// of 5800..6000 to 6100 gives span 300, trimmed back to 200 at value 5800. Moving the
		/// whole block keeps its 200 width and stops it at 5800.
		/// </summary>
		void m_selection_BeforeSelectionChanged(object sender, BeforeRangeChangedEventArgs args)
		{
			if (args.End > m_range.EndBoundary && args.Span > 0)
			{
				// Made positive span
				if (args.Span != m_selection.Span)
					args.Span -= args.End - m_range.EndBoundary;

				args.Value = m_range.EndBoundary - args.Span;
			}
			else if (args.End > m_range.EndBoundary && args.Span < 0)
			{
				// made negative span
				args.Value -= args.End - m_range.EndBoundary;
				args.Span = m_selection.Span;
			}
			else if (args.Start < 0 && args.Span > 0)
			{
				// Made positive span
				if (args.Span != m_selection.Span)
					args.Span += args.Start;
				args.Value = 0;
			}
			else if (args.Start < 0 && args.Span < 0)
			{
				// Made negative span
				if (args.Span != m_selection.Span)
					args.Span = args.Span - args.Start;
				args.Value = Math.Abs(args.Span);
			}

			// Once the selection already touches a boundary on that side, a request to widen it
			// there is refused.
			if ((args.End == m_range.EndBoundary) && (args.End == m_selection.End) && (args.Span > m_selection.Span))
				args.Span = m_selection.Span;

			if ((args.Start == 0) && (args.Start == m_selection.Start) && (args.Span > m_selection.Span))
				args.Span = m_selection.Span;
		}

		void Data_MaxTimeSpanChanged(object sender, EventArgs e)
		{
			UpdateMaximumTimeSpan();
		}

		void TracePage_Resize(object sender, EventArgs e)
		{
			AdjustSizes();
		}

		/// <summary>
		/// A trace whose model has become empty is removed entirely. The removed data is dropped
		/// from the preview unless another trace still shows it.
		/// </summary>
		void Data_DataRemoved(object sender, DataEventArgs e)
		{
			TraceDataModel model = sender as TraceDataModel;

			if (model != null)
			{
				Trace trace = model.Parent as Trace;

				if (trace != null && model.Count == 0)
				{
					RemoveTrace(trace);
				}

				bool inView = false;
				foreach (Trace tr in m_traceList)
				{
					if (tr.Data.Contains(e.DisplayData))
						inView = true;
				}

				if (!inView) 
					m_tracePreview.Data.Remove(e.DisplayData);

				AdjustSizes();
			}
		}

		void Data_DataAdded(object sender, DataEventArgs e)
		{
			m_tracePreview.Data.Add(e.DisplayData);
			AdjustSizes();
		}

		#endregion

		#region Overrides
		/// <summary>
		/// A positive delta zooms in, a negative one zooms out, and zero does nothing.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (e.Delta > 0)
				ZoomIn();

			if (e.Delta < 0)
				ZoomOut();
		}
		/// <summary>
		/// Unhooks the page from every trace's events before the base class tears down its
		/// controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{

			foreach (Trace trace in m_traceList)
			{
				this.Controls.Remove(trace);
				UnregisterTrace(trace);
			}

			m_traceList.Clear();
			m_tracePreview.Data.Clear();
			base.Dispose(disposing);
		}
		#endregion

		#region Helper Methods

		/// <summary>
		/// Must stay symmetric with UnregisterTrace, or a removed trace would keep calling the
		/// page's handlers.
		/// </summary>
		private void RegisterTrace(Trace trace)
		{
			if (trace != null)
			{
				trace.RemoveRequest += m_traceRemoveRequest;
				trace.Data.DataAdded += m_dataAddedHandle;
				trace.Data.DataRemoved += m_dataRemovedHandle;
				trace.Data.MaxTimeSpanChanged += m_maxTimeSpanChanged;
			}
		}

		private void trace_RemoveRequest(object sender, EventArgs e)
		{
			Trace trace = sender as Trace;

			if (trace != null)
			{
				RemoveTrace(trace);
			}
		}

		private void UnregisterTrace(Trace trace)
		{
			if (trace != null)
			{
				trace.RemoveRequest -= m_traceRemoveRequest;
				trace.Data.DataAdded -= m_dataAddedHandle;
				trace.Data.DataRemoved -= m_dataRemovedHandle;
				trace.Data.MaxTimeSpanChanged -= m_maxTimeSpanChanged;
			}
		}


		/// <summary>
		/// The trace leaves m_traceList first, so the time-axis hand-off and the preview check
		/// below see only the remaining traces. With no traces left, the selection and view are
		/// reset to the full range. UpdateMaximumTimeSpan then recomputes the boundary without this
		/// trace's data before the trace is disposed.
		/// </summary>
		private void RemoveTrace(Trace trace)
		{
			m_traceList.Remove(trace);
			m_tracePanel.Controls.Remove(trace);
			UnregisterTrace(trace);

			if (trace.ShowTimeAxis && m_traceList.Count > 0)
				m_traceList[m_traceList.Count - 1].ShowTimeAxis = true;

			AdjustSizes();

			if (m_traceList.Count == 0)
			{
				// Reset selections
				m_selection.Set(0, 0);
				m_range.Set(0, m_range.EndBoundary);
			}

			if (trace != null)
			{
				bool inView;
				foreach (DisplayData data in trace.Data)
				{
					inView = false;
					foreach (Trace tr in m_traceList)
					{
						if (tr.Data.Contains(data))
							inView = true;
					}

					if (!inView)
						m_tracePreview.Data.Remove(data);
				}

				UpdateMaximumTimeSpan();
			}
			
			trace.Dispose();		
		}

		/// <summary>
		/// Unlike RenderTo, this sums KeyRectangle.Height. Example: panel height 600, three traces
		/// with key heights of 20. traceHeight = round(540 / 3) = 180 and space = 50 / 3 = 16. The
		/// first two are docked top at 184 each, and the last is docked Fill and takes the
		/// remaining 232. Layout is suspended so the docking changes apply in one pass.
		/// </summary>
		private void AdjustSizes()
		{
			this.SuspendLayout();
			if (m_traceList.Count > 0)
			{
				int totalKeyRecHeight = 0;

				Rectangle keyRect;
				foreach (Trace trace in m_traceList)
				{
					keyRect = trace.KeyRectangle;
					totalKeyRecHeight += keyRect.Height;
				}

				int bHeight = m_tracePanel.ClientRectangle.Height;
				int traceHeight = (int)Math.Round((bHeight - totalKeyRecHeight) / (float)m_traceList.Count);

				int space = 50 / m_traceList.Count;
				
				int index = 0;
				foreach (Trace trace in m_traceList)
				{
					keyRect = trace.KeyRectangle;
					trace.Dock = DockStyle.Top;

					if (index != m_traceList.Count - 1)
					{
						trace.Height = traceHeight + keyRect.Height - space;
					}
					else
					{
						trace.Dock = DockStyle.Fill;
					}

					index++;
				}				
			}
			this.ResumeLayout();
		}

		private void UpdateMaximumTimeSpan()
		{
			// The new EndBoundary is the largest MaximumTimeSpan over all traces, or 0 when there
			// are none. With traces of 4000 and 9000 it becomes 9000.
			double oldMaxTimeSpan = m_range.EndBoundary;

			m_range.EndBoundary = 0;

			foreach (Trace trace in m_traceList)
			{
				if (trace.Data.MaximumTimeSpan > m_range.EndBoundary)
					m_range.EndBoundary = trace.Data.MaximumTimeSpan;
			}

			// If the boundary shrank below the selection's value, the value is pulled back onto
			// the boundary.
			if (oldMaxTimeSpan != m_range.EndBoundary && m_selection.Value > m_range.EndBoundary)
				m_selection.Value = m_range.EndBoundary;

			m_selection.EndBoundary = m_range.EndBoundary;

			if (!m_zoomed)
				m_range.Span = m_range.EndBoundary;
		}

		#endregion

		#region IEnumerable<Trace> Members

		/// <summary>
		/// Enumerates the live list, so adding or removing traces during a foreach throws
		/// InvalidOperationException.
		/// </summary>
		public IEnumerator<Trace> GetEnumerator()
		{
			return m_traceList.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_traceList.GetEnumerator();
		}

		#endregion
	}
}
