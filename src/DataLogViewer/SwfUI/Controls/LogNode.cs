/*
 * Keeps a tree node in step with a Log by subscribing to its name, sublog, thread and
 * sublog-visibility events, and rebuilding the child nodes in Update. The layout depends on how
 * many sublogs the log has. With more than one, Update reconciles one SubLogNode per sublog that
 * is visible or shown through ViewHidden. With exactly one, it rebuilds that sublog's channels
 * directly under this node, with math channels grouped under one expanded child. SuspendLayout and
 * ResumeLayout defer rebuilds during batches, and Dispose detaches every handler and disposes the
 * children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.GenericLibrary.Events;
using com.Lorvabex.DataLogViewer;
using com.Lorvabex.DataLogViewer.Resources;

namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
    public class LogNode : TreeNode, IDLVTreeNode
    {
        /// <summary>
        /// Set by RegisterLog and cleared to null by UnregisterLog, so after Dispose the Log
        /// property returns null.
        /// </summary>
        private Log m_log;
        /// <summary>
        /// The handler delegates are built once and kept in fields so that UnregisterLog and
        /// m_log_SubLogRemoved detach the same instances that were attached.
        /// </summary>
        private SubLogEventHandler m_sublogRemovedHandle;
        private SubLogEventHandler m_subLogAddedHandle;
        private StringChangedEventHandle m_logNameChanged;
        private ChannelInformationEventHandler m_logThreadAdded;
        private ChannelInformationEventHandler m_logThreadRemoved;
        private EventHandler m_subLogVisibleChanged;
        public LogNode(Log log)
            : this(log, true)
        {
        }

        /// <summary>
        /// The delegates are created first because RegisterLog subscribes them; the final Update
        /// builds the initial children.
        /// </summary>
        public LogNode(Log log, bool showChannels)            
        {
            m_logThreadAdded = new ChannelInformationEventHandler(log_ThreadAdded);
            m_logThreadRemoved = new ChannelInformationEventHandler(log_ThreadRemoved);
            m_sublogRemovedHandle = new SubLogEventHandler(m_log_SubLogRemoved);
            m_subLogVisibleChanged = new EventHandler(sublog_VisibiltyChanged);
            m_logNameChanged = new StringChangedEventHandle(m_log_NameChanged);
            m_subLogAddedHandle = new SubLogEventHandler(m_log_SubLogAdded);
            
            // Size 10 in the system menu font's family.
            this.NodeFont = new Font(SystemFonts.MenuFont.FontFamily, 10);
            this.Text = log.Name;
            this.ForeColor = Color.Black;
            RegisterLog(log);
            Update();
        }

        /// <summary>
        /// Any channel change rebuilds the node through Update.
        /// </summary>
        void log_ThreadRemoved(object sender, ChannelInformationEventArgs args)
        {
            Update();
        }

        void log_ThreadAdded(object sender, ChannelInformationEventArgs args)
        {
            Update();
        }
      
        /// <summary>
        /// While set, Update does no work and only records that a rebuild is pending.
        /// </summary>
        bool m_suspended = false;
        public void SuspendLayout()
        {
            m_suspended = true;
        }
        bool m_rebuildNeeded = false;
        /// <summary>
        /// Runs one deferred Update if any rebuild was requested while suspended, so a batch of log
        /// changes costs a single rebuild.
        /// </summary>
        public void ResumeLayout()
        {
            m_suspended = false;
            if (m_rebuildNeeded)
            {
                Update();
            }
        }

        /// <summary>
        /// Sublogs present now get the visibility handler here; sublogs added later get it in
        /// m_log_SubLogAdded.
        /// </summary>
        private void RegisterLog(Log log)
        {
            m_log = log;
            this.m_log.NameChanged += m_logNameChanged;
            this.m_log.SubLogAdded += m_subLogAddedHandle;
            this.m_log.SubLogRemoved += m_sublogRemovedHandle;
            this.m_log.ThreadAdded += m_logThreadAdded;
            this.m_log.ThreadRemoved += m_logThreadRemoved;
            foreach (SubLog lg in log)
            {
                lg.VisibiltyChanged += m_subLogVisibleChanged;
            }            
        }

        /// <summary>
        /// Detaches the visibility handler from the removed sublog so it stops calling into this
        /// node, then rebuilds.
        /// </summary>
        void m_log_SubLogRemoved(object sender, SubLogEventArgs args)
        {
            args.SubLog.VisibiltyChanged -= m_subLogVisibleChanged;
            this.Update();
        }

        void m_log_SubLogAdded(object sender, SubLogEventArgs args)
        {
            args.SubLog.VisibiltyChanged += m_subLogVisibleChanged;
            this.Update();
        }

        /// <summary>
        /// Mirrors RegisterLog, including the per-sublog visibility handlers.
        /// </summary>
        private void UnregisterLog(Log log)
        {
            log.NameChanged -= m_logNameChanged;
            this.m_log.SubLogAdded -= m_subLogAddedHandle;
            this.m_log.SubLogRemoved -= m_sublogRemovedHandle;
            this.m_log.ThreadAdded -= m_logThreadAdded;
            this.m_log.ThreadRemoved -= m_logThreadRemoved;            
            foreach (SubLog lg in log)
            {
                lg.VisibiltyChanged -= m_subLogVisibleChanged;
            }            
            m_log = null;
        }

        private void sublog_VisibiltyChanged(object sender, EventArgs e)
        {
            Update();
        }

        /// <summary>
        /// Disposes only the direct children that implement IDLVTreeNode, and does not remove them
        /// from parent.Nodes.
        /// </summary>
        private static void DisposeChildNodes(TreeNode parent)
        {
            foreach (TreeNode child in parent.Nodes)
            {
                IDLVTreeNode disposableChild = child as IDLVTreeNode;
                if (disposableChild != null)
                {
                    disposableChild.Dispose();
                }
            }
        }

        /// <summary>
        /// Only the label changes; the children are not rebuilt.
        /// </summary>
        private void m_log_NameChanged(object sender, StringChangedEventArgs e)
        {
            this.Text = m_log.Name;
        }

        /// <summary>
        /// Rebuilds the children for the current sublog count; when the count is zero neither
        /// branch runs and the existing nodes stay.
        /// </summary>
        public void Update()
        {
            if (m_suspended)
            {
                m_rebuildNeeded = true;
                return;
            }

            Color logColor = Color.Black;
            

            IDLVTreeNode disposable;
            foreach (TreeNode node in this.Nodes)
            {
                disposable = node as IDLVTreeNode;
                // Only the single-sublog layout clears its children; the other layout disposes the
                // nodes it removes and keeps the rest hooked to their sublogs.
                if (disposable != null && m_log.Count == 1)
                {
                    disposable.Dispose();
                }

            }

            // Reconciles in place. For example, suppose sublogs A and B are both visible and the
            // node still holds channel nodes from the single-sublog layout. The scan for A finds
            // no match, queues the channel nodes and inserts A's SubLogNode at index 0. The scan
            // for B then inserts B's SubLogNode at index 1.
            if (m_log.Count > 1)
            {
                List<IDLVTreeNode> removeNodes = new List<IDLVTreeNode>();
                List<TreeNode> removePlainNodes = new List<TreeNode>();
                int index = 0;
                foreach (SubLog dataview in m_log)
                {

                    bool flag = false;

                    foreach (TreeNode node in this.Nodes)
                    {
                        SubLogNode subLogNode = node as SubLogNode;
                                                
                        if (subLogNode != null && subLogNode.SubLog == dataview)
                        {
                            flag = true;

                            // A matching node stays and refreshes if its sublog is visible or the
                            // log shows hidden sublogs; otherwise it is queued for removal.
                            if (subLogNode.SubLog.Visible || subLogNode.SubLog.Log.ViewHidden)
                            {
                                subLogNode.Update();
                            }
                            else
                            {
                                removeNodes.Add(subLogNode);
                            }
                        }
                        else if (subLogNode == null)
                        {
                            IDLVTreeNode disposableNode = node as IDLVTreeNode;
                            if (disposableNode != null)
                            {
                                removeNodes.Add(disposableNode);
                            }
                            else if (!removePlainNodes.Contains(node))
                            {
                                removePlainNodes.Add(node);
                            }
                        }

                    }
                    // index is the sublog's position in the log, so new nodes are inserted in log
                    // order.
                    if (flag == false && ((dataview.Visible) || dataview.Log.ViewHidden))
                    {
                        this.Nodes.Insert(index, new SubLogNode(dataview));
                    }
                    index++;
                }
                // Removal waits until the loops finish because this.Nodes cannot change while it
                // is being enumerated.
                foreach (IDLVTreeNode removeNode in removeNodes)
                {
                    this.Nodes.Remove(removeNode as TreeNode);
                    removeNode.Dispose();
                }
                // Plain nodes have no Dispose, so their IDLVTreeNode children are disposed before
                // the node is removed.
                foreach (TreeNode removePlainNode in removePlainNodes)
                {
                    DisposeChildNodes(removePlainNode);
                    this.Nodes.Remove(removePlainNode);
                }

            }
            else if(m_log.Count == 1)
            {
                SubLog logView = m_log[0];
                foreach (TreeNode child in this.Nodes)
                {
                    if (!(child is IDLVTreeNode))
                    {
                        DisposeChildNodes(child);
                    }
                }
                this.Nodes.Clear();

                List<DisplayData> mathChannels = new List<DisplayData>();
                foreach (DisplayData display in logView)
                {
                    // Math channels are chosen by their ChannelInformation type and moved into a
                    // group added after all other channels.
                    if (display.ChannelInformation is MathChannelInformation)
                    {
                        mathChannels.Add(display);
                        continue;
                    }

                    DisplayDataNode dataNode = new DisplayDataNode(display);
                    
                    this.Nodes.Add(dataNode);

                
                }
                // The group exists only when there is at least one math channel; it is expanded
                // and colored with logColor.
                if (mathChannels.Count > 0)
                {
                    TreeNode mathNode = new TreeNode(Strings.MathChannels);
                    mathNode.ForeColor = logColor;
                    mathNode.NodeFont = ChannelInfoNode.DefaultFont;
                    foreach (DisplayData dd in mathChannels)
                    {
                        DisplayDataNode mathDisplayNode = new DisplayDataNode(dd);
                        mathDisplayNode.ForeColor = logColor;
                        mathNode.Nodes.Add(mathDisplayNode);      
                    }
                    mathNode.Expand();
                    this.Nodes.Add(mathNode);
                }
            }
        }

        public Log Log
        {
            get
            {
                return m_log;
            }
        }

        #region IDisposable Members
        /// <summary>
        /// Unsubscribes from the log so it stops calling into this node, then disposes the child
        /// nodes.
        /// </summary>
        public void Dispose()
        {
            if (m_log != null)
            {
                UnregisterLog(m_log);
            }
            // IDLVTreeNode children dispose themselves; plain nodes such as the math group have
            // their IDLVTreeNode children disposed instead.
            foreach (TreeNode node in this.Nodes)
            {
                IDLVTreeNode disposableNode = node as IDLVTreeNode;

                if (disposableNode != null)
                {
                    disposableNode.Dispose();
                }
                else
                {
                    DisposeChildNodes(node);
                }
            }

        }

        #endregion
    }
}
