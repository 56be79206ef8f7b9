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
		List<bool> m_visibility = new List<bool>();
		List<Image> m_images = new List<Image>();
		List<string> m_tabs = new List<string>();
		List<Rectangle> m_bounds = new List<Rectangle>();
		int tabPadding = 5;
		SolidBrush m_selectedTextBrush = new SolidBrush(SystemColors.WindowText);
		SolidBrush m_textBrush = new SolidBrush(SystemColors.GrayText);
		SolidBrush m_lightBrush = new SolidBrush(SystemColors.ControlLightLight);
		int m_hoverIndex = -1;
		EventClock sw = new EventClock(true);
		int temp_index = -1;
		int imageWith = 14;
		#endregion Variables

		#region Constructors

		public HoverStrip()
		{
			sw.Interval = 50;
			sw.EnableTimeLimit = true;
			sw.TimeLimit = 500;
			sw.Stopping += new EventHandler(sw_Stopping);
		}

		void sw_Stopping(object sender, EventArgs e)
		{
			Invoker.BeginExecute(new TaskCallback((Task, args) =>
				{
					SetHoverTab(temp_index);
				}), new object[]{});
		}
		#endregion Constructors

		#region Events

		protected virtual void OnHoverIndexChanged(EventArgs args)
		{
			if (HoverIndexChanged != null)
				HoverIndexChanged(this, args);
		}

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

		public void Add(string name, Image image, bool visibility)
		{
			m_visibility.Add(visibility);
			m_images.Add(image);
			m_tabs.Add(name);
			m_bounds.Add(GetBoundingRect(name, image, visibility));
			Invalidate();
		}

		public void ChangeImage(int i, Image image)
		{
			int diff = 0;
			if (m_images[i] == null && image != null)
				diff = imageWith;
			else if (m_images[i] != null && image == null)
				diff = -imageWith;

			m_images[i] = image;
			if (m_visibility[i] == false)
				return;

			if (diff != 0)
			{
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

		public void Rename(int i, string name)
		{
			m_tabs[i] = name;
			if (m_visibility[i] == false)
				return;

			Rectangle newBounds = m_bounds[i];
			Graphics g = CreateGraphics();
			int width = (int)Math.Round (g.MeasureString(name, Font).Width) + 2 * tabPadding;
			if (m_images[i] != null)
				width += imageWith + 2;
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
					width += imageWith + 2;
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

		private Rectangle GetBoundingRect(string name, Image image, bool visibility)
		{
			Graphics g = CreateGraphics();
			int width = 0;
			if(visibility == true)
			{
				width = (int)Math.Round(g.MeasureString(name, Font).Width) + 2 * tabPadding;
				if (image != null)
					width += imageWith + 2;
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

		public Rectangle GetBoundingRect(int index)
		{
            return m_bounds[index];
		}
        
		#endregion Public Methods

		#region Mouse Moves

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
					if (index != temp_index)
					{
						temp_index = index;
						if (!sw.IsRunning)
							sw.Start();
					}
					region = true;
					break;
				}
			}

			if (!region && sw.IsRunning)
				sw.Stop();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
            if (sw.IsRunning)
                sw.Stop();
            temp_index = -1;
			SetHoverTab(-1);
		}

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
						textBounds.X += imageWith;
						textBounds.Width -= imageWith;
					}

					if (Dock == DockStyle.Left || Dock == DockStyle.Right)
					{
						textBounds = Rectangle.FromLTRB(bounds.Left, bounds.Top, bounds.Left + bounds.Height, bounds.Top + bounds.Width);
						if (m_images[index] != null)
						{
							textBounds.Y += imageWith;
							textBounds.Width -= imageWith;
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

					if (m_images[index] != null)
					{
						Rectangle imageRect = Rectangle.FromLTRB(newBounds.Left + 5, newBounds.Top + (newBounds.Height - imageWith) / 2 - 1, newBounds.Left + 5 + imageWith, newBounds.Top + (newBounds.Height - imageWith) / 2 + imageWith - 1);
						if (Dock == DockStyle.Left || Dock == DockStyle.Right)
							imageRect = Rectangle.FromLTRB(newBounds.Left + (newBounds.Width - imageWith) / 2, newBounds.Top + 5, newBounds.Left + (newBounds.Width - imageWith) / 2 + imageWith, newBounds.Top + 5 + imageWith);
						args.Graphics.DrawImage(m_images[index], imageRect);
					}
				}
				index++;
			}
		}
        #endregion Paint Methods
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            sw.Dispose();
            m_selectedTextBrush.Dispose();
            m_textBrush.Dispose();
            m_lightBrush.Dispose();
        }
	}
}
