/*
 * Shows the open project's logs as a tree of log, sublog and channel nodes, with an RTF info box
 * below it that describes the selected node. A click, right click or Alt+arrow key fills the
 * selected log, sublog and channel fields, and ChangeSelectedNode uses them to choose the context
 * menu and its visible items. Menu actions open dialogs, change the project's logs, sublogs and
 * math channels, or build trace and scatter pages that are handed out through CreateNewPage. The
 * panel subscribes to events on the project, on each log and sublog and on the key interceptor,
 * and removes those handlers when it unregisters or is disposed. ChangeProject must be called
 * before the tree shows anything.
 */
namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Text;

	internal class LogPanel : Lorvabex.GenericLibrary.Controls.MenuBarItem
	{
		/// <summary>
		/// Raised through OnCreateNewPage whenever this panel builds a trace page or scatter page
		/// that needs a host; ReassignChannel and the view-all handler keep filling the page after
		/// raising it.
		/// </summary>
		public event Lorvabex.DataLogViewer.SwfUI.Events.DisplayPageEventHandle CreateNewPage;

		/// <summary>
		/// Set from outside through SelectedDisplayPage; it is only read when it is a TracePage, to
		/// list its traces and to add channels to them.
		/// </summary>
		private Core.DisplayPage m_selectedPage;
		private ProjectTree m_treeView = new ProjectTree();
		private RichTextBox m_infoBox = new RichTextBox();
		private Lorvabex.GenericLibrary.Tools.KeystrokeInterceptor m_keyInterceptor;
		private Core.Project m_project;
		/// <summary>
		/// Selection fields filled by ChangeSelectedNode: a selected channel also sets its sublog
		/// and log, and a selected sublog also sets its log, so UpdateInfoBox can tell the node
		/// kind from which fields are null.
		/// </summary>
		private Core.Log m_selectedLog;
		private Core.SubLog m_selectedSubLog;
		private Core.DisplayData m_selectedChannel;
		private ContextMenuStrip m_channelMenu = new ContextMenuStrip();
		private ToolStripMenuItem m_channelMenuDisplayOnItem;
		private ToolStripMenuItem m_channelMenuAddNewTraceItem;
		private ToolStripMenuItem m_channelMenuRemoveMathItem;
		private ToolStripMenuItem m_channelMenuPropteriesItem;
		private ToolStripSeparator m_channelMenuItemSeperator = new ToolStripSeparator();
		private ContextMenuStrip m_logMenu = new ContextMenuStrip();
		private ToolStripMenuItem m_logMenuScatterItem;
		private ToolStripMenuItem m_logMenuAddMathItem;
		private ToolStripMenuItem m_logMenuRemoveItem;
		private ToolStripMenuItem m_logMenuRenameItem;
		private ToolStripMenuItem m_logMenuExportItem;
		private ToolStripMenuItem m_logMenuSplitItem;
		private ToolStripMenuItem m_logMenuFilterSubLogsItem;
		private ToolStripMenuItem m_logMenuViewHiddenItem;
		private ToolStripMenuItem m_logMenuScaleGroupsItem;
		private ToolStripSeparator m_logMenuItemSeperator4 = new ToolStripSeparator();
		private ToolStripSeparator m_logMenuItemSeperator = new ToolStripSeparator();
		private ToolStripSeparator m_logMenuItemSeperator2 = new ToolStripSeparator();
		private ToolStripSeparator m_logMenuItemSeperator3 = new ToolStripSeparator();
		private ContextMenuStrip m_subLogMenu = new ContextMenuStrip();
		private ToolStripMenuItem m_subLogMenuViewAllItem;
		private ToolStripMenuItem m_subLogMenuScatterItem;
		private ToolStripMenuItem m_subLogMenuRenameItem;
		private ToolStripMenuItem m_subLogMenuExcludeItem;
		private ToolStripMenuItem m_subLogMenuIncludeItem;
		private ToolStripSeparator m_subLogMenuItemSeperator2 = new ToolStripSeparator();
		/// <summary>
		/// Handler delegates are kept in fields so that the same instance can later be removed with
		/// -= in the unregister methods and in Dispose.
		/// </summary>
		private EventHandler m_displayClickHandle;
		private EventHandler m_dataChanged;
		private Lorvabex.GenericLibrary.Events.StringChangedEventHandle m_subLogNameChangedHandle;
		private Lorvabex.GenericLibrary.Events.StringChangedEventHandle m_logNameChangedHandle;
		private Lorvabex.GenericLibrary.Events.KeystrokeEventHandler m_keyEventHandle;
		/// <summary>
		/// Set on a left mouse-down to a TraceDragObject for a channel node or to the Log for a log
		/// node; it stays null for other nodes, so dragging them starts nothing.
		/// </summary>
		private object m_dragObject;
		private Core.LogEventHandler m_logImported;
		private EventHandler m_logOrderChangedHandle;
		private EventHandler m_logsClearedHandle;
		/// <summary>
		/// When true, the next UpdateList clears the tree and rebuilds every node; it starts true
		/// and UpdateList resets it to false each time.
		/// </summary>
		private bool m_logOrderChanged = true;

		public Core.DisplayPage SelectedDisplayPage
		{
			get{ return m_selectedPage; }
			set{ m_selectedPage = value; }
		}
		public Core.DisplayData SelectedChannel{ get { return m_selectedChannel; } }
		public Core.SubLog SelectedSubLog {	get { return m_selectedSubLog; } }
		public Core.Log SelectedLog { get {	return m_selectedLog; } }

		/// <summary>
		/// Takes the shared key interceptor so that Alt+arrow keys can drive the tree; Dispose
		/// removes the handler that is attached here.
		/// </summary>
		public LogPanel(Lorvabex.GenericLibrary.Tools.KeystrokeInterceptor keyInterceptor)
		{
			m_logNameChangedHandle = new Lorvabex.GenericLibrary.Events.StringChangedEventHandle(log_NameChanged);
			m_subLogNameChangedHandle = new Lorvabex.GenericLibrary.Events.StringChangedEventHandle(sublog_NameChanged);
			m_dataChanged = new EventHandler(m_selectedSubLog_DataChanged);
			m_logImported = new Core.LogEventHandler(m_project_LogImported);
			m_logOrderChangedHandle = new EventHandler(m_project_LogsOrderChanged);
			m_logsClearedHandle = new EventHandler(m_project_LogsCleared);
			m_keyEventHandle = new Lorvabex.GenericLibrary.Events.KeystrokeEventHandler(m_keyInterceptor_KeyEvent);

			m_keyInterceptor = keyInterceptor;
			m_keyInterceptor.KeyEvent += m_keyEventHandle;

			this.Controls.Add( m_treeView );
			m_treeView.BackColor = SystemColors.Control;
			// BringToFront keeps the tree at the front of the z-order, which WinForms docks last,
			// so its Fill takes only the space left by the bottom splitter and info box.
			m_treeView.BringToFront();
			m_treeView.Dock = DockStyle.Fill;
			m_treeView.MouseDown += new MouseEventHandler(m_treeView_MouseDown);
			m_treeView.MouseMove += new MouseEventHandler(m_treeView_MouseMove);
			m_treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(m_treeView_NodeMouseClick);
			m_treeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(m_treeView_NodeMouseDoubleClick);
			Splitter split = new Splitter();
			split.Dock = DockStyle.Bottom;
			this.Controls.Add(split);

			m_infoBox.BorderStyle = BorderStyle.FixedSingle;
			m_infoBox.Font = new Font("Tahoma", 9.0f);
			this.Controls.Add(m_infoBox);
			m_infoBox.Dock = DockStyle.Bottom;
			m_infoBox.Height = 140;
			m_infoBox.Multiline = true;

			m_displayClickHandle = new EventHandler(menuItem_Click);
			SetupMenus();

			// The channel menu is the default until a selection picks the log or sublog menu.
			m_treeView.ContextMenuStrip = m_channelMenu;
		}

		/// <summary>
		/// Removes the old project's handlers before the field is replaced and adds the new one's
		/// afterwards, because both methods act on m_project. A null project is accepted: both
		/// methods skip it and UpdateList only clears the tree.
		/// </summary>
		public void ChangeProject(Core.Project project)
		{
			UnregisterProject(m_project);
			m_project = project;
			RegisterProject(m_project);
			m_logOrderChanged = true;
			UpdateList();
		}

		private static string Rtfify( string text )
		{
			StringBuilder builder = new StringBuilder();
			for( int i = 0; i < text.Length; i++ )
			{
				builder.Append( @"\u" ).Append( (int)text[i] ).Append( 'G' );
			}
			return builder.ToString();
		}

		/// <summary>
		/// The add-new-trace item and m_channelMenuItemSeperator are not placed in the channel menu
		/// here; ModifyDisplayMenu appends them to the display-on submenu each time a channel is
		/// selected.
		/// </summary>
		private void SetupMenus()
		{
			this.m_channelMenuDisplayOnItem = new ToolStripMenuItem(Resources.Strings.DisplayOn);
			this.m_channelMenuAddNewTraceItem = new ToolStripMenuItem(Resources.Strings.NewTrace);
			this.m_channelMenuRemoveMathItem = new ToolStripMenuItem(Resources.Strings.RemoveMathChannel);
			this.m_channelMenuPropteriesItem = new ToolStripMenuItem(Resources.Strings.Properties);

			this.m_subLogMenuViewAllItem = new ToolStripMenuItem(Resources.Strings.ViewAll);
			this.m_subLogMenuScatterItem = new ToolStripMenuItem(Resources.Strings.CreateScatter+"...");
			this.m_subLogMenuRenameItem = new ToolStripMenuItem(Resources.Strings.Rename);
			this.m_subLogMenuExcludeItem = new ToolStripMenuItem(Resources.Strings.ExcludeFromProject);
			this.m_subLogMenuIncludeItem = new ToolStripMenuItem(Resources.Strings.IncludeSublog);

			this.m_logMenuScatterItem = new ToolStripMenuItem(Resources.Strings.CreateScatter+"...");
			this.m_logMenuAddMathItem = new ToolStripMenuItem(Resources.Strings.AddMathChannel+"...");
			this.m_logMenuRemoveItem = new ToolStripMenuItem(Resources.Strings.Remove);
			this.m_logMenuRenameItem = new ToolStripMenuItem(Resources.Strings.Rename);
			this.m_logMenuExportItem = new ToolStripMenuItem(Resources.Strings.Export+"...");
			this.m_logMenuSplitItem = new ToolStripMenuItem(Resources.Strings.SplitTool+"...");
			this.m_logMenuFilterSubLogsItem = new ToolStripMenuItem(Resources.Strings.FilterSublogs+"...");
			this.m_logMenuViewHiddenItem = new ToolStripMenuItem(Resources.Strings.ShowAll);
			this.m_logMenuScaleGroupsItem = new ToolStripMenuItem(Resources.Strings.ScaleGroups);
			
			this.m_channelMenuPropteriesItem.Click	+= new System.EventHandler(this.traceDataPropteriesMenuItem_Click);
			this.m_channelMenuAddNewTraceItem.Click	+= new System.EventHandler(this.addNewTraceMenuItem_Click);
			this.m_channelMenuRemoveMathItem.Click	+= new System.EventHandler(this.removeMathMenuItem_Click);

			this.m_subLogMenuIncludeItem.Click		+= new System.EventHandler(this.m_includeSubLogMenuItem_Click);
			this.m_subLogMenuViewAllItem.Click		+= new System.EventHandler(this.m_viewAllSubLogMenuItem_Click);
			this.m_subLogMenuScatterItem.Click		+= new System.EventHandler(this.m_scatterSubLogMenuItem_Click);
			this.m_subLogMenuRenameItem.Click		+= new System.EventHandler(this.m_renameSubLogMenuItem_Click);
			this.m_subLogMenuExcludeItem.Click		+= new System.EventHandler(this.m_excludeSubLogMenuItem_Click);
			this.m_logMenuScatterItem.Click			+= new System.EventHandler(this.m_scatterLogMenuItem_Click);
			this.m_logMenuAddMathItem.Click			+= new System.EventHandler(this.m_addMathLogMenuItem_Click);
			this.m_logMenuRemoveItem.Click			+= new System.EventHandler(this.m_removeLogMenuItem_Click);
			this.m_logMenuRenameItem.Click			+= new System.EventHandler(this.m_renameLogMenuItem_Click);
			this.m_logMenuExportItem.Click			+= new System.EventHandler(this.m_exportLogMenuItem_Click);
			this.m_logMenuSplitItem.Click			+= new System.EventHandler(this.m_splitLogMenuItem_Click);
			this.m_logMenuFilterSubLogsItem.Click	+= new System.EventHandler(this.m_filterSubLogsLogMenuItem_Click);
			this.m_logMenuViewHiddenItem.Click		+= new System.EventHandler(this.m_viewHiddenLogMenuItem_Click);
			this.m_logMenuScaleGroupsItem.Click		+= new EventHandler(this.m_scaleGroupsLogMenuItem_Click);

			this.m_channelMenu.Items.Add( m_channelMenuDisplayOnItem );
			this.m_channelMenu.Items.Add(new ToolStripSeparator());
			this.m_channelMenu.Items.Add( m_channelMenuRemoveMathItem );
			this.m_channelMenu.Items.Add( m_channelMenuPropteriesItem );

			this.m_subLogMenu.Items.Add( m_subLogMenuIncludeItem );
			this.m_subLogMenu.Items.Add( m_subLogMenuViewAllItem );
			this.m_subLogMenu.Items.Add( m_subLogMenuScatterItem );
			this.m_subLogMenu.Items.Add(m_subLogMenuItemSeperator2);
			this.m_subLogMenu.Items.Add( m_subLogMenuRenameItem );
			this.m_subLogMenu.Items.Add( m_subLogMenuExcludeItem );
			
			this.m_logMenu.Items.Add( m_logMenuAddMathItem );
			this.m_logMenu.Items.Add( m_logMenuScatterItem );
			this.m_logMenu.Items.Add( m_logMenuItemSeperator4 );
			this.m_logMenu.Items.Add( m_logMenuRemoveItem );
			this.m_logMenu.Items.Add( m_logMenuRenameItem );
			this.m_logMenu.Items.Add( m_logMenuItemSeperator );
			this.m_logMenu.Items.Add( m_logMenuExportItem );
			this.m_logMenu.Items.Add( m_logMenuItemSeperator2 );
			this.m_logMenu.Items.Add( m_logMenuSplitItem );
			this.m_logMenu.Items.Add( m_logMenuFilterSubLogsItem );
			this.m_logMenu.Items.Add( m_logMenuViewHiddenItem );
			this.m_logMenu.Items.Add( m_logMenuItemSeperator3 );
			this.m_logMenu.Items.Add(m_logMenuScaleGroupsItem);
		}

		/// <summary>
		/// A new log node is bold, the tree is re-sorted after it is added, and the log and its
		/// current sublogs are subscribed for name changes so the info box follows renames.
		/// </summary>
		private void Add( Core.Log log )
		{
			LogNode logNode = new LogNode(log);
			logNode.NodeFont = new Font(logNode.NodeFont,FontStyle.Bold);
			m_treeView.Nodes.Add( logNode );
			m_treeView.Sort();
			RegisterLog( log );
			logNode.Expand();
		}

		/// <summary>
		/// Casts every top-level node to LogNode, which holds because Add is the only place roots
		/// are added; each log is unsubscribed before its node is disposed.
		/// </summary>
		private void Clear()
		{
			foreach( LogNode logNode in m_treeView.Nodes )
			{
				UnregisterLog(logNode.Log);
				logNode.Dispose();
			}
			m_treeView.Nodes.Clear();
		}

		/// <summary>
		/// Only sublogs present at this moment get the name handler; UnregisterLog walks the same
		/// collection to remove them.
		/// </summary>
		private void RegisterLog( Core.Log log )
		{
			log.NameChanged += m_logNameChangedHandle;
			foreach( Core.SubLog subLog in log )
			{
				subLog.NameChanged += m_subLogNameChangedHandle;
			}
		}

		private void UnregisterLog( Core.Log log )
		{
			log.NameChanged -= m_logNameChangedHandle;
			foreach( Core.SubLog subLog in log )
			{
				subLog.NameChanged -= m_subLogNameChangedHandle;
			}
		}

		/// <summary>
		/// Acts on the m_project field and not on the parameter, so callers must assign the field
		/// first, as ChangeProject does.
		/// </summary>
		private void RegisterProject( Core.Project project )
		{
			if( m_project != null )
			{
				m_project.Logs.OrderChanged += m_logOrderChangedHandle;
				m_project.LogImported += m_logImported;
				m_project.LogsCleared += m_logsClearedHandle;
			}
		}

		private void UnregisterProject( Core.Project project )
		{
			if( m_project != null )
			{
				m_project.Logs.OrderChanged -= m_logOrderChangedHandle;
				m_project.LogImported -= m_logImported;
				m_project.LogsCleared -= m_logsClearedHandle;
			}
		}

		/// <summary>
		/// BeginUpdate and EndUpdate hold back repainting while nodes change. After an order change
		/// the tree is cleared, so every log in OrderList is added again; otherwise existing nodes
		/// only refresh and only logs without a node are added.
		/// </summary>
		private void UpdateList()
		{
			m_treeView.BeginUpdate();

			if( m_logOrderChanged )
				Clear();

			if( m_project != null )
			foreach( string name in m_project.Logs.OrderList )
			{
				// Logs are looked up by the names held in OrderList, so a name with no matching
				// log fails at the next line's GetLogNode or Add.
				Core.Log log = m_project.Logs[name];
				LogNode logNode = this.m_treeView.GetLogNode( log );
				if( logNode != null )
				{
					logNode.Update();
				}
				else
				{
					Add( log );
				}
			}

			m_treeView.EndUpdate();
			m_logOrderChanged = false;
		}

		/// <summary>
		/// Clears all three selection fields first, so a channel under a hidden sublog, or any node
		/// of an unknown kind, leaves nothing selected and keeps whatever context menu was set
		/// before.
		/// </summary>
		private void ChangeSelectedNode( TreeNode node )
		{
			DisplayDataNode dataNode = node as DisplayDataNode;
			LogNode logNode = node as LogNode;
			SubLogNode subLogNode = node as SubLogNode;
			m_selectedLog = null;
			m_selectedSubLog = null;
			m_selectedChannel = null;

			if( dataNode != null && dataNode.DisplayData.SubLog.Visible )
			{
				m_selectedChannel = dataNode.DisplayData;
				m_selectedSubLog = m_selectedChannel.SubLog;
				m_selectedLog = m_selectedSubLog.Log;
				m_treeView.ContextMenuStrip = m_channelMenu;
				// Remove-math-channel only makes sense for math channels, which lets
				// removeMathMenuItem_Click cast without checking.
				m_channelMenuRemoveMathItem.Visible = dataNode.DisplayData.ChannelInformation is Core.MathChannelInformation;
				ModifyDisplayMenu( m_selectedChannel );
				UpdateInfoBox();
			}
			else if( subLogNode != null )
			{
				m_selectedSubLog = subLogNode.SubLog;
				m_selectedLog = m_selectedSubLog.Log;
				m_treeView.ContextMenuStrip = m_subLogMenu;
				// A hidden sublog offers only the include item, and a visible one offers every
				// item except include.
				m_subLogMenuIncludeItem.Visible = !subLogNode.SubLog.Visible;
				m_subLogMenuViewAllItem.Visible = subLogNode.SubLog.Visible;
				m_subLogMenuItemSeperator2.Visible = subLogNode.SubLog.Visible;
				m_subLogMenuRenameItem.Visible = subLogNode.SubLog.Visible;
				m_subLogMenuExcludeItem.Visible = subLogNode.SubLog.Visible;
				m_subLogMenuScatterItem.Visible = subLogNode.SubLog.Visible;
				UpdateInfoBox();
			}
			else if( logNode != null )
			{
				m_selectedLog = logNode.Log;
				m_treeView.ContextMenuStrip = m_logMenu;
				m_logMenuViewHiddenItem.Checked = m_selectedLog.ViewHidden;
				// Show-hidden and filter-sublogs appear only when the log has more than one
				// sublog; for example, a log with exactly 1 sublog hides both.
				m_logMenuViewHiddenItem.Visible = m_selectedLog.Count > 1;
				m_logMenuFilterSubLogsItem.Visible = m_selectedLog.Count > 1;
				UpdateInfoBox();
			}

			m_treeView.SelectedNode = node;
		}

		/// <summary>
		/// Rebuilds the display-on submenu for the selected channel. Each trace of the current
		/// TracePage gets an item whose Tag is its zero-based index and which is checked when that
		/// trace already holds the channel. For a page with 2 traces and a maximum of 4, it shows
		/// "Trace 1" (Tag 0), "Trace 2" (Tag 1), a separator, then new trace. At 4 of 4 the
		/// separator is left out, but the new-trace item is still added. When no TracePage is
		/// selected, only the new-trace item remains.
		/// </summary>
		private void ModifyDisplayMenu( Lorvabex.DataLogViewer.Core.DisplayData displayData )
		{
			m_channelMenuDisplayOnItem.Visible = true;
			m_channelMenuDisplayOnItem.DropDownItems.Clear();

			int traceNumber = 1;

			if( m_selectedPage != null && m_selectedPage is TracePage )
			{
				TracePage tracePage = m_selectedPage as TracePage;

				foreach( Trace trace in tracePage )
				{
					ToolStripMenuItem menuItem = new ToolStripMenuItem( Resources.Strings.Trace +" "+ traceNumber, null, m_displayClickHandle )
					{
						Tag = traceNumber-1,
						Checked = trace.Data.Contains( displayData )
					};

					m_channelMenuDisplayOnItem.DropDownItems.Add( menuItem );
					traceNumber++;
				}

				// traceNumber ends one past the last trace, so traceNumber-1 is the number of
				// traces listed.
				m_channelMenuItemSeperator.Visible = (m_channelMenuDisplayOnItem.DropDownItems.Count>0);
				if( (traceNumber-1) < tracePage.MaximumTraces )
					m_channelMenuDisplayOnItem.DropDownItems.Add(this.m_channelMenuItemSeperator);
			}

			m_channelMenuDisplayOnItem.DropDownItems.Add( m_channelMenuAddNewTraceItem );
		}

		/* 
		 * const TraceNumber from 0 to n-1, -1 = new trace
		 * const Boolean true if remove from, else false
		 * */
		private void ReassignChannel( int i, bool remove )		
		{
			// i is a zero-based trace index or -1 for a new trace. If the selected page is not a
			// TracePage, a fresh one is created and announced through CreateNewPage before the
			// channel goes onto it. Nothing happens when no channel is selected.
			TracePage page = m_selectedPage as TracePage;

			if( m_selectedChannel != null )
			{
				if( page == null )
				{
					page = new TracePage();
					this.OnCreateNewPage( this, new Lorvabex.DataLogViewer.SwfUI.Events.DisplayPageEventArgs(page) );
				}

				if( remove )
				{
					page[i].Data.Remove( m_selectedChannel );
				}
				else
				{
					if( i == -1 )
					{
						// NewTrace returns false when the page cannot take another trace, and the
						// user is then told the limit was reached.
						if( ! page.NewTrace(m_selectedChannel) )
						{
							MessageBox.Show( Resources.Messages.MaxTracesReached, Resources.Messages.MaxTracesReachedHeading, 
								MessageBoxButtons.OK, MessageBoxIcon.Information );
						}
					}
					else
					{
						page[i].Data.Add( m_selectedChannel );
					}
				}
			}
		}

		private void UpdateInfoBox()
		{
			m_infoBox.Text = string.Empty;

			// Only a log selected, so both sublog and channel are null.
			if( m_selectedLog != null && m_selectedChannel == null && m_selectedSubLog == null )
			{
				string info = string.Format(Rtfify(Resources.Strings.Downloaded)+": \\par \t{0}\\par \t{1}",
					Rtfify(m_selectedLog.Data.DownloadDate.ToLongDateString()), Rtfify(m_selectedLog.Data.DownloadDate.ToShortTimeString()) );

				m_infoBox.Rtf = string.Format( @"{{\rtf1\uc1\pard{{\b {0}}}\par\par {1} }}",
					Rtfify(m_selectedLog.Name), info );
			}

			if( m_selectedSubLog != null && m_selectedChannel == null )
			{
				// The placeholders are out of order: argument 0 (the sublog's TimeSpan) appears
				// under Duration, and argument 1 (its Offset) under Offset.
				string info = string.Format(Rtfify(Resources.Strings.Offset)+": \\par \t{1}\\par "+Rtfify(Resources.Strings.Duration)+": \\par \t{0}", 
					Rtfify(Core.TimeSpanParser.GetTimeFormatString(m_selectedSubLog.TimeSpan)), Rtfify(Core.TimeSpanParser.GetTimeFormatString(m_selectedSubLog.Offset)) );

				m_infoBox.Rtf = string.Format( @"{{\rtf1\uc1\pard{{\b {0}}}\par\par {1} }}",
					Rtfify(m_selectedSubLog.DisplayName), info );
			}

			if( m_selectedChannel != null && m_selectedSubLog != null )
			{
				// Filter level is {0}, duration is {1} from the sublog's TimeSpan, and offset is
				// {2} from its Offset.
				string format = Rtfify(Resources.Strings.FilterLevel)+": \\par \t{0}\\par "+Rtfify(Resources.Strings.Offset)+": \\par \t{2}\\par "+Rtfify(Resources.Strings.Duration)+": \\par \t{1}";

				string info = string.Format( format, Rtfify(m_selectedChannel.FilterLevel.ToString()),
					Rtfify(Core.TimeSpanParser.GetTimeFormatString(m_selectedSubLog.TimeSpan)),
					Rtfify(Core.TimeSpanParser.GetTimeFormatString(m_selectedSubLog.Offset)) );

				m_infoBox.Rtf = string.Format( @"{{\rtf1\uc1\pard{{\b {0}}}\par\par {1} }}",
					Rtfify(Core.ChannelInformation.DisplayName(m_selectedChannel.ChannelInformation, m_selectedChannel.SubLog)), info );
			}
		}

		/// <summary>
		/// Removes every handler this panel added: the per-log name handlers, the project handlers,
		/// the current selection's data and offset handlers, and the key interceptor handler.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
			foreach( LogNode logNode in m_treeView.Nodes )
			{
				UnregisterLog(logNode.Log);
				logNode.Dispose();
			}
			UnregisterProject(m_project);

			if( m_selectedChannel != null )
				m_selectedChannel.DataChanged -= m_dataChanged;
			if( m_selectedSubLog != null )
				m_selectedSubLog.OffsetChanged -= m_dataChanged;

			m_keyInterceptor.KeyEvent -= m_keyEventHandle;
		}

		/// <summary>
		/// A reorder forces a full rebuild so the nodes are recreated from the new OrderList.
		/// </summary>
		private void m_project_LogsOrderChanged( Object sender, EventArgs e )
		{
			m_logOrderChanged = true;
			UpdateList();
		}

		/// <summary>
		/// An import adds only the new log's node, so no rebuild is needed.
		/// </summary>
		private void m_project_LogImported( object sender, Core.LogEventArgs args )
		{
			Add( args.Log );
		}

		private void m_project_LogsCleared( Object sender, EventArgs args )
		{
			Clear();
		}

		/// <summary>
		/// Reads the dialog's SplitTimes before showing it, to detect a change afterwards. The
		/// times count as unchanged only if both arrays have the same length and equal values; for
		/// example, [10, 20] against [10, 25] is a change. On a change, the selected log's stored
		/// file is copied with "_Split" appended to its name and imported as a new log. That copy
		/// is then split, and it receives the original's scale groups and math channels, so the
		/// original log stays untouched.
		/// </summary>
		private void m_splitLogMenuItem_Click( object sender, EventArgs e )
		{
			Dialogs.SplitLogDialog splitDialog = new Lorvabex.DataLogViewer.SwfUI.Dialogs.SplitLogDialog();
			splitDialog.Log = m_selectedLog;
			double[] times = splitDialog.SplitTimes;

			if( splitDialog.ShowDialog() == DialogResult.OK )
			{
				bool unchanged = (times.Length == splitDialog.SplitTimes.Length);

				if( unchanged )
				{
					for( int i = 0; i < times.Length; i++ )
					{
						if( times[i] != splitDialog.SplitTimes[i] )
						{
							unchanged = false;
							break;
						}
					}
				}

				if( ! unchanged )
				{
					GenericLibrary.Tools.ProcessingMonitor.Default.Show(MainWindow.Window);
					GenericLibrary.Tools.ProcessingMonitor.Default.Heading = Resources.Strings.LogModification;
					GenericLibrary.Tools.ProcessingMonitor.Default.Message = string.Format( Resources.Messages.LogBeingModified, m_selectedLog.Name );

					GenericLibrary.Tools.StoreFile.IFile file = m_project.ProjectFile[m_selectedLog.Name];
					GenericLibrary.Tools.StoreFile.VirtualStickyFile fileC = GenericLibrary.Tools.StoreFile.VirtualStickyFile.FromIFile( file );
					fileC.SetName( fileC.Name + "_Split" );
					m_project.ImportFiles( fileC, null );
					// The imported log is found by the renamed file's name; the import is expected
					// to have added its node too, since GetLogNode's result is used without a
					// check.
					Core.Log log = m_project.Logs[fileC.Name];
					LogNode logNode = this.m_treeView.GetLogNode( log );
					logNode.SuspendLayout();

					log.Split( splitDialog.SplitTimes );

					// Scale groups are matched by channel name, and channels missing from the
					// split log are skipped.
					foreach( Core.ChannelInformation channel in this.m_selectedLog.Data )
					{
						Core.ChannelInformation channel2 = log.Data.GetThreadInformation( channel.Name );

						if( channel2 != null )
							channel2.ScaleGroup = channel.ScaleGroup;
					}

					// Each math channel is cloned with its variables re-pointed, by name, to the
					// split log's channels, so the copy computes from the new log's data and not
					// the original's.
					foreach( Core.MathChannelInformation channelInformation in m_selectedLog.GetMathChannelList() )
					{
						Core.ChannelInformation[] vars = new Core.ChannelInformation[ channelInformation.Variables.Length ];

						int index = 0;
						foreach( Core.ChannelInformation var in channelInformation.Variables )
						{
							if( var is Core.MathChannelInformation )
							{
								vars[index] = log.GetMathChannelInformation( var.Name );
							}
							else
							{
								vars[index] = log.Data.GetThreadInformation( var.Name );
							}
							index++;
						}

						Core.MathChannelInformation newMath = channelInformation.Clone( vars );
						log.AddMathThread( newMath );
					}

					logNode.ResumeLayout();

					GenericLibrary.Tools.ProcessingMonitor.Default.Hide();
				}
			}		

			splitDialog.Dispose();
		}

		/// <summary>
		/// Compares each sublog's TimeSpan with SecondsFilter*1000, so TimeSpan is in thousandths
		/// of a second. With a 5 s filter, a visible sublog of 3000 is hidden, a hidden one of 8000
		/// is shown, and one of exactly 5000 keeps its state.
		/// </summary>
		private void m_filterSubLogsLogMenuItem_Click( object sender, EventArgs e )
		{
			Dialogs.SubLogFilterDialog sublogFilterDialog = new Lorvabex.DataLogViewer.SwfUI.Dialogs.SubLogFilterDialog();

			if( sublogFilterDialog.ShowDialog() == DialogResult.OK )
			{
				LogNode logNode = this.m_treeView.GetLogNode( m_selectedLog );
				logNode.SuspendLayout();

				foreach( Core.SubLog subLog in m_selectedLog )
				{
					if( subLog.Visible && subLog.TimeSpan < sublogFilterDialog.SecondsFilter*1000.0 )
					{
						subLog.Visible = false;
					}
					else if( (! subLog.Visible) && subLog.TimeSpan > sublogFilterDialog.SecondsFilter*1000.0 )
					{
						subLog.Visible = true;
					}
				}
				logNode.ResumeLayout();
			}
		}

		/// <summary>
		/// Exports the selected log as CSV, starting in the folder the path settings keep for data
		/// logs; nothing is written if the dialog is cancelled.
		/// </summary>
		private void m_exportLogMenuItem_Click( object sender, EventArgs e )
		{
			SaveFileDialog saveDialog = new SaveFileDialog();
			saveDialog.InitialDirectory = ECUManager.SwfUI.PathSettings.GetPath( ECUManager.SwfUI.PathType.DataLogs );
			saveDialog.Filter = "Comma Seperated Volume (*.csv)|*.csv"; 
			saveDialog.FilterIndex = 1 ;

			if( saveDialog.ShowDialog() == DialogResult.OK )
			{
				m_project.Export( m_selectedLog, saveDialog.FileName );
			}
		}

		/// <summary>
		/// Works whichever control has focus: Alt moves focus to the tree, Alt+Up or Alt+Down moves
		/// the selection to the previous or next visible node, and Alt+Right or Alt+Left expands or
		/// collapses the selected node. The key is masked with KeyCode so the Alt flag does not
		/// affect the comparisons. Any Alt+arrow is marked handled even when nothing moves.
		/// </summary>
		private void m_keyInterceptor_KeyEvent(object sender, GenericLibrary.Events.KeystrokeEventArgs args)
		{
			Keys keyData = args.Key;
			bool altDown = (keyData & Keys.Alt) == Keys.Alt;
			keyData &= Keys.KeyCode;

			if( altDown )
				m_treeView.Focus();

			if( altDown && keyData == Keys.Up )
			{
				TreeNode tn = this.m_treeView.SelectedNode;
				if( tn != null && tn.PrevVisibleNode != null )
				{
					this.ChangeSelectedNode( tn.PrevVisibleNode );
					UpdateInfoBox();
				}
				args.Handled = true;
			}

			if( altDown && keyData == Keys.Down )
			{
				TreeNode tn = this.m_treeView.SelectedNode;
				if( tn != null && tn.NextVisibleNode != null )
				{
					this.ChangeSelectedNode( tn.NextVisibleNode );
					UpdateInfoBox();
				}
				args.Handled = true;
			}

			if( altDown && keyData == Keys.Right )
			{
				TreeNode tn = this.m_treeView.SelectedNode;
				if( tn != null && (!tn.IsExpanded) )
				{
					tn.Expand();
				}
				args.Handled = true;
			}

			if( altDown && keyData == Keys.Left )
			{
				TreeNode tn = this.m_treeView.SelectedNode;
				if( tn != null && tn.IsExpanded )
				{
					tn.Collapse();
				}
				args.Handled = true;
			}
		}

		/// <summary>
		/// The scatter dialog builds the page itself; a page is raised only when the dialog returns
		/// one.
		/// </summary>
		private void m_scatterSubLogMenuItem_Click( object sender, EventArgs e )
		{
			Dialogs.ScatterDesignDialog scatterDialog = new Lorvabex.DataLogViewer.SwfUI.Dialogs.ScatterDesignDialog();
			scatterDialog.SetViewObject(m_selectedSubLog);

			if( scatterDialog.ShowDialog() == DialogResult.OK )
			{
				if( scatterDialog.ScatterGraphTab != null )
				{
					this.OnCreateNewPage( this, new Lorvabex.DataLogViewer.SwfUI.Events.DisplayPageEventArgs(scatterDialog.ScatterGraphTab) );
				}
			}
		}

		private void m_scatterLogMenuItem_Click( object sender, EventArgs e )
		{
			Dialogs.ScatterDesignDialog scatterDialog = new Lorvabex.DataLogViewer.SwfUI.Dialogs.ScatterDesignDialog();
			scatterDialog.SetViewObject(m_selectedLog);

			if( scatterDialog.ShowDialog() == DialogResult.OK )
			{
				if( scatterDialog.ScatterGraphTab != null )
				{
					this.OnCreateNewPage( this, new Lorvabex.DataLogViewer.SwfUI.Events.DisplayPageEventArgs(scatterDialog.ScatterGraphTab) );
				}
			}
		}

		/// <summary>
		/// After confirmation, the math channel is removed from its log and its information object
		/// is disposed. The cast holds because this item is visible only for math channels.
		/// </summary>
		private void removeMathMenuItem_Click( object sender, EventArgs e )
		{
			DialogResult result = MessageBox.Show( string.Format(Resources.Messages.RemoveMathChannel, m_selectedChannel.ChannelInformation.Name),
				Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning );

			if( result == DialogResult.OK )
			{
				m_selectedLog.RemoveMathThread((Lorvabex.DataLogViewer.Core.MathChannelInformation)m_selectedChannel.ChannelInformation);
				m_selectedChannel.ChannelInformation.Dispose();
			}
		}

		/// <summary>
		/// Opens an empty math-channel dialog bound to the selected log and adds a channel built
		/// from the name, unit, description, equation, time operation and variables that were
		/// entered.
		/// </summary>
		private void m_addMathLogMenuItem_Click( object sender, EventArgs e )
		{
			Dialogs.EditMathChannelDialog mathChannelDialog = new Lorvabex.DataLogViewer.SwfUI.Dialogs.EditMathChannelDialog();
			mathChannelDialog.SetValues( string.Empty, null, false, m_selectedLog );

			if( mathChannelDialog.ShowDialog() == DialogResult.OK )
			{
				Core.MathChannelInformation newMath = 
					new Core.MathChannelInformation(mathChannelDialog.ChannelName, mathChannelDialog.UnitType)
					{
						Description = mathChannelDialog.Description
					};

				newMath.SetEquation(	mathChannelDialog.Equation, 
										mathChannelDialog.TimeOperation, 
										mathChannelDialog.VariableData);

				m_selectedLog.AddMathThread( newMath );
			}
		}

		/// <summary>
		/// The item's check state is flipped by hand and copied to the log. UpdateList then
		/// refreshes the existing nodes in place, because the order flag is false here.
		/// </summary>
		private void m_viewHiddenLogMenuItem_Click( object sender, EventArgs e )
		{
			m_logMenuViewHiddenItem.Checked = ! m_logMenuViewHiddenItem.Checked;
			m_selectedLog.ViewHidden = m_logMenuViewHiddenItem.Checked;
			this.UpdateList();
		}

		private void sublog_NameChanged( Object sender, GenericLibrary.Events.StringChangedEventArgs args )
		{
			UpdateInfoBox();
		}

		private void log_NameChanged( Object sender, GenericLibrary.Events.StringChangedEventArgs args )
		{
			UpdateInfoBox();
		}

		/// <summary>
		/// Invalidate repaints the panel after the sublog's visibility changes.
		/// </summary>
		private void m_includeSubLogMenuItem_Click( object sender, EventArgs e )
		{
			if( m_selectedSubLog != null )	
				m_selectedSubLog.Visible = true;
			this.Invalidate();
		}

		/// <summary>
		/// Builds a new trace page named after the sublog, with every channel on one trace. The
		/// first channel starts trace 0 and each later one is added to it; for channels A, B and C,
		/// trace 1 holds all three. If NewTrace fails for the first channel, it goes onto an
		/// existing trace 0 when the page has one.
		/// </summary>
		private void m_viewAllSubLogMenuItem_Click( object sender, EventArgs e )
		{
			TracePage page = new TracePage();
			this.OnCreateNewPage( this, new Lorvabex.DataLogViewer.SwfUI.Events.DisplayPageEventArgs(page) );
			page.Text = m_selectedSubLog.Name;

			int channelNum = 0;
			foreach( Core.DisplayData displayData in m_selectedSubLog )
			{
				if( channelNum == 0 )
				{
					if( ! page.NewTrace( displayData ) )
					{
						if( page.Count > 0 )
						{
							page[0].Data.Add( displayData );
						}
					}
				}
				else
				{
					if( page.Count > 0 )
					{
						page[0].Data.Add( displayData );
					}
				}
				channelNum++;
			}
		}

		private void m_excludeSubLogMenuItem_Click( object sender, EventArgs e )
		{
			if( m_selectedSubLog != null )	
			{
				m_selectedSubLog.Visible = false;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Rejects a name that any sublog in the same log already has, the selected one included,
		/// so keeping the current name also shows the warning and changes nothing.
		/// </summary>
		private void m_renameSubLogMenuItem_Click( object sender, EventArgs e )
		{
			if( m_selectedSubLog != null )	
			{
				Dialogs.RenameDialog renameDialog = new Lorvabex.DataLogViewer.SwfUI.Dialogs.RenameDialog();
				renameDialog.RenameString = m_selectedSubLog.Name;
				if( renameDialog.ShowDialog() == DialogResult.OK )
				{
					foreach( Core.SubLog subLog in m_selectedSubLog.Log )
					{
						if( subLog.Name == renameDialog.RenameString )
						{
							MessageBox.Show( Resources.Messages.AlreadyContainsSublog, Application.ProductName,
								MessageBoxButtons.OK, MessageBoxIcon.Warning );
							return;
						}
					}

					m_selectedSubLog.Name = renameDialog.RenameString;
				}
			}
		}

		/// <summary>
		/// The dialog covers every log in the project; it is shown only while a log is selected.
		/// </summary>
		private void m_scaleGroupsLogMenuItem_Click(object sender, EventArgs e)
		{
			Dialogs.ChannelGroupsDialog dialog = new Lorvabex.DataLogViewer.SwfUI.Dialogs.ChannelGroupsDialog(m_project.Logs);
			if( m_selectedLog != null )
			{
				dialog.ShowDialog();
			}
		}

		/// <summary>
		/// Acts on the tree's selected node instead of m_selectedLog. After confirmation, the log's
		/// name handlers are removed, its node is taken out of the tree, and the log is deleted
		/// from the project.
		/// </summary>
		private void m_removeLogMenuItem_Click( object sender, EventArgs e )
		{
			LogNode logNode = m_treeView.SelectedNode as LogNode;

			if( logNode != null )
			{
				if( MessageBox.Show( string.Format(Resources.Messages.RemovedPermanently, logNode.Log.Name), Application.ProductName,
						MessageBoxButtons.OKCancel, MessageBoxIcon.Warning ) == DialogResult.OK )
				{
					UnregisterLog( logNode.Log );
					m_treeView.Nodes.Remove( logNode );
					m_project.Delete( logNode.Log );
				}
			}
		}

		private void m_renameLogMenuItem_Click( object sender, EventArgs e )
		{
			if( m_selectedLog != null )
			{
				Dialogs.RenameDialog renameDialog = new Lorvabex.DataLogViewer.SwfUI.Dialogs.RenameDialog();
				renameDialog.RenameString = m_selectedLog.Name;

				if( renameDialog.ShowDialog() == DialogResult.OK )
				{
					m_selectedLog.Name = renameDialog.RenameString;
				}
			}
		}

		/// <summary>
		/// Clicking empty space removes the context menu. A right click selects the node and picks
		/// its menu at once, so the menu matches the node under the pointer. A left click only
		/// records what could be dragged, and NodeMouseClick handles the selection.
		/// </summary>
		private void m_treeView_MouseDown( object sender, MouseEventArgs e )
		{
			m_dragObject = null;
			TreeNode tn = m_treeView.GetNodeAt( e.Location );
			if( tn == null ) m_treeView.ContextMenuStrip = null;
			this.m_treeView.SelectedNode = tn;
			if( tn != null && e.Button == MouseButtons.Right ) ChangeSelectedNode( tn );

			if( e.Button == MouseButtons.Left )
			{
				DisplayDataNode dataNode = tn as DisplayDataNode;
				if( dataNode != null )
				{
					m_dragObject = new Models.TraceDragObject( null, dataNode.DisplayData );
				}

				LogNode logNode = tn as LogNode;
				if( logNode != null )
				{
					m_dragObject = logNode.Log;
				}
			}
		}

		private void m_treeView_MouseMove( object sender, MouseEventArgs e)
		{
			// MouseButtons here is the static Control property, the live button state. DoDragDrop
			// runs until the drop ends, and every move with the left button down and a drag object
			// starts it.
			if( MouseButtons == MouseButtons.Left )
			{
				if( m_dragObject != null )
				{
					m_treeView.DoDragDrop( m_dragObject, DragDropEffects.Move );
				}
			}
		}

		/// <summary>
		/// Math channels open the math editor, filled from the channel, with the name field locked.
		/// After OK, the description, equation and color are always applied, while the name and
		/// unit change only when the math channel is not Locked. Other channels open the general
		/// properties dialog, which edits the display data directly.
		/// </summary>
		private void traceDataPropteriesMenuItem_Click( object sender, EventArgs e )
		{
			if( m_selectedChannel != null )
			{
				if( m_selectedChannel.ChannelInformation is Core.MathChannelInformation )
				{
					Lorvabex.DataLogViewer.SwfUI.Dialogs.EditMathChannelDialog editMath = new Lorvabex.DataLogViewer.SwfUI.Dialogs.EditMathChannelDialog();
					Lorvabex.DataLogViewer.Core.MathChannelInformation math = m_selectedChannel.ChannelInformation as Lorvabex.DataLogViewer.Core.MathChannelInformation;

					editMath.Color = m_selectedChannel.Color;
					editMath.SetValues( math, m_selectedChannel.SubLog.Log );
					editMath.ChannelName = math.Name;
					editMath.TimeOperation = math.TimeOperation;
					editMath.UnitType = math.UnitType;
					editMath.LockName = true;
					editMath.Color = m_selectedChannel.Color;

					if( editMath.ShowDialog() == DialogResult.OK )
					{
						math.Description = editMath.Description;
						math.SetEquation( editMath.Equation, editMath.TimeOperation, editMath.VariableData );
						if( ! math.Locked )
						{
							math.Name = editMath.ChannelName;
							math.UnitType = editMath.UnitType;
						}
						m_selectedChannel.Color = editMath.Color;
					}
				}
				else
				{
					Dialogs.DisplayDataPropertiesDialog propertiesDialog = new Lorvabex.DataLogViewer.SwfUI.Dialogs.DisplayDataPropertiesDialog();
					propertiesDialog.DisplayData = m_selectedChannel;
					propertiesDialog.ShowDialog();
				}
			}
		}

		/// <summary>
		/// -1 puts the selected channel on a new trace of the current trace page, or of a newly
		/// created one.
		/// </summary>
		private void addNewTraceMenuItem_Click(object sender, EventArgs e)
		{
			this.ReassignChannel( -1, false );
		}

		/// <summary>
		/// A double-click also puts the channel on a new trace; by then the first click has already
		/// run NodeMouseClick and set the selection.
		/// </summary>
		private void m_treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			this.ReassignChannel( -1, false );
		}

		/// <summary>
		/// Moves the DataChanged and OffsetChanged subscriptions from the old selection to the new
		/// one, so the info box refreshes when the selected channel's data or its sublog's offset
		/// changes. The context menu is cleared first, so a node that ChangeSelectedNode does not
		/// match has no menu.
		/// </summary>
		private void m_treeView_NodeMouseClick( object sender, TreeNodeMouseClickEventArgs e )
		{
			if( m_selectedChannel != null )
				m_selectedChannel.DataChanged -= m_dataChanged;
			
			if( m_selectedSubLog != null )
				m_selectedSubLog.OffsetChanged -= m_dataChanged;
			
			m_selectedChannel = null;
			m_selectedSubLog = null;
			m_selectedLog = null;
			m_treeView.ContextMenuStrip = null;

			if( e.Node != null )
			{
				ChangeSelectedNode( e.Node );
			}

			if( m_selectedChannel != null )
				m_selectedChannel.DataChanged += m_dataChanged;
			
			if( m_selectedSubLog != null )
				m_selectedSubLog.OffsetChanged += m_dataChanged;
		}

		private void m_selectedSubLog_DataChanged(object sender, EventArgs e)
		{
			UpdateInfoBox();
		}

		/// <summary>
		/// The Tag holds the zero-based trace index set in ModifyDisplayMenu. Checked shows whether
		/// the trace held the channel when the submenu was built, so a checked item removes the
		/// channel from that trace and an unchecked item adds it.
		/// </summary>
		private void menuItem_Click( object sender, EventArgs e )
		{
			ToolStripMenuItem menuItem = sender as ToolStripMenuItem;

			if( menuItem != null )
			{
				if( menuItem.Tag is int )
				{
					int num = (int)menuItem.Tag;

					if( m_selectedChannel != null )
					{
						if( ! menuItem.Checked )
						{
							this.ReassignChannel( num, false );
						}
						else
						{
							this.ReassignChannel( num, true );
						}
					}
				}
			}
		}

		/// <summary>
		/// Raises CreateNewPage only when something has subscribed; otherwise the new page is built
		/// but not hosted.
		/// </summary>
		private void OnCreateNewPage(object sender, Lorvabex.DataLogViewer.SwfUI.Events.DisplayPageEventArgs args)
		{
			if(CreateNewPage != null)
			{
				CreateNewPage(sender, args);
			}
		}
	}
}
