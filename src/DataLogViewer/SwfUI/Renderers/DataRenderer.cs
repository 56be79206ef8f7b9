/*
 * Plots each visible channel of a trace data model as polylines inside the data rectangle.
 * CullPoints turns the samples covering the visible time range into screen points, one
 * DisplayPoints per data section, and the results are cached in m_points. The cache is rebuilt
 * completely after InvalidateData() or a rectangle change, and channel by channel for items passed
 * to InvalidateData(DisplayData). Paint refreshes the cache as needed, then draws unselected
 * channels before the selected one so that it ends up on top. When a section has more samples than
 * pixels, CullPoints keeps two points per pixel column so that spikes survive the reduction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.SwfUI.Interfaces;
using com.Lorvabex.DataLogViewer.SwfUI.Models;
using com.Lorvabex.DataLogViewer.Util;

namespace com.Lorvabex.DataLogViewer.SwfUI.Renderers
{
	/// <summary>
	/// One instance holds the point cache for one data display; m_pen is reconfigured for every
	/// polyline.
	/// </summary>
	class DataRenderer : IRenderer
	{
		bool m_allInvalid = false;
		Pen m_pen = new Pen(Color.Black);
		///Should it emphasize line when it is selected
		private bool m_emphisisSelected = true;
		
		/// <summary>
		/// Channels queued to be recomputed on the next Paint; a channel is not added twice.
		/// </summary>
		List<DisplayData> m_invalidList = new List<DisplayData>();
		private Rectangle m_prevRect = Rectangle.Empty;
		/// <summary>
		/// Cached screen points for each visible channel, computed for m_prevRect and the range in
		/// effect at the time.
		/// </summary>
		Dictionary<DisplayData, IList<DisplayPoints>> m_points = new Dictionary<DisplayData, IList<DisplayPoints>>();
		RenderStyle m_renderStyle = RenderStyle.Screen;
		private float m_lineWidth = 1.0f;

		public DataRenderer(float lineWidth)
		{
			m_lineWidth = lineWidth;
		}

		public DataRenderer() : this(1.0f) { }
		
		public bool EmphisisSelected
		{
			get { return m_emphisisSelected; }
			set { m_emphisisSelected = value; }
		}

		public void InvalidateData()
		{
			m_allInvalid = true;
		}

		public void InvalidateData(DisplayData displayData)
		{
			if (!m_invalidList.Contains(displayData))
			{
				m_invalidList.Add(displayData);
			}
		}

		public void Paint(Object sender, PaintEventArgs e)
		{
			IDataDisplayControl dataControl = sender as IDataDisplayControl;
			if (dataControl != null)
				Paint(e.Graphics, RenderStyle.Screen, dataControl, dataControl.DataRectangle);
		}

		public void Paint(Graphics g, RenderStyle renderStyle, IDataDisplayControl display, Rectangle dataRectangle)
		{
			// The clip extends one pixel past the right and bottom edges so that lines on those
			// borders stay visible.
			g.SetClip(new Rectangle(dataRectangle.X, dataRectangle.Y, dataRectangle.Width + 1, dataRectangle.Height + 1));
			m_renderStyle = renderStyle;
			
			if (display.Data != null)
			{
				// A full rebuild also empties the per-item queue, so the partial update runs only
				// when nothing forces a rebuild.
				if (m_allInvalid || m_prevRect != dataRectangle)
				{
					UpdateAllData(display, dataRectangle);
					m_prevRect = dataRectangle;
				}
				else if (m_invalidList.Count > 0)
				{
					UpdateInvalidData(display, dataRectangle);
				}

				g.IntersectClip(new Rectangle(dataRectangle.X - 1, dataRectangle.Y - 1, dataRectangle.Width + 2, dataRectangle.Height + 2));
				// Unselected channels go first so the selected one is painted over them.
				foreach (KeyValuePair<DisplayData, IList<DisplayPoints>> points in m_points)
				{
					if (points.Key != display.Data.SelectedData) DrawData(g, display, points.Key, points.Value, dataRectangle);
				}

				if (display.Data.SelectedData != null && m_points.ContainsKey(display.Data.SelectedData))
				{
					DrawData(g, display, display.Data.SelectedData, m_points[display.Data.SelectedData], dataRectangle);
				}
			}
		}

		void UpdateAllData(IDataDisplayControl display, Rectangle rect)
		{
			m_points.Clear();
			// A zero-length time range would make the time scale divide by zero, so the cache is
			// left empty. Hidden channels are left out.
			if (display.Data != null && display.Range.Span != 0)
			{
				IList<DisplayPoints> list;
				foreach (DisplayData dd in display.Data)
				{
					if (display.Data.GetVisibility(dd))
					{
						list = CullPoints(display, dd, rect);
						m_points.Add(dd, list);
					}
				}
			}
			
			m_allInvalid = false;
			m_invalidList.Clear();
		}

		void UpdateInvalidData(IDataDisplayControl display, Rectangle rect)
		{
			IList<DisplayPoints> list;
			foreach (DisplayData dd in m_invalidList)
			{
				// Queued channels that are now hidden, or whose range has zero span, are removed
				// from the cache instead of recomputed.
				if (display.Data.GetVisibility(dd) && display.Range.Span != 0)
				{
					list = CullPoints(display, dd, rect);
					m_points[dd] = list;
				}
				else
				{
					m_points.Remove(dd);
				}
			}
			m_invalidList.Clear();
		}

		/// <summary>
		/// Draws every non-empty polyline of one channel. Hardcopy style inverts the colours. When
		/// EmphisisSelected is on, the selected channel is drawn at three times the line width,
		/// with round joins and anti-aliasing.
		/// </summary>
		void DrawData(Graphics g, IDataControl display, DisplayData displayData, IList<DisplayPoints> pointsList, Rectangle rect)
		{
			m_pen.Width = m_lineWidth;
			m_pen.LineJoin = LineJoin.Round;

			PointF[] points;
			
			foreach (DisplayPoints dtp in pointsList)
			{
				points = dtp.Points;
				if (points.Length > 0)
				{
					m_pen.EndCap = dtp.LineCap;
					m_pen.StartCap = dtp.LineCap;
					m_pen.Width = m_lineWidth;
					m_pen.LineJoin = LineJoin.Miter;
					m_pen.DashStyle = dtp.DashStyle;
					m_pen.Color = dtp.Color;

					if (m_renderStyle == RenderStyle.Hardcopy) m_pen.Color = ColorModifier.Invert(m_pen.Color.A, m_pen.Color);

					g.SmoothingMode = SmoothingMode.None;
					if (displayData == display.Data.SelectedData && m_emphisisSelected)
					{
                        m_pen.Width = m_lineWidth * 3;
						m_pen.LineJoin = LineJoin.Round;
						g.SmoothingMode = SmoothingMode.AntiAlias;
					}

					// RoundAnchor marks sparse data (see CullPoints). Segments are drawn one at a
					// time so each end gets its round anchor cap, and a single point becomes a
					// 0.1-pixel diagonal line so its cap shows.
					if (dtp.LineCap == LineCap.RoundAnchor)
					{
						g.SmoothingMode = SmoothingMode.AntiAlias;
						try
						{
							if (points.Length == 1)
							{
								g.DrawLine(m_pen, points[0].X, points[0].Y, points[0].X + 0.1f, points[0].Y + 0.1f);
							}
							else
							{
								for (int j = 0; j < points.Length - 1; j++)
									g.DrawLine(m_pen, points[j], points[j + 1]);
							}
						}
						catch {} //Can't do anything about it
					}
					else
					{
						// GDI+ DrawLines needs at least two points, so a lone point is drawn as a
						// 1-pixel horizontal line.
						if (points.Length == 1)
						{
							g.DrawLine(m_pen, points[0].X, points[0].Y, points[0].X + 1, points[0].Y);
						}
						else
						{
							g.DrawLines(m_pen, points);
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds one DisplayPoints per data section that overlaps the visible range. X comes from
		/// the sample time minus Range.Start, plus the sub-log offset when offsets are enabled. Y
		/// is scaled from the channel's scale-group limits upward from displayRect.Bottom.
		/// </summary>
		IList<DisplayPoints> CullPoints(IDataDisplayControl display, DisplayData displayData, Rectangle displayRect)
		{
			// Pixels per time unit. Example: a 1000-pixel width over a 500-unit span gives 2, so a
			// sample 100 units after Range.Start lands 200 pixels right of Left.
			double timeScale = (Math.Max(displayRect.Width, 1) / display.Range.Span);
			SwfUI.Models.TraceDataModel.ValueMaxMin scale = display.Data.GetMaxMins(displayData.ChannelInformation.ScaleGroup);
			float scaleMax = scale.max;
			float scaleMin = scale.min;

			// All channels in a scale group share one vertical scale. A flat group is widened by 1
			// each way (min = max = 5 becomes 4..6), so the division below never divides by zero.
			if (scaleMax == scaleMin)
			{
				scaleMax += 1;
				scaleMin -= 1;
			}
			float valueScale = displayRect.Height / (float)(scaleMax - scaleMin);

			// The sub-log's time offset in ms
			double offset = 0;
			if (display.EnableOffset)
			{
				offset = displayData.SubLog.Offset;
			}

			// When no sample is found on a side (-1), the first or last sample is used instead.
			int valueIndexBefore = displayData.GetIndexBefore(display.Range.Start - offset);
			if (valueIndexBefore == -1) valueIndexBefore = 0;
			int valueIndexAfter = displayData.GetIndexAfter(display.Range.End - offset);
			if (valueIndexAfter == -1) valueIndexAfter = displayData.Count - 1;

			int effectiveIndexBefore = valueIndexBefore;
			int effectiveIndexAfter = valueIndexAfter;

			// Sections split the samples into separately drawn pieces. Only the first and last
			// section are trimmed to the visible indexes; sections between them are taken whole.
			int firstSectionIndex = displayData.GetSectionIndexContaining(valueIndexBefore);
			int lastSectionIndex = displayData.GetSectionIndexContaining(valueIndexAfter);

			List<DisplayPoints> returnList = new List<DisplayPoints>();

			if (firstSectionIndex != -1 && lastSectionIndex != -1)
			{
				for (int i = firstSectionIndex; i <= lastSectionIndex; i++)
				{
					DisplayDataSection section = displayData.GetSection(i);
					if (i != firstSectionIndex)
					{
						valueIndexBefore = section.StartIndex;
					}
					else
					{
						valueIndexBefore = effectiveIndexBefore;
					}
					if (i != lastSectionIndex)
					{
						valueIndexAfter = section.EndIndex;
					}
					else
					{
						valueIndexAfter = effectiveIndexAfter;
					}
					int valueCount = valueIndexAfter - valueIndexBefore + 1;
					float left = (float)Math.Round((displayData[valueIndexBefore].Time - display.Range.Start + offset) * timeScale);
					float displayLeft = displayRect.Left;
					float right = (float)Math.Round((displayData[valueIndexAfter].Time - display.Range.Start + offset) * timeScale);
					float sectionLeft = displayRect.Left + left;
					float sectionRight = displayRect.Left + right;
					
					//Maximum size of the output buffer
					PointF[] output = new PointF[(int)Math.Min(valueCount, 2 * Math.Max(Math.Min(displayRect.Width + 1, sectionRight - sectionLeft + 1), 2))];
					
					DisplayPoints displayPoints = new DisplayPoints(output);

					// When the visible span divided by 50 is smaller than the mean time between
					// samples (fewer than about 50 samples visible), lines get round anchor caps
					// that mark each sample.
					if (display.Range.Span / 50 < displayData.TimeSpan / displayData.Count)
						displayPoints.LineCap = LineCap.RoundAnchor;

					displayPoints.Color = displayData.Color;
					returnList.Add(displayPoints);

					// Points are filled only when the section starts at or left of the right edge
					// and the channel has samples.
					if (left + displayLeft <= displayRect.Right && displayData.Count != 0)
					{
						int pixelPosition = 0;
						int previousOffsetDb = -1;
						int outputIndex = -1;
						// editDone makes the first real sample open pair 0, even if its pixel
						// equals the starting previousOffsetDb of -1.
						bool editDone = true;

						int output_i = valueIndexBefore;

						for (int j = valueIndexBefore; j <= valueIndexAfter; j++)
						{
							double itemTime = displayData[j].Time;
							double offsetDb = ((itemTime - display.Range.Start + offset) * timeScale);
							// Samples that are not real are skipped entirely.
							if (displayData[j].IsReal)
							{
								// In direct mode the buffer length equals the sample count, so
								// each real sample is stored in order at its exact x.
								if (output.Length == valueCount)
								{
									output[output_i - valueIndexBefore] = 
										new PointF(displayRect.Left + (float)offsetDb, (float)(displayRect.Bottom - (displayData[j].Value - scaleMin) * valueScale));
									output_i++;
								}
								else
								{
									// In reduced mode, samples that round to the same pixel column
									// share one pair of slots, lmi and hmi.
									int pixelPos = (int)Math.Round(offsetDb);
									if (previousOffsetDb != pixelPos || editDone) outputIndex++;
									editDone = false;

									int lmi = 2 * outputIndex;
									int hmi = lmi + 1;

									if (lmi < output.Length && hmi < output.Length)
									{
										float y = (float)(displayRect.Bottom - (displayData[j].Value - scaleMin) * valueScale);
										float x = displayRect.Left + (int)Math.Round(offsetDb);
										PointF currentValue = new PointF(x, y);
										// The first sample of a new column fills both slots;
										// pixelPosition counts the pairs filled so far.
										if (previousOffsetDb != pixelPos)
										{
											output[lmi] = currentValue;
											output[hmi] = currentValue;
											pixelPosition += 1;

										}
										else
										{
											// Rising Edge
											if (output[lmi].Y == output[hmi].Y && output[hmi].Y != y
												|| (output[lmi].Y < output[hmi].Y && y > output[hmi].Y)
												|| (output[lmi].Y > output[hmi].Y && y < output[hmi].Y))
											{
												// Y grows downward. The second slot takes the new
												// sample when the pair is flat and the new y
												// differs, or when the new y goes further in the
												// direction the pair already runs.
												output[hmi] = currentValue;
											}
											//Falling Edge
											else if ((output[lmi].Y < output[hmi].Y && y < output[lmi].Y)
												|| (output[lmi].Y > output[hmi].Y && y > output[lmi].Y))
											{
												// When the new sample passes the first slot on the
												// opposite side, the old second point becomes the
												// first and the new sample becomes the second. The
												// column then still draws as one vertical stroke.
												output[lmi] = output[hmi];
												output[hmi] = currentValue;
											}
										}
										// Remembers this column so later samples in the same pixel
										// update its pair.
										previousOffsetDb = pixelPos;
									}
								}
								
							}
						}

						// Unused tail entries would otherwise stay at (0,0) and pull the line to
						// the origin, so they repeat the last filled point.
						if (output.Length != valueCount)
						{
							PointF lastPoint = output[(pixelPosition * 2) - 1];
							while ((pixelPosition * 2) < output.Length)
							{
								output[pixelPosition * 2] = lastPoint;
								output[pixelPosition * 2 + 1] = lastPoint;
								pixelPosition++;
							}
						}
						else if (output_i > valueIndexBefore)
						{
							// Same padding for direct mode: slots left empty by skipped samples
							// repeat the last stored point.
							PointF lastPoint = output[output_i - valueIndexBefore - 1];
							for (int k = output_i - valueIndexBefore; k < output.Length; k++)
								output[k] = lastPoint;
						}
					}
				}
			}

			return returnList;
		}
		/// <summary>
		/// Releases the pen and drops the cached points.
		/// </summary>
		public void Dispose()
		{
			m_pen.Dispose();
			m_points.Clear();
		}
	}
}
