/*
 * Shows one sublog as a tree node whose text follows the sublog's name and whose children list the
 * sublog's channels. The constructor subscribes to the sublog's name and visibility events. A
 * visibility change rebuilds the children through Update. Dispose must be called to unsubscribe
 * those handlers and dispose the channel nodes.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Resources;
using com.Lorvabex.GenericLibrary.Events;

#endregion

namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
	public class SubLogNode : TreeNode, IDLVTreeNode
	{
		private SubLog m_sublog;

		/// <summary>
		/// The handlers are kept in fields so that Dispose removes the same delegate instances the
		/// constructor added.
		/// </summary>
		private StringChangedEventHandle nameChangeHandle;
		private EventHandler m_visibilityChanged;

		public SubLogNode(SubLog sublog) : this(sublog, true){}

		/// <summary>
		/// When false, Update builds no child nodes and only sets the node's colour.
		/// </summary>
		private bool m_showChannels = true;
		public SubLogNode(SubLog sublog, bool showChannels) : base()
		{
			m_visibilityChanged = new EventHandler(m_sublog_VisibiltyChanged);
			nameChangeHandle = new StringChangedEventHandle(m_sublog_NameChanged);
			m_sublog = sublog;
			Text = sublog.Name;
			m_showChannels = showChannels;
			m_sublog.NameChanged += nameChangeHandle;
			m_sublog.VisibiltyChanged += m_visibilityChanged;
			this.Update();
		}

		void m_sublog_VisibiltyChanged(object sender, EventArgs e)
		{
			this.Update();
		}

		void m_sublog_NameChanged(object sender, StringChangedEventArgs e)
		{
			Text = m_sublog.Name;
		}

		public void Update()
		{
			// The expanded state is read before the children are rebuilt and is restored at the
			// end.
			bool isExpanded = IsExpanded;

			Color color = Color.Black;

			// A hidden sublog greys this node and every child node built below.
			if(!m_sublog.Visible)
			{
				color = Color.LightGray;
			}

			List<DisplayData> mathChannels = new List<DisplayData>();
			// The old child nodes are disposed before they are cleared from the tree.
			DisposeChannelNodes();
			Nodes.Clear();

			if(m_showChannels)
			{
				foreach(DisplayData displayData in m_sublog)
				{
					// Computed channels are held back and shown under one group node, which is
					// added after all other channels.
					if(displayData.ChannelInformation is MathChannelInformation)
					{
						mathChannels.Add(displayData);
						continue;
					}
					DisplayDataNode node = new DisplayDataNode(displayData);
					node.ForeColor = color;
					Nodes.Add(node);
				}

				if(mathChannels.Count > 0)
				{
					TreeNode mathChannelNode = new TreeNode(Strings.MathChannels);
					mathChannelNode.ForeColor = color;
					mathChannelNode.NodeFont = ChannelInfoNode.DefaultFont;
					foreach(DisplayData mathChannel in mathChannels)
					{
						DisplayDataNode node = new DisplayDataNode(mathChannel);
						node.ForeColor = color;
						mathChannelNode.Nodes.Add(node);
					}
					// The group node is expanded on every rebuild, whatever its earlier state.
					mathChannelNode.Expand();
					Nodes.Add(mathChannelNode);
				}
			}

			ForeColor = color;

			if(isExpanded)
				Expand();
			else
				Collapse();
		}

		public SubLog SubLog
		{
			get { return m_sublog; }
		}
		#region IDLVTreeNode Members

		public void Dispose()
		{
			m_sublog.NameChanged -= nameChangeHandle;
			m_sublog.VisibiltyChanged -= m_visibilityChanged;

			DisposeChannelNodes();
		}

		// Disposes the channel nodes, also those under the computed-channel group node.
		void DisposeChannelNodes()
		{
			foreach(TreeNode displayDataNode in Nodes)
			{
				DisplayDataNode node = displayDataNode as DisplayDataNode;
				if(node != null)
					node.Dispose();
				else
					foreach(DisplayDataNode mathNode in displayDataNode.Nodes)
						mathNode.Dispose();
			}
		}

		#endregion
	}
}
