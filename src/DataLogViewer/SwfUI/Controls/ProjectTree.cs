/*
 * Shows logs as a drag-and-drop tree with owner-drawn node text, and draws a small time bar before
 * each sub-log node. Top-level nodes are looked up by the log they carry. Drags carrying a log or
 * a trace object are accepted as moves, and dropping a trace object removes its data from the
 * source it was dragged from.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using com.Lorvabex.DataLogViewer.Core;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.SwfUI.Models;

namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
	internal class ProjectTree : TreeView
	{
		public ProjectTree()
			:
			base()
		{
			this.Indent = 25;
			this.AllowDrop = true;
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.Font = new Font(SystemFonts.MenuFont.FontFamily, 10, FontStyle.Bold);
			// OwnerDrawText leaves lines, buttons and selection to the control and sends only the
			// text through ProjectTree_DrawNode.
			this.DrawMode = TreeViewDrawMode.OwnerDrawText;
			this.DrawNode += new DrawTreeNodeEventHandler(ProjectTree_DrawNode);

		}

		/// <summary>
		/// Searches only the top-level nodes, comparing each node's Log by reference, and returns
		/// null when none match.
		/// </summary>
		public LogNode GetLogNode(Log log)
		{
			foreach (TreeNode node in Nodes)
			{
				LogNode lNode = node as LogNode;
				if (lNode.Log == log)
				{
					return lNode;
				}
			}
			return null;
		}


		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter(drgevent);
			
			TraceDragObject traceData = drgevent.Data.GetData(typeof(TraceDragObject)) as TraceDragObject;
			if (traceData != null)
			{
				drgevent.Effect = DragDropEffects.Move;
			}
			else
			{
				Log log = drgevent.Data.GetData(typeof(Log)) as Log;
				if (log != null)
				{
					drgevent.Effect = DragDropEffects.Move;
					Point clientPoint = this.PointToClient(new Point(drgevent.X, drgevent.Y));
					TreeNode node = this.GetNodeAt(clientPoint);
					// IndexOf gives -1 when the point is over no top-level node, so dragIndex
					// holds the top-level position under the cursor or -1.
					this.dragIndex = this.Nodes.IndexOf(node);
				}
				else
				{
					drgevent.Effect = DragDropEffects.None;
					this.dragIndex = -1;
				}

			}
		}

		int dragIndex = -1;

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop(drgevent);

			

			TraceDragObject traceData = drgevent.Data.GetData(typeof(TraceDragObject)) as TraceDragObject;
			if ((traceData != null)  && (drgevent.Effect == DragDropEffects.Move))
			{
				// A trace with no Source is still accepted as a move, but nothing is removed.
				if (traceData.Source != null)
				{
					traceData.Source.Data.Remove(traceData.DisplayData);
				}
			}

		}

		void ProjectTree_DrawNode(object sender, DrawTreeNodeEventArgs e)
		{
			Graphics graphics = e.Graphics;
			Rectangle bounds = e.Bounds;
			String text = e.Node.Text;
			Font font = this.Font;
			if (e.Node.NodeFont != null)
			{
				font = e.Node.NodeFont;
			}

			SubLogNode subLogNode = e.Node as SubLogNode;

			SolidBrush brush = new SolidBrush(e.Node.ForeColor);
			// Clips to the full control width at this row, so the bar drawn from x=16 is not
			// limited to the text bounds.
			e.Graphics.SetClip(new Rectangle(0, e.Bounds.Top, this.Width, e.Bounds.Height));

			if (subLogNode != null)
			{
				Color sublogColor = Color.OliveDrab;
				if (!subLogNode.SubLog.Visible)
					sublogColor = Color.LightGray;
				// The bar width is 12 pixels scaled by this sub-log's time span over the longest
				// span in its log, so 30 s against a longest of 60 s gives 6 pixels. A hidden
				// sub-log is drawn in light gray.
				Rectangle rect = Rectangle.Round(new RectangleF(16, bounds.Top + 1, 12 * (float)(subLogNode.SubLog.TimeSpan / subLogNode.SubLog.Log.Longest.TimeSpan), bounds.Height - 2));
				if (rect.Width>0)
				{
					System.Drawing.Drawing2D.LinearGradientBrush lBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, Color.FromArgb(100, sublogColor), sublogColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);

					graphics.FillRectangle(lBrush, rect);
					lBrush.Dispose();
				}

				Pen pen = new Pen(sublogColor);


				graphics.DrawRectangle(pen, rect);
				pen.Dispose();


			}

			// Focused text is drawn white whatever the node's ForeColor is.
			if ((e.State & TreeNodeStates.Focused) == TreeNodeStates.Focused)
			{
				brush.Color = Color.White;
			}

			graphics.DrawString(text, font, brush, bounds.X, bounds.Y); 

			
			brush.Dispose();
			
		}
		
	}
}
