/*
 * Draws draggable vertical split markers over a trace and keeps their times in a list. On each
 * mouse move the cursor is checked against every split. Mouse-down over a split starts a drag, and
 * later moves rewrite that split's time. Mouse-up raises SplitsChanged once if the drag changed
 * anything. The context menu and the public members add, remove, clear or replace splits, each
 * raising SplitsChanged and asking for a quick repaint. The paint override shades the data area
 * and draws each split.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using com.Lorvabex.DataLogViewer.Resources;

#endregion

namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
	internal class SelectorTrace : Trace
	{
		public event EventHandler SplitsChanged;

		private List<double> m_splits = new List<double>();

		private SolidBrush m_brush;
		private Pen m_pen;

		/// <summary>
		/// Index into m_splits of the split under the cursor, or -1 when none; the hit test in
		/// OnMouseMove sets it and OnMouseDown reads it.
		/// </summary>
		private int m_overSplitIndex = -1;

		private bool m_mouseDown = false;

		public SelectorTrace()
		{
			m_brush = new SolidBrush(Color.FromArgb(100, Color.White));
			m_pen = new Pen(Color.FromArgb(255, Color.Black), 3f);
		}

		/// <summary>
		/// Set while a drag moves a split, so that OnMouseUp raises SplitsChanged once per drag
		/// instead of on every move.
		/// </summary>
		private bool splitChanged;

		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point position = e.Location;
			// Shifts the point into display-rectangle coordinates before it is compared with split
			// positions.
			position.Offset(-DisplayRectangle.Location.X, -DisplayRectangle.Location.Y);
			// While dragging, the hovered split follows the mouse and the hit test is skipped, so
			// a fast move does not lose the split being dragged.
			if(m_overSplitIndex != -1 && m_mouseDown)
			{
				splitChanged = true;
				m_splits[m_overSplitIndex] = GetTimeAt(e.Location);
				InvalidateQuick();
				return;
			}
			foreach(double split in m_splits)
			{
				float x = GetPositionAt(split);
				// A split counts as hovered when the mouse is strictly within 2 pixels of it; for
				// a split at x = 100 that means X of 99, 100 or 101.
				if(position.X > x - 2 && position.X < x + 2)
				{
					m_overSplitIndex = m_splits.IndexOf(split);
					Cursor = Cursors.VSplit;
					return;
				}
			}
			// Nothing is hovered, so the base class handles the move.
			m_overSplitIndex = -1;
			base.OnMouseMove(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A press over a split starts a drag and does not reach the base class.
			if(m_overSplitIndex != -1)
			{
				m_mouseDown = true;
				return;
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			m_mouseDown = false;
			if(splitChanged)
			{
				if(SplitsChanged != null)
				{
					SplitsChanged(this, EventArgs.Empty);
				}
				splitChanged = false;
			}
			base.OnMouseUp(e);
		}

		protected override void OnPaintCanvas(PaintEventArgs e)
		{
			base.OnPaintCanvas(e);
			Rectangle clipRectangle = GetDataRectangle(CanvasRectangle);
			// The shaded area covers the data rectangle, the info rectangle's height plus 4 pixels
			// below it, and one extra pixel of width.
			clipRectangle.Height = clipRectangle.Height + GetInfoRectangle(CanvasRectangle).Height + 4;
			clipRectangle.Width = clipRectangle.Width + 1;
			e.Graphics.SetClip(clipRectangle);

			float xPos = 0;

			// The fill is drawn without anti-aliasing and the split lines with it.
			e.Graphics.SmoothingMode = SmoothingMode.None;
			e.Graphics.FillRectangle(m_brush, clipRectangle);
			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
			foreach(double split in m_splits)
			{
				xPos = GetPositionAt(split);
				e.Graphics.DrawLine(m_pen, xPos, clipRectangle.Top - 1, xPos, (float)clipRectangle.Bottom);
				// Around the 3-pixel opaque line, pairs of 1-pixel lines at 2, 3 and 4 pixels on
				// either side fade with alpha 120, 70 and 20.
				m_pen.Width = 1;
				m_pen.Color = Color.FromArgb(120, Color.Black);
				e.Graphics.DrawLine(m_pen, xPos + 2, clipRectangle.Top - 1, xPos + 2, (float)clipRectangle.Bottom);
				e.Graphics.DrawLine(m_pen, xPos - 2, clipRectangle.Top - 1, xPos - 2, (float)clipRectangle.Bottom);
				m_pen.Color = Color.FromArgb(70, Color.Black);
				e.Graphics.DrawLine(m_pen, xPos + 3, clipRectangle.Top - 1, xPos + 3, (float)clipRectangle.Bottom);
				e.Graphics.DrawLine(m_pen, xPos - 3, clipRectangle.Top - 1, xPos - 3, (float)clipRectangle.Bottom);
				m_pen.Color = Color.FromArgb(20, Color.Black);
				e.Graphics.DrawLine(m_pen, xPos + 4, clipRectangle.Top - 1, xPos + 4, (float)clipRectangle.Bottom);
				e.Graphics.DrawLine(m_pen, xPos - 4, clipRectangle.Top - 1, xPos - 4, (float)clipRectangle.Bottom);
				// Restores the shared pen so the next split, and the next paint, start with the
				// 3-pixel opaque line.
				m_pen.Width = 3;
				m_pen.Color = Color.FromArgb(255, Color.Black);
			}
		}

		protected override ContextMenuStrip SetUpMenus()
		{
			ContextMenuStrip menu = new ContextMenuStrip();

			ToolStripMenuItem menuItem = new ToolStripMenuItem(Strings.Split);
			menuItem.Click += new EventHandler(addSplitMenuItem_Click);
			menu.Items.Add(menuItem);

			menu.Items.Add(new ToolStripSeparator());
			menuItem = new ToolStripMenuItem(Strings.ClearSplits);
			menuItem.Click += new EventHandler(clearSplitMenuItem_Click);
			menu.Items.Add(menuItem);

			return menu;
		}

		private void clearSplitMenuItem_Click(object sender, EventArgs e)
		{
			ClearSplits();
		}

		private void addSplitMenuItem_Click(object sender, EventArgs e)
		{
			// A zero-span selection gives one split at its start; otherwise both ends get a split.
			AddSplit(Selection.Start);
			if(Selection.Span != 0)
				AddSplit(Selection.End);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			m_brush.Dispose();
			m_pen.Dispose();
		}

		#region Public Properties

		public void AddSplit(double time)
		{
			// Times of zero or below are ignored and raise no event.
			if(time <= 0)
				return;
			{
				m_splits.Add(time);
				if(SplitsChanged != null)
				{
					SplitsChanged(this, EventArgs.Empty);
				}
				InvalidateQuick();
			}
		}

		public void RemoveSplit(double split)
		{
			// SplitsChanged fires and a repaint is requested even when the value was not in the
			// list.
			m_splits.Remove(split);
			if(SplitsChanged != null)
			{
				SplitsChanged(this, EventArgs.Empty);
			}
			InvalidateQuick();
		}

		public void ClearSplits()
		{
			m_splits.Clear();
			if(SplitsChanged != null)
			{
				SplitsChanged(this, EventArgs.Empty);
			}
			InvalidateQuick();
		}

		public double[] SplitTimes
		{
			get
			{
				// Returns a new array, so changing it does not move any split.
				return m_splits.ToArray();
			}
			set
			{
				// A null value just clears all splits; the values given are added with no check
				// for zero or negative times.
				m_splits.Clear();
				if(value != null)
				{
					m_splits.AddRange(value);
				}
				if(SplitsChanged != null)
				{
					SplitsChanged(this, EventArgs.Empty);
				}
				InvalidateQuick();
			}
		}

		#endregion
	}
}
