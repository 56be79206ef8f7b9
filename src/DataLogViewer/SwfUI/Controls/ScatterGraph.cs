/*
 * Draws a scatter plot of three channels of either a whole log or a single sub-log, and hands
 * layout and painting to a ScatterRenderer. The control keeps one view object at a time. It
 * subscribes to each axis channel's DisplayData change events, to the unit change events of the
 * axis ChannelInformation and to each sub-log's visibility event, and every one of these handlers
 * marks the renderer stale and requests a repaint. The z-axis start and end thresholds are reset
 * to the minimum and maximum z values of the viewed data whenever the view object, the axes or the
 * z data change.
 */
using System;
using com.Lorvabex.DataLogViewer.Core;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.DisplaySupport.Control2D.Canvas;
using com.Lorvabex.DataLogViewer.SwfUI.Renderers;
using com.Lorvabex.DataLogViewer.SwfUI.Models;

namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
	class ScatterGraph : Canvas
	{

		#region General Variables

		private Log m_log;
		private SubLog m_subLog;

		ChannelInformation m_xAxisInfo;//specifying whether we excpect the data of a given channel to be on the x,y,or z axis
		ChannelInformation m_yAxisInfo;
		ChannelInformation m_zAxisInfo;

		private Range m_range = new Range(0, 10000);
		#endregion


		#region Renderer Related
		ScatterLayout m_layout;

		ScatterRenderer m_dataRenderer = new ScatterRenderer();
		#endregion


		/// <summary>
		/// This is the lower z threshold used by the renderer. Setting it only marks the renderer
		/// stale, and the next paint picks up the new value.
		/// </summary>
		public Single ZAxisStartThreshold
		{
			get { return m_zStartThreshold; }
			set
			{
				m_zStartThreshold = value;
				m_dataRenderer.Invalidate();
			}
		}

		public Single ZAxisEndThreshold
		{
			get { return m_zEndThreshold; }
			set
			{
				m_zEndThreshold = value;
				m_dataRenderer.Invalidate();
			}
		}

		public Log Log
		{
			get { return m_log; }
		}

		public SubLog SubLog
		{
			get { return m_subLog; }
		}




		/// <summary>
		/// Replacing the range moves the SelectionChanged subscription to the new object. A
		/// selection change then invalidates the renderer and repaints.
		/// </summary>
		public Range Range
		{
			get { return m_range; }
			set
			{
				if (m_range != null)
				{
					m_range.SelectionChanged -= m_rangeChangedHandle;
				}

				m_range = value;

				if (m_range != null)
				{
					m_range.SelectionChanged += m_rangeChangedHandle;
				}
			}
		}

		void m_range_SelectionChanged(object sender, EventArgs e)
		{
			m_dataRenderer.Invalidate();
			this.InvalidateQuick();
		}




		/// <summary>
		/// With a log, min and max are seeded from the first sub-log's z data and widened across
		/// all sub-logs, so ranges 2..8 and -1..5 give -1..8. If the first sub-log has no z data,
		/// the loop changes nothing and the previous values stay. With only a sub-log, its own z
		/// data sets them; with neither, they are left as they were.
		/// </summary>
		private void UpdateMaxAndMin()
		{
			if (m_log != null)
			{
				if (m_log.Count > 0)
				{
					DisplayData data = m_log[0][m_zAxisInfo];

					if (data != null)
					{

						m_minValue = data.MinimumPoint.Value;
						m_maxValue = data.MaximumPoint.Value;
					}

					foreach (SubLog sublog in m_log)
					{


						DisplayData subData = sublog[m_zAxisInfo];
						if (data != null && subData != null)
						{
							if (subData.MinimumPoint.Value < m_minValue)
							{
								m_minValue = subData.MinimumPoint.Value;
							}

							if (subData.MaximumPoint.Value > m_maxValue)
							{
								m_maxValue = subData.MaximumPoint.Value;
							}
						}
					}
				}
			}
			else
			{
				if (m_subLog != null)
				{
					DisplayData zData = m_subLog[m_zAxisInfo];

					if (zData != null)
					{

						m_minValue = zData.MinimumPoint.Value;
						m_maxValue = zData.MaximumPoint.Value;
					}

				}
			}

		}


		#region Z-Axis Information
		/// <summary>
		/// These hold the thresholds and the z extent found by UpdateMaxAndMin. The thresholds are
		/// overwritten with min and max on every view, axis or z-data change.
		/// </summary>
		Single m_zStartThreshold;
		Single m_zEndThreshold;
		Single m_minValue;
		Single m_maxValue;

		/// <summary>
		/// The handler delegates are built once in the constructor, so the same instances are added
		/// in Register and removed in Unregister.
		/// </summary>
		EventHandler m_zDataChanged;

		EventHandler m_xyDataChanged;


		EventHandler m_subLogVisibilitychanged;
		EventHandler m_rangeChangedHandle;

		EventHandler m_dataUnitChange;

		private void zData_DataChanged(object sender, EventArgs e)
		{
			UpdateMaxAndMin();

			m_zStartThreshold = m_minValue;
			m_zEndThreshold = m_maxValue;
			m_dataRenderer.Invalidate();
			this.InvalidateQuick();
		}
		#endregion


		/// <summary>
		/// Drops every subscription of the current view before replacing it, and clears the sub-log
		/// so that only the log is viewed.
		/// </summary>
		public void ViewObject(Log log)
		{
			Unregister(m_subLog);
			Unregister(m_log);
			m_subLog = null;

			Register(log);

			UpdateMaxAndMin();
			m_zStartThreshold = m_minValue;
			m_zEndThreshold = m_maxValue;

			m_dataRenderer.Invalidate();

		}


		public void ViewObject(SubLog sublog)
		{
			Unregister(m_subLog);
			Unregister(m_log);
			m_log = null;

			Register(sublog);

			UpdateMaxAndMin();
			m_zStartThreshold = m_minValue;
			m_zEndThreshold = m_maxValue;

			m_dataRenderer.Invalidate();

		}

		public ChannelInformation XAxis
		{
			get { return m_xAxisInfo; }
		}

		public ChannelInformation YAxis
		{
			get { return m_yAxisInfo; }
		}

		public ChannelInformation ZAxis
		{
			get { return m_zAxisInfo; }
		}

		/// <summary>
		/// Unregistering must happen before the axis fields change, because Unregister finds each
		/// DisplayData through the current axes. Afterwards the same view objects are registered
		/// again against the new axes, and the z thresholds are reset.
		/// </summary>
		public void SetAxes(ChannelInformation xAxis, ChannelInformation yAxis, ChannelInformation zAxis)
		{
			Unregister(m_subLog);
			Unregister(m_log);

			m_xAxisInfo = xAxis;
			m_yAxisInfo = yAxis;
			m_zAxisInfo = zAxis;



			UpdateMaxAndMin();
			m_zStartThreshold = m_minValue;
			m_zEndThreshold = m_maxValue;

			Register(m_subLog);
			Register(m_log);
			m_dataRenderer.Invalidate();


		}





		public ScatterGraph()
			:
			base()
		{

			m_dataUnitChange = new EventHandler(zData_UnitsChanged);
			m_rangeChangedHandle = new EventHandler(m_range_SelectionChanged);
			m_xyDataChanged = new EventHandler(xData_DataChanged);
			m_zDataChanged = new EventHandler(zData_DataChanged);
			m_subLogVisibilitychanged = new EventHandler(sublog_VisibiltyChanged);



			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.Resize += new EventHandler(ScatterGraph_Resize);

			m_layout = new ScatterLayout(this);
			m_dataRenderer.Layout = m_layout;

			m_dataRenderer.Display = this;
		}

		/// <summary>
		/// Marks the renderer's size stale while rendering is suspended, then resumes rendering.
		/// </summary>
		void ScatterGraph_Resize(object sender, EventArgs e)
		{
			this.SuspendRender();
			m_dataRenderer.InvalidateSize();
			this.ResumeRender();
		}

		/// <summary>
		/// Paints to a Graphics and rectangle given by the caller; ScatterPage.RenderTo uses this.
		/// </summary>
		public void PaintTo(Graphics g, Rectangle displayRectangle)
		{
			m_dataRenderer.Paint(g, displayRectangle);

		}




		protected override void OnPaintCanvas(PaintEventArgs e)
		{
			m_dataRenderer.Paint(this, e);



		}



		private void Unregister(Log log)
		{
			if (log != null)
			{
				foreach (SubLog sublog in m_log)
				{
					DisplayData zData = sublog[m_zAxisInfo];
					DisplayData xData = sublog[m_xAxisInfo];
					DisplayData yData = sublog[m_yAxisInfo];

					if (zData != null)
					{
						zData.DataChanged -= m_zDataChanged;
						m_zAxisInfo.UnitsChanged -= m_dataUnitChange;
					}
					if (xData != null)
					{
						xData.DataChanged -= m_xyDataChanged;
						m_xAxisInfo.UnitsChanged -= m_dataUnitChange;
					}

					if (yData != null)
					{
						yData.DataChanged -= m_xyDataChanged;
						m_yAxisInfo.UnitsChanged -= m_dataUnitChange;
					}


					sublog.VisibiltyChanged -= m_subLogVisibilitychanged;

				}
			}
		}

		private void Unregister(SubLog sublog)
		{

			if (sublog != null)
			{

				DisplayData zData = sublog[m_zAxisInfo];
				DisplayData xData = sublog[m_xAxisInfo];
				DisplayData yData = sublog[m_yAxisInfo];

				if (zData != null)
				{
					zData.DataChanged -= m_zDataChanged;
					m_zAxisInfo.UnitsChanged -= m_dataUnitChange;
				}

				if (xData != null)
				{
					xData.DataChanged -= m_xyDataChanged;
					m_xAxisInfo.UnitsChanged -= m_dataUnitChange;
				}

				if (yData != null)
				{
					yData.DataChanged -= m_xyDataChanged;

					m_yAxisInfo.UnitsChanged -= m_dataUnitChange;
				}


				sublog.VisibiltyChanged -= m_subLogVisibilitychanged;




			}
		}


		/// <summary>
		/// Stores the log as the current view even when it is null, then subscribes per sub-log. A
		/// channel's UnitsChanged handler is added once for each sub-log that has data for that
		/// channel.
		/// </summary>
		private void Register(Log log)
		{
			m_log = log;
			if (log != null)
			{

				foreach (SubLog sublog in m_log)
				{
					DisplayData zData = sublog[m_zAxisInfo];
					DisplayData xData = sublog[m_xAxisInfo];
					DisplayData yData = sublog[m_yAxisInfo];

					if (zData != null)
					{
						zData.DataChanged += m_zDataChanged;
						m_zAxisInfo.UnitsChanged += m_dataUnitChange;


					}
					if (xData != null)
					{
						xData.DataChanged += m_xyDataChanged;
						m_xAxisInfo.UnitsChanged += m_dataUnitChange;

					}

					if (yData != null)
					{
						yData.DataChanged += m_xyDataChanged;
						m_yAxisInfo.UnitsChanged += m_dataUnitChange;

					}


					sublog.VisibiltyChanged += m_subLogVisibilitychanged;

				}
			}
		}

		void zData_UnitsChanged(object sender, EventArgs e)
		{
			m_dataRenderer.Invalidate();
			this.InvalidateQuick();
		}

		/// <summary>
		/// Makes the same subscriptions as the log overload, for one sub-log, which also becomes
		/// the current view.
		/// </summary>
		private void Register(SubLog sublog)
		{
			m_subLog = sublog;
			if (sublog != null)
			{


				DisplayData zData = sublog[m_zAxisInfo];
				DisplayData xData = sublog[m_xAxisInfo];
				DisplayData yData = sublog[m_yAxisInfo];

				if (zData != null)
				{
					zData.DataChanged += m_zDataChanged;
					m_zAxisInfo.UnitsChanged += m_dataUnitChange;

				}

				if (xData != null)
				{
					xData.DataChanged += m_xyDataChanged;
					m_xAxisInfo.UnitsChanged += m_dataUnitChange;


				}

				if (yData != null)
				{
					yData.DataChanged += m_xyDataChanged;
					m_yAxisInfo.UnitsChanged += m_dataUnitChange;


				}


				sublog.VisibiltyChanged += m_subLogVisibilitychanged;




			}
		}


		void sublog_VisibiltyChanged(object sender, EventArgs e)
		{

			m_dataRenderer.Invalidate();
			this.InvalidateQuick();



		}


		void xData_DataChanged(object sender, EventArgs e)
		{
			m_dataRenderer.Invalidate();

			this.InvalidateQuick();
		}



		/// <summary>
		/// Disposes the base control first, then removes the event subscriptions on the viewed data
		/// and disposes the renderer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			Unregister(m_subLog);
			Unregister(m_log);
			m_dataRenderer.Dispose();
		}
	}



}
