/*
 * Draws a strip of outlined tabs, each with a text label and an optional image, laid end to end
 * across the control or, when docked left or right, down it, and reports which tab the mouse rests
 * over. Four parallel lists hold visibility, image, label and bounding rectangle per index. Add
 * appends to all four; ChangeImage, Rename and ChangeVisibility resize one tab and shift every
 * later rectangle by the same amount. Mouse moves record a pending tab and start the hover clock,
 * and its Stopping handler commits that index as HoverIndex and raises HoverIndexChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using com.Lorvabex.GenericLibrary.DisplaySupport.Util;
using com.Lorvabex.GenericLibrary.Tools;

namespace com.Lorvabex.GenericLibrary.Controls
{
	public class HoverStrip : UserControl
	{
		public event EventHandler HoverIndexChanged;
		#region Variables
		/// <summary>
		/// Entry i of each of these four lists describes the same tab, and Add is the only member
		/// that appends, adding to all four together so they stay the same length.
		/// </summary>
		List<bool> m_visibility = new List<bool>();
		List<Image> m_images = new List<Image>();
		List<string> m_tabs = new List<string>();
		List<Rectangle> m_bounds = new List<Rectangle>();
		/// <summary>
		/// Space added on each side of a measured label. Changing it through TabPadding only
		/// repaints, so it affects lengths measured afterwards by Add, Rename or ChangeVisibility.
		/// </summary>
		int tabPadding = 5;
		SolidBrush m_selectedTextBrush = new SolidBrush(SystemColors.WindowText);
		SolidBrush m_textBrush = new SolidBrush(SystemColors.GrayText);
		SolidBrush m_lightBrush = new SolidBrush(SystemColors.ControlLightLight);
		/// <summary>
		/// Committed hover tab, where -1 means none. It changes only through SetHoverTab.
		/// </summary>
		int m_hoverIndex = -1;
		EventClock m_hoverClock = new EventClock(true);
		/// <summary>
		/// Tab under the cursor as last seen by OnMouseMove, which the clock's Stopping handler
		/// later commits.
		/// </summary>
		int m_pendingHoverIndex = -1;
		/// <summary>
		/// Pixels reserved for a tab image. Add, Rename and ChangeVisibility make an imaged tab
		/// imageWidth + 2 longer than its text alone.
		/// </summary>
		int imageWidth = 14;
		#endregion Variables

		#region Constructors

		/// <summary>
		/// Configures the hover clock and subscribes to Stopping, which is the only place a pending
		/// hover from OnMouseMove becomes HoverIndex.
		/// </summary>
		public HoverStrip()
		{
			m_hoverClock.Interval = 50;
			m_hoverClock.EnableTimeLimit = true;
			m_hoverClock.TimeLimit = 500;
			m_hoverClock.Stopping += new EventHandler(m_hoverClock_Stopping);
		}

		/// <summary>
		/// The lambda reads m_pendingHoverIndex when Invoker runs it, not when Stopping fires, so
		/// it commits the latest value at that moment.
		/// </summary>
		void m_hoverClock_Stopping(object sender, EventArgs e)
		{
			Invoker.BeginExecute(new TaskCallback((Task, args) =>
				{
					SetHoverTab(m_pendingHoverIndex);
				}), new object[]{});
		}
		#endregion Constructors

		#region Events

		protected virtual void OnHoverIndexChanged(EventArgs args)
		{
			if (HoverIndexChanged != null)
				HoverIndexChanged(this, args);
		}

		/// <summary>
		/// Locks the strip's thickness to the font height plus 6: height when docked top, bottom or
		/// not docked, width when docked left or right. Fill keeps whatever size the layout gives.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (Dock == DockStyle.Bottom || Dock == DockStyle.Top || Dock == DockStyle.None)
			{
				Size = new Size(Size.Width, this.Font.Height + 6);
			}
			else if (Dock == DockStyle.Left || Dock == DockStyle.Right)
			{
				Size = new Size(this.Font.Height + 6, Size.Height);
			}
		}

		#endregion Events

		#region Public Methods

		/// <summary>
		/// The rectangle is computed before m_bounds grows, so GetBoundingRect places the new tab
		/// after the current last one. A hidden tab gets zero length but still takes an index.
		/// </summary>
		public void Add(string name, Image image, bool visibility)
		{
			m_visibility.Add(visibility);
			m_images.Add(image);
			m_tabs.Add(name);
			m_bounds.Add(GetBoundingRect(name, image, visibility));
			Invalidate();
		}

		/// <summary>
		/// diff is +imageWidth when an image is added to an imageless tab, -imageWidth when it is
		/// removed, and 0 when both or neither are null. With imageWidth 14, giving tab 1 of three
		/// an image widens tab 1 by 14 and moves tab 2 by 14.
		/// </summary>
		public void ChangeImage(int i, Image image)
		{
			int diff = 0;
			if (m_images[i] == null && image != null)
				diff = imageWidth;
			else if (m_images[i] != null && image == null)
				diff = -imageWidth;

			m_images[i] = image;
			// A hidden tab has zero length, so only the stored image changes and the layout is
			// left alone.
			if (m_visibility[i] == false)
				return;

			if (diff != 0)
			{
				// Tab i grows along the strip's axis (Height when docked left or right, Width
				// otherwise), and every later tab shifts by the same diff.
				for (int j = i; j < m_bounds.Count; j++)
				{
					Rectangle rect = m_bounds[j];
					if (Dock == DockStyle.Left || Dock == DockStyle.Right)
					{
						if (j == i)
							rect.Height = rect.Height + diff;
						else
							rect.Y = rect.Y + diff;
					}
					else
					{
						if (j == i)
							rect.Width= rect.Width + diff;
						else
							rect.X = rect.X + diff;
					}

					m_bounds[j] = rect;
				}
			}
			Invalidate();
		}

		/// <summary>
		/// Re-measures the label with the same formula as GetBoundingRect, and diff is the new
		/// length minus the old one. For example, old length 60 and new text 40 wide with padding 5
		/// give 50, so diff is -10 and later tabs move 10 back.
		/// </summary>
		public void Rename(int i, string name)
		{
			m_tabs[i] = name;
			// The label is stored for when the tab is shown again, but a hidden tab keeps its zero
			// length.
			if (m_visibility[i] == false)
				return;

			Rectangle newBounds = m_bounds[i];
			Graphics g = CreateGraphics();
			int width = (int)Math.Round (g.MeasureString(name, Font).Width) + 2 * tabPadding;
			if (m_images[i] != null)
				width += imageWidth + 2;
			g.Dispose();

			int diff = width - newBounds.Width;
			if (Dock == DockStyle.Left || Dock == DockStyle.Right)
				diff = width - newBounds.Height;
            for (int j = i; j < m_bounds.Count; j++)
            {
                newBounds = m_bounds[j];
                if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                {
                    if (j == i)
                        newBounds.Height = newBounds.Height + diff;
                    else
                        newBounds.Y = newBounds.Y + diff;
                }
                else
                {
                    if (j == i)
                        newBounds.Width = newBounds.Width + diff;
                    else
                        newBounds.X = newBounds.X + diff;
                }

                m_bounds[j] = newBounds;
            }
			Invalidate();
		}

		/// <summary>
		/// Hiding gives a length of 0, so diff is minus the current length and later tabs close the
		/// gap. Showing measures the tab as Rename does and pushes later tabs out.
		/// </summary>
		public void ChangeVisibility(int i, bool visibility)
		{
			m_visibility[i] = visibility;
			Rectangle newBounds = m_bounds[i];
			
			Graphics g = CreateGraphics();
			int width = 0;
			if (visibility == true)
			{
				width = (int)Math.Round(g.MeasureString(m_tabs[i], Font).Width) + 2 * tabPadding;
				if (m_images[i] != null)
					width += imageWidth + 2;
			}
			g.Dispose();

			int diff = width - newBounds.Width;
			if (Dock == DockStyle.Left || Dock == DockStyle.Right)
				diff = width - newBounds.Height;
			for (int j = i; j < m_bounds.Count; j++)
			{
				newBounds = m_bounds[j];
				if (Dock == DockStyle.Left || Dock == DockStyle.Right)
				{
					if (j == i)
						newBounds.Height = newBounds.Height + diff;
					else
						newBounds.Y = newBounds.Y + diff;
				}
				else
				{
					if (j == i)
						newBounds.Width = newBounds.Width + diff;
					else
						newBounds.X = newBounds.X + diff;
				}

				m_bounds[j] = newBounds;
			}

			Invalidate();
		}

		/// <summary>
		/// Places a new tab right after the last stored rectangle, or at the DisplayRectangle's
		/// leading edge when none exist, spanning the control's full thickness. For example, when
		/// docked top with the last tab's Right at 120 and length 50, the result spans 120 to 170.
		/// The layout axis follows Dock at the time of the call.
		/// </summary>
		private Rectangle GetBoundingRect(string name, Image image, bool visibility)
		{
			Graphics g = CreateGraphics();
			int width = 0;
			if(visibility == true)
			{
				width = (int)Math.Round(g.MeasureString(name, Font).Width) + 2 * tabPadding;
				if (image != null)
					width += imageWidth + 2;
			}
			g.Dispose();

			if (Dock == DockStyle.Left || Dock == DockStyle.Right)
			{
				int top = DisplayRectangle.Top;
				if(m_bounds.Count > 0)
				{
					Rectangle r = m_bounds[m_bounds.Count - 1];
					top = r.Bottom;
				}
				return Rectangle.FromLTRB(DisplayRectangle.Left, top, DisplayRectangle.Right, top + width);
			}
			else
			{
				int left = DisplayRectangle.Left;
				if (m_bounds.Count > 0)
				{
					Rectangle r = m_bounds[m_bounds.Count - 1];
					left = r.Right;
				}
				return Rectangle.FromLTRB(left, DisplayRectangle.Top, left + width, DisplayRectangle.Bottom);
			}
		}

		/// <summary>
		/// Returns the stored rectangle, which for a hidden tab has zero length.
		/// </summary>
		public Rectangle GetBoundingRect(int index)
		{
            return m_bounds[index];
		}
        
		#endregion Public Methods

		#region Mouse Moves

		/// <summary>
		/// Uses the current cursor position converted to client coordinates rather than e.Location.
		/// The first containing rectangle wins, and index is advanced before the test so it matches
		/// the list position. A new pending index starts the clock only if it is not already
		/// running.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			int index = -1;
			bool region = false;
			foreach (Rectangle bounds in m_bounds)
			{
				index++;
				// Check that the mouse is in this hover region.
				Point p = this.PointToClient(System.Windows.Forms.Control.MousePosition);
				if (bounds.Contains(p))
				{
					if (index != m_pendingHoverIndex)
					{
						m_pendingHoverIndex = index;
						if (!m_hoverClock.IsRunning)
							m_hoverClock.Start();
					}
					region = true;
					break;
				}
			}

			// Outside every tab the clock is stopped, but m_pendingHoverIndex keeps its last
			// value.
			if (!region && m_hoverClock.IsRunning)
				m_hoverClock.Stop();
		}

		/// <summary>
		/// Leaving clears the pending and committed hover at once, without waiting for the clock.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
            if (m_hoverClock.IsRunning)
                m_hoverClock.Stop();
            m_pendingHoverIndex = -1;
			SetHoverTab(-1);
		}

		/// <summary>
		/// Raises HoverIndexChanged and repaints only on a real change, so committing the same
		/// index again does nothing.
		/// </summary>
		private void SetHoverTab(int index)
		{
			if (m_hoverIndex != index)
			{
				m_hoverIndex = index;
				OnHoverIndexChanged(new EventArgs());
				Invalidate();
			}
		}
		
		#endregion Mouse Moves

		#region Public Properties

		public int HoverIndex
		{
			get { return m_hoverIndex; }
		}

		public int TabPadding
		{
			get { return tabPadding;}
			set
			{
				if (tabPadding != value)
				{
					tabPadding = value;
					Invalidate();
				}
			}
		}

		#endregion Public Properties

		#region Paint Methods

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			DrawTabs(e);
		}
        
		/// <summary>
		/// Draws only visible tabs, with index walking the parallel lists alongside m_bounds. Each
		/// outline is nudged 2 pixels according to Dock. Text is centered and trimmed with an
		/// ellipsis.
		/// </summary>
		private void DrawTabs(PaintEventArgs args)
		{
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
			int index = 0;
			foreach (Rectangle bounds in m_bounds)
			{
				if(m_visibility[index] == true)
				{
					Rectangle newBounds = bounds;
					if (Dock == DockStyle.Bottom || Dock == DockStyle.None)
						newBounds.Offset(0, 2);
					else if (Dock == DockStyle.Left)
						newBounds.Offset(-2, 0);
					else if (Dock == DockStyle.Right)
						newBounds.Offset(2, 0);
					else if (Dock == DockStyle.Top)
						newBounds.Offset(0, -2);
					Utilities.DrawRoundRect(args.Graphics, Pens.DarkGray, newBounds, 0.21f);

					Rectangle textBounds = Rectangle.FromLTRB(bounds.Left, bounds.Top, bounds.Left + bounds.Width, bounds.Top + bounds.Height + 2);
					if (m_images[index] != null)
					{
						textBounds.X += imageWidth;
						textBounds.Width -= imageWidth;
					}

					// For vertical docking the text box is built with width and height swapped,
					// and the Graphics is translated and rotated 90 degrees about the box's corner
					// so the label runs along the tab. ResetTransform keeps that rotation off the
					// image and off later tabs.
					if (Dock == DockStyle.Left || Dock == DockStyle.Right)
					{
						textBounds = Rectangle.FromLTRB(bounds.Left, bounds.Top, bounds.Left + bounds.Height, bounds.Top + bounds.Width);
						if (m_images[index] != null)
						{
							textBounds.Y += imageWidth;
							textBounds.Width -= imageWidth;
						}
						if (Dock == DockStyle.Right)
							textBounds.Height += 5;
						Matrix m = new Matrix();
						m.Translate(textBounds.Height, 0);
						m.RotateAt(90, textBounds.Location);
						args.Graphics.Transform = m;
					}
					args.Graphics.DrawString(m_tabs[index], Font, m_selectedTextBrush, textBounds, format);
					args.Graphics.ResetTransform();

					// The image sits 5 pixels from the outline's leading edge and is centered
					// across the strip's thickness.
					if (m_images[index] != null)
					{
						Rectangle imageRect = Rectangle.FromLTRB(newBounds.Left + 5, newBounds.Top + (newBounds.Height - imageWidth) / 2 - 1, newBounds.Left + 5 + imageWidth, newBounds.Top + (newBounds.Height - imageWidth) / 2 + imageWidth - 1);
						if (Dock == DockStyle.Left || Dock == DockStyle.Right)
							imageRect = Rectangle.FromLTRB(newBounds.Left + (newBounds.Width - imageWidth) / 2, newBounds.Top + 5, newBounds.Left + (newBounds.Width - imageWidth) / 2 + imageWidth, newBounds.Top + 5 + imageWidth);
						args.Graphics.DrawImage(m_images[index], imageRect);
					}
				}
				index++;
			}
		}
        #endregion Paint Methods
        /// <summary>
        /// Releases the hover clock and the three brushes this control creates.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            m_hoverClock.Dispose();
            m_selectedTextBrush.Dispose();
            m_textBrush.Dispose();
            m_lightBrush.Dispose();
        }
	}
}
