/*
 * Draws the key that lists each channel of a trace data model as a coloured row with an eye icon,
 * value, maximum, minimum and average icons, and the numbers beside them. The row graphics are
 * drawn into a cached 24-bit bitmap, which is redrawn only when the key rectangle, the model's
 * selected item or the font changes, or Invalidate is called. The value texts are drawn straight
 * onto the target Graphics on every Paint, because the value at the selection time can change
 * without any of those. Paint drives the sequence: it resizes the bitmap through
 * SetBackBufferSize, repaints it through PaintBackBuffer when needed, draws it, and then calls
 * PaintOverlayText.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.DataLogViewer.SwfUI.Interfaces;
using com.Lorvabex.DataLogViewer.Util;

namespace com.Lorvabex.DataLogViewer.SwfUI.Renderers
{
	/// <summary>
	/// One instance keeps one back buffer plus brushes and a pen that are recoloured for each row,
	/// not allocated on each paint.
	/// </summary>
	class DataModelRenderer : IRenderer
	{
		Bitmap m_bitmap;
		DisplayData m_selectedData;
		Font m_labelFont, m_infoLabelFont;
		/// <summary>
		/// Horizontal shift in pixels of the selected row; negative moves it left. The bitmap is
		/// widened by its magnitude plus one and drawn that far left of the key rectangle, so the
		/// shifted row still fits.
		/// </summary>
		int m_selectionOffset = -5;
		RenderStyle m_renderStyle = RenderStyle.Screen;

		/// <summary>
		/// Key rectangle the bitmap was last sized for; Paint compares against it to decide whether
		/// to resize and repaint.
		/// </summary>
		Rectangle m_prevPaintRect = Rectangle.Empty;
		/// <summary>
		/// Starts true so the first Paint fills the back buffer.
		/// </summary>
		bool m_invalid = true;

		SolidBrush m_textBrush = new SolidBrush(Color.Black);
		SolidBrush itemBackBrush = new SolidBrush(Color.White);
		Pen itemBorderPen = new Pen(Color.Gray);

		public DataModelRenderer()
		{
			SetFont(SystemFonts.DefaultFont);
		}

		public void SetFont(Font font)
		{
			m_infoLabelFont = font;
			// Selected rows use a bold copy of the given font, but every row's height comes from
			// the regular font.
			m_labelFont = new Font(m_infoLabelFont, FontStyle.Bold);

			// Label widths and row heights depend on the font, so the cached rows must be redrawn.
			Invalidate();
		}

		public void Invalidate()
		{
			m_invalid = true;
		}

		void SetBackBufferSize(Rectangle rect)
		{
			if (m_bitmap != null) m_bitmap.Dispose();

			// Example: a 200 x 60 key gives a 206 x 60 bitmap, and the extra columns hold the
			// left-shifted selected row. Math.Max keeps both sides at least 1 for an empty
			// rectangle.
			m_bitmap = new Bitmap(Math.Max(rect.Width - m_selectionOffset + 1, 1), Math.Max(rect.Height, 1),
				System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			m_prevPaintRect = rect;
		}

		/// <summary>
		/// Redraws every row in bitmap coordinates, where x = 5 is the key rectangle's left edge.
		/// Rows stack upward from the bottom: item j starts at y = Height - (j + 1) * (fontHeight +
		/// 3) and is one font height plus one pixel tall, which leaves gaps between rows. Nothing
		/// is cleared or drawn when the model is null.
		/// </summary>
		private void PaintBackBuffer(object control)
		{
			IKeyControl keyControl = control as IKeyControl;
			IDataDisplayControl dataControl = control as IDataDisplayControl;
			SwfUI.Models.TraceDataModel model = dataControl.Data;
			
			Graphics bg = Graphics.FromImage(m_bitmap);
			if (model != null)
			{
				if (m_renderStyle == RenderStyle.Screen)
				{
					bg.Clear(dataControl.BackColor);
					m_textBrush.Color = Color.Black;
				}
				else if (m_renderStyle == RenderStyle.Hardcopy)
				{
					bg.Clear(System.Drawing.Color.White);
					m_textBrush.Color = Color.White;
				}

				// Column starts are measured back from the bitmap's right edge. Example: key width
				// 200 and every column 40 wide give value 45, max 85, min 125 and avg 165 in
				// bitmap x. Once the bitmap is drawn 5 pixels left, these land at Right - 160,
				// -120, -80 and -40, where PaintOverlayText puts the texts.
				int valueLeft = m_prevPaintRect.Width - m_selectionOffset - keyControl.ValueColumnWidth - keyControl.MaximumValueColumnWidth - keyControl.MinimumValueColumnWidth - keyControl.AverageValueColumnWidth;

				int maxLeft = m_prevPaintRect.Width - m_selectionOffset - keyControl.MaximumValueColumnWidth - keyControl.MinimumValueColumnWidth - keyControl.AverageValueColumnWidth;
				int minLeft = m_prevPaintRect.Width - m_selectionOffset - keyControl.MinimumValueColumnWidth - keyControl.AverageValueColumnWidth;
				int avgLeft = m_prevPaintRect.Width - m_selectionOffset - keyControl.AverageValueColumnWidth;

				int j = 0;

				// The default positions are saved so that a label which pushes its columns right
				// affects only its own row.
				int currentValueLeft = valueLeft;
				int currentMaxLeft = maxLeft, currentMinLeft = minLeft, currentAvgLeft = avgLeft;

				foreach (DisplayData dd in model)
				{
					valueLeft = currentValueLeft;
					maxLeft = currentMaxLeft;
					minLeft = currentMinLeft;
					avgLeft = currentAvgLeft;
					int itemHeight = m_infoLabelFont.Height;
					RectangleF lrect = new RectangleF(-m_selectionOffset, m_prevPaintRect.Height - (j + 1) * (itemHeight + 3),
						m_prevPaintRect.Width, itemHeight + 1);
					int leftOffset = 0;
					// The selected row is shifted only when there is more than one item.
					// leftOffset then becomes -5 and is added to the column positions, so the
					// icons move with the row.
					if (dd == model.SelectedData && model.Count > 1)
					{
						lrect.Offset(m_selectionOffset, 0);
						leftOffset = m_selectionOffset;
					}

					if (m_renderStyle == RenderStyle.Screen)
					{
						itemBackBrush.Color = dd.Color;
						itemBorderPen.Color = Color.FromArgb(100, dd.Color);
					}
					else if (m_renderStyle == RenderStyle.Hardcopy)
					{
						// For hardcopy, row colours are inverted through ColorModifier; the fill
						// keeps the channel's alpha and the border uses alpha 100.
						itemBackBrush.Color = ColorModifier.Invert(dd.Color.A, dd.Color);
						itemBorderPen.Color = ColorModifier.Invert(100, dd.Color);
					}

					string name = Core.ChannelInformation.DisplayName(dd.ChannelInformation, dd.SubLog);

					SizeF labelSize;
					// A selected label is measured in the bold font, which is wider.
					if (dd == model.SelectedData)
					{
						labelSize = bg.MeasureString(name, m_labelFont);
					}
					else
					{
						labelSize = bg.MeasureString(name, m_infoLabelFont);
					}

					// When the label plus a 50-pixel margin would reach the value column, the four
					// columns are laid out after the label, one column width apart, and may then
					// run past the right edge. Example: a 120-wide label at left 5 moves valueLeft
					// to 175.
					if (valueLeft <= lrect.Left + 50 + labelSize.Width - leftOffset)
					{
						valueLeft = (int)Math.Round(lrect.Left) + 50 + (int)Math.Round(labelSize.Width) - leftOffset;

						maxLeft = valueLeft + keyControl.ValueColumnWidth;
						minLeft = maxLeft + keyControl.MaximumValueColumnWidth;
						avgLeft = minLeft + keyControl.MinimumValueColumnWidth;
					}

					if (dd == model.SelectedData && model.Count > 1)
					{
						DrawItem(bg, lrect, dd == model.SelectedData, model.GetVisibility(dd),
							name, m_labelFont, valueLeft + leftOffset, maxLeft + leftOffset, minLeft + leftOffset, avgLeft + leftOffset);
					}
					else
					{
						DrawItem(bg, lrect, dd == model.SelectedData, model.GetVisibility(dd),
							name, m_infoLabelFont, valueLeft + leftOffset, maxLeft + leftOffset, minLeft + leftOffset, avgLeft + leftOffset);
					}
					j++;
				}
			}
		}

		/// <summary>
		/// Draws the value texts in control coordinates, using the same column rules as
		/// PaintBackBuffer but measured from m_prevPaintRect.Right, so they line up with the icons
		/// in the drawn bitmap. Rows are placed from the top with index Count - 1 - j, so the first
		/// item is lowest, as in the back buffer.
		/// </summary>
		void PaintOverlayText(Graphics g, object control)
		{
			IKeyControl keyControl = control as IKeyControl;
			ISelectionControl selectionControl = control as ISelectionControl;
			IDataDisplayControl dataControl = control as IDataDisplayControl;

			if (m_renderStyle == RenderStyle.Screen)
			{
				m_textBrush.Color = Color.Black;
			}
			else if (m_renderStyle == RenderStyle.Hardcopy)
			{
				m_textBrush.Color = Color.White;
			}
			
			SwfUI.Models.TraceDataModel model = selectionControl.Data;
			Rectangle lrect = m_prevPaintRect;

			int j = 0;

			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

			int valueLeft = m_prevPaintRect.Right - keyControl.ValueColumnWidth - keyControl.MaximumValueColumnWidth - keyControl.MinimumValueColumnWidth - keyControl.AverageValueColumnWidth;
			int maxLeft = m_prevPaintRect.Right - keyControl.MaximumValueColumnWidth - keyControl.MinimumValueColumnWidth - keyControl.AverageValueColumnWidth;
			int minLeft = m_prevPaintRect.Right - keyControl.MinimumValueColumnWidth - keyControl.AverageValueColumnWidth;
			int avgLeft = m_prevPaintRect.Right - keyControl.AverageValueColumnWidth;
			int currentValueLeft = valueLeft;
			int currentMaxLeft = maxLeft, currentMinLeft = minLeft, currentAvgLeft = avgLeft;
			foreach (DisplayData dd in model)
			{
				valueLeft = currentValueLeft;
				maxLeft = currentMaxLeft;
				minLeft = currentMinLeft;
				avgLeft = currentAvgLeft;

				string name = Core.ChannelInformation.DisplayName(dd.ChannelInformation, dd.SubLog);

				SizeF labelSize;
				if (dd == model.SelectedData)
				{
					labelSize = g.MeasureString(name, m_labelFont);
				}
				else
				{
					labelSize = g.MeasureString(name, m_infoLabelFont);
				}

				// Same label-overflow rule as the back buffer but without leftOffset; DrawItemText
				// applies the selected row's shift instead.
				if (valueLeft <= lrect.Left + 50 + labelSize.Width)
				{
					valueLeft = lrect.Left + 50 + (int)Math.Round(labelSize.Width);

					maxLeft = valueLeft + keyControl.ValueColumnWidth;
					minLeft = maxLeft + keyControl.MaximumValueColumnWidth;
					avgLeft = minLeft + keyControl.MinimumValueColumnWidth;
				}

				ChannelInformation ci = dd.ChannelInformation;

				int itemHeight = m_infoLabelFont.Height;
				RectangleF lItemRect = new RectangleF(lrect.Left, lrect.Top + (model.Count - 1 - j) * (itemHeight + 3),
					lrect.Width, itemHeight + 3);

				double offset = 0;
				// With offsets enabled, the sub-log's offset is subtracted from the selection
				// time, so the sample is looked up in the log's own time.
				if (dataControl.EnableOffset)
				{
					offset = dd.SubLog.Offset;
				}

				// Values are rounded to int before ChannelInformation turns them into text; a
				// missing sample, maximum or minimum shows Strings.NoValue.
				DataValue val = dd.GetValue(selectionControl.Selection.Value - offset);
				string currentSelectionValue = Strings.NoValue;
				if (val != null)
					currentSelectionValue = ci.GetConvertedValue((int)Math.Round(val.Value));

				val = dd.MaximumPoint;
				string max = Strings.NoValue;
				if (val != null)
					max = ci.GetConvertedValue((int)Math.Round(val.Value));

				val = dd.MinimumPoint;
				string min = Strings.NoValue;
				if (val != null)
					min = ci.GetConvertedValue((int)Math.Round(val.Value));

				string avg = Strings.NoValue;
				// The average has no missing case and is always converted.
				avg = ci.GetConvertedValue((int)Math.Round(dd.Average));

				DrawItemText(g, lItemRect, dd == model.SelectedData && model.Count > 1,
					currentSelectionValue, max, min, avg,
					valueLeft, maxLeft, minLeft, avgLeft);
				j++;
			}
		}
		/// <summary>
		/// Draws one row in this order: channel-colour fill, a light-to-dark horizontal gradient on
		/// unselected rows, a dim gray border overdrawn by a translucent channel-colour border,
		/// square icons that each end just left of their column start, the eye or no-eye icon at
		/// the far left for visibility, and finally the name.
		/// </summary>
		void DrawItem(Graphics g, RectangleF lrect, bool selected, bool visible, string name, Font font, int valueLeft, int maxLeft, int minLeft, int avgLeft)
		{
			// Icons are (height - 2) pixels square and sit one pixel below the row top.
			float imageSize = lrect.Height - 1;
			LinearGradientBrush gb = new LinearGradientBrush(lrect, Color.FromArgb(120, Color.White), Color.FromArgb(50, Color.Black), LinearGradientMode.Horizontal);

			g.SmoothingMode = SmoothingMode.HighQuality;
			g.FillRectangle(itemBackBrush, lrect);
			if (!selected)
			{
				g.FillRectangle(gb, lrect);
			}

			g.DrawRectangle(Pens.DimGray, Rectangle.Round(lrect));
			g.DrawRectangle(itemBorderPen, Rectangle.Round(lrect));

			if (m_renderStyle == RenderStyle.Hardcopy)
			{
				g.DrawImage(Images.InvPoint, valueLeft - (imageSize - 1), lrect.Top + 1, imageSize - 1, imageSize - 1);
				g.DrawImage(Images.InvMaxValue, maxLeft - (imageSize - 1), lrect.Top + 1, imageSize - 1, imageSize - 1);
				g.DrawImage(Images.InvMinValue, minLeft - (imageSize - 1), lrect.Top + 1, imageSize - 1, imageSize - 1);
				g.DrawImage(Images.InvAverage, avgLeft - (imageSize - 1), lrect.Top + 1, imageSize - 1, imageSize - 1);

				if (visible)
				{
					g.DrawImage(Images.InvEye, lrect.Left + 1, lrect.Top + 1, imageSize - 1, imageSize - 1);
				}
				else
				{
					g.DrawImage(Images.InvNoEye, lrect.Left + 1, lrect.Top + 1, imageSize - 1, imageSize - 1);
				}
			}
			else
			{
				g.DrawImage(Images.Point, valueLeft - (imageSize - 1), lrect.Top + 1, imageSize - 1, imageSize - 1);
				g.DrawImage(Images.MaxValue, maxLeft - (imageSize - 1), lrect.Top + 1, imageSize - 1, imageSize - 1);
				g.DrawImage(Images.MinValue, minLeft - (imageSize - 1), lrect.Top + 1, imageSize - 1, imageSize - 1);
				g.DrawImage(Images.Average, avgLeft - (imageSize - 1), lrect.Top + 1, imageSize - 1, imageSize - 1);

				if (visible)
				{
					g.DrawImage(Images.Eye, lrect.Left + 1, lrect.Top + 1, imageSize - 1, imageSize - 1);
				}
				else
				{
					g.DrawImage(Images.NoEye, lrect.Left + 1, lrect.Top + 1, imageSize - 1, imageSize - 1);
				}
			}

			g.SmoothingMode = SmoothingMode.None;
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
			// The name is clipped 12 pixels before the value column, so a long label stops short
			// of the value icon.
			g.SetClip(RectangleF.FromLTRB(lrect.Left, lrect.Top, valueLeft - 12, lrect.Bottom));
			// The name starts right after the eye icon.
			g.DrawString(name, font, m_textBrush, lrect.X + 2 + imageSize - 1, lrect.Y);
			g.ResetClip();
			// A gradient brush is created for each row and released here.
			gb.Dispose();
		}

		/// <summary>
		/// Draws the four texts at their column starts, one pixel below the row top. A selected
		/// row's texts move 5 pixels left to follow its shifted back-buffer row.
		/// </summary>
		void DrawItemText(Graphics g, RectangleF lrect, bool selected, string valueText, string maxText, string minText, string avgText,
			int valueLeft, int maxLeft, int minLeft, int avgLeft)
		{
			int offset = 0;

			if (selected)
			{
				offset = 5;
			}
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;

			
			g.DrawString(valueText, m_infoLabelFont, m_textBrush, valueLeft - offset, lrect.Top + 1);
			g.DrawString(maxText, m_infoLabelFont, m_textBrush, maxLeft - offset, lrect.Top + 1);
			g.DrawString(minText, m_infoLabelFont, m_textBrush, minLeft - offset, lrect.Top + 1);
			g.DrawString(avgText, m_infoLabelFont, m_textBrush, avgLeft - offset, lrect.Top + 1);
		}

		/// <summary>
		/// Only senders that implement IKeyControl are painted, always in screen style within their
		/// KeyRectangle.
		/// </summary>
		public void Paint(Object sender, PaintEventArgs e)
		{
			IKeyControl dataControl = sender as IKeyControl;
			if (dataControl != null)
			{
				Paint(e.Graphics, RenderStyle.Screen, dataControl, dataControl.KeyRectangle);
			}
		}

		public void Paint(Graphics g, RenderStyle renderStyle, IKeyControl keyControl, Rectangle keyRectangle)
		{
			m_renderStyle = renderStyle;
			// Otherwise the cached rows are reused unchanged.
			if (m_prevPaintRect != keyRectangle || keyControl.Data.SelectedData != m_selectedData || m_invalid)
			{
				if (m_prevPaintRect != keyRectangle)
				{
					SetBackBufferSize(keyRectangle);
				}

				if (keyControl != null)
				{
					PaintBackBuffer(keyControl);
				}
				// Records the selection so the next change can be detected.
				m_selectedData = keyControl.Data.SelectedData;
				m_invalid = false;
			}
			Rectangle rect = m_prevPaintRect;

			// Extends the drawing area 5 pixels left so the selected row's overhang shows; the
			// bitmap's origin is placed there.
			rect.X += m_selectionOffset;
			rect.Width -= m_selectionOffset;
			g.SetClip(rect);
			// Hardcopy stretches the bitmap into rect; screen style draws it at its own pixel
			// size.
			if (m_renderStyle == RenderStyle.Hardcopy)
				g.DrawImage(m_bitmap, rect);
			else
				g.DrawImageUnscaled(m_bitmap, rect.Location);

			// The value texts are drawn only when the control is also an ISelectionControl.
			ISelectionControl sc = keyControl as ISelectionControl;
			if (sc != null)
			{
				PaintOverlayText(g, sc);
			}
		}

		public void Dispose()
		{
			if (m_bitmap != null) m_bitmap.Dispose();
			m_labelFont.Dispose();
			m_textBrush.Dispose();
			itemBackBrush.Dispose();
			itemBorderPen.Dispose();
			m_labelFont.Dispose();
			m_infoLabelFont.Dispose();
		}
	}
}
