/*
 * Hosts a collapsible menu area beside a main content panel and shows one MenuBarItem at a time
 * inside it. While unpinned, a hover strip sits on the docked edge. Hovering a tab, or clicking
 * its tooltip, selects that item and slides the menu panel open. A one-second timer slides the
 * panel shut once the mouse is outside the strip, menu and splitter area. While pinned, the hover
 * strip is hidden and the panel stays open beside the main panel, with an inner tab strip for
 * switching items. Both strips are kept index-aligned with m_menus, and m_menuWidth holds the size
 * along the dock axis that splitter drags update and that pinning and sliding restore.
 */
using System;
using System.Collections.Generic;
using com.Lorvabex.GenericLibrary.Tools;

namespace com.Lorvabex.GenericLibrary.Controls
{
    /// <summary>
    /// For Top and Bottom docking, every "width" member (MenuWidth, m_menuWidth) holds a height,
    /// because each resize branches on m_dock and uses the size along the dock axis.
    /// </summary>
    public class MenuBar : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Backing value of MenuVisible; OnPinnedChanged also reads it to decide whether the
        /// splitter may be shown.
        /// </summary>
        private bool m_visible = true;
        /// <summary>
        /// Single tooltip instance reused by ShowToolTip; its Click selects the tab stored in
        /// m_toolTipIndex.
        /// </summary>
        private MessageToolTip m_msgToolTip;
        private System.Windows.Forms.Timer m_toolTipTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Ticks counted since the tooltip was shown; m_toolTipTimer_Tick hides the tooltip once
        /// this reaches 4.
        /// </summary>
        private int m_toolTipCounter;
        /// <summary>
        /// True after SlideOut finishes and false after SlideIn; together with m_pinned it decides
        /// splitter visibility.
        /// </summary>
        private bool m_expanded = true;
        private System.Windows.Forms.DockStyle m_dock = System.Windows.Forms.DockStyle.Left;
        /// <summary>
        /// Item order here matches the tab order in tabStripCtrl and tabStrip1, so one index
        /// addresses all three.
        /// </summary>
        private List<MenuBarItem> m_menus = new List<MenuBarItem>();
        /// <summary>
        /// -1 means no item is shown; SetMenu may also store an out-of-range value, which leaves
        /// the dock panel empty.
        /// </summary>
        private int m_selectedIndex = -1;
        /// <summary>
        /// Auto-collapse timer: each tick may slide the menu in, so it is stopped while pinned,
        /// while RemainExpanded is set and during splitter drags.
        /// </summary>
        private System.Windows.Forms.Timer m_timer;
        private bool m_pinned;
        private bool m_remainExpanded;
        /// <summary>
        /// Set during a slide so that splitter_Move ignores the intermediate sizes.
        /// </summary>
        private bool m_sliding;
        /// <summary>
        /// Size along the dock axis that the menu opens to; starts at 50 in the constructor.
        /// </summary>
        private int m_menuWidth;
        /// <summary>
        /// Kept in a field so the same delegate instance is attached to every added item.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler m_propertyChangedEventHandler;
        /// <summary>
        /// Index of the tab whose tooltip is showing, or -1; reset whenever the tooltip is hidden
        /// or the menu slides out.
        /// </summary>
        private int m_toolTipIndex = -1;
        /// <summary>
        /// Raised only inside OnPinnedChanged, so that the panel resizes there do not overwrite
        /// m_menuWidth through splitter_Move.
        /// </summary>
        private bool m_suspendWidthChange;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Splitter splitter;
        private System.Windows.Forms.Panel menuPanel;
        private TabStrip tabStripCtrl;
        private System.Windows.Forms.Panel menuDockPanel;
        private SlideMenuBar panel2;
        private HoverStrip tabStrip1;

        /// <summary>
        /// Default form: starts collapsed and docked on the right.
        /// </summary>
        public MenuBar()
            : this(false, System.Windows.Forms.DockStyle.Right)
        {
        }

        /// <summary>
        /// startExpanded only decides whether the menu panel starts at zero size; the control
        /// always starts unpinned, with the hover strip visible and the auto-collapse timer
        /// running.
        /// </summary>
        public MenuBar(bool startExpanded, System.Windows.Forms.DockStyle dock)
        {
            InitializeComponent();
            m_msgToolTip = new MessageToolTip();
            m_msgToolTip.Click += new EventHandler(m_msgToolTip_Click);
            // Created once and stored so that Add can subscribe the same handler to each item.
            m_propertyChangedEventHandler = new System.ComponentModel.PropertyChangedEventHandler(menu_PropertyChanged);
            panel2.PinnedStateChanged += new EventHandler(menu_PinnedStateChanged);
            tabStripCtrl.SelectedIndexChanged += new EventHandler(tabStrip_SelectedIndexChanged);
            tabStrip1.HoverIndexChanged += new EventHandler(tabStrip1_HoverIndexChanged);
            // The dock side is applied to the menu panel, hover strip and splitter so all three
            // stack on the same edge.
            m_dock = dock;
            menuPanel.Dock = m_dock;
            tabStrip1.Dock = m_dock;
            splitter.Dock = m_dock;
            mainPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            m_pinned = false;
            m_remainExpanded = false;
            m_sliding = false;
            m_menuWidth = 50;
            // Collapsing only zeroes the size on the dock axis; menuDockPanel keeps its size, so
            // SlideOut has a target size to grow toward.
            if (!startExpanded)
            {
                if (m_dock == System.Windows.Forms.DockStyle.Left || m_dock == System.Windows.Forms.DockStyle.Right)
                {
                    menuPanel.Width = 0;
                }
                else if (m_dock == System.Windows.Forms.DockStyle.Bottom || m_dock == System.Windows.Forms.DockStyle.Top)
                {
                    menuPanel.Height = 0;
                }
            }
            m_expanded = startExpanded;
            splitter.MouseDown += new System.Windows.Forms.MouseEventHandler(splitter_MouseDown);
            splitter.MouseUp += new System.Windows.Forms.MouseEventHandler(splitter_MouseUp);
            splitter.Move += new EventHandler(splitter_Move);
            // Same z-order as the unpinned branch of OnPinnedChanged.
            panel1.BringToFront();
            mainPanel.SendToBack();
            m_timer = new System.Windows.Forms.Timer();
            m_timer.Interval = 1000;
            m_timer.Tick += new EventHandler(m_timer_Tick);
            m_timer.Start();
            // Replaces the instance from the field initializer; it is not started here, only by
            // ShowToolTip.
            m_toolTipTimer = new System.Windows.Forms.Timer();
            m_toolTipTimer.Interval = 1000;
            m_toolTipTimer.Tick += new EventHandler(m_toolTipTimer_Tick);
        }

        void m_toolTipTimer_Tick(object sender, EventArgs e)
        {

            // Interval is 1000 ms and the counter starts at 0, so ticks 1 to 4 raise it to 4 and
            // tick 5 hides the tooltip, about five seconds after it was shown.
            if (m_toolTipCounter >= 4)
            {
                ToolTipMonitor.Default.Hide();
                m_toolTipIndex = -1;
                m_toolTipCounter = 0;
                m_toolTipTimer.Stop();
            }
            else
                m_toolTipCounter++;
        }

        /// <summary>
        /// Clicking the tooltip acts like hovering its tab: it selects that menu and, unless
        /// pinned, opens the panel.
        /// </summary>
        void m_msgToolTip_Click(object sender, EventArgs e)
        {
            if (m_toolTipIndex != -1)
                SetMenu(m_toolTipIndex);
            else
                return;

            if (!m_pinned)
                SlideOut();
        }

        /// <summary>
        /// Returns false without showing anything while pinned, because the hover strip the tooltip
        /// points at is hidden then. The tip is anchored 20 pixels to the right of the tab's
        /// bounding rectangle on the hover strip. The five-second hide countdown restarts on each
        /// call.
        /// </summary>
        public bool ShowToolTip(MenuBarItem item, string label, string msg)
        {
            if (m_pinned)
                return false;

            m_toolTipIndex = m_menus.IndexOf(item);

            System.Drawing.Rectangle rec = tabStrip1.GetBoundingRect(m_toolTipIndex);
            System.Drawing.Point p;

            p = new System.Drawing.Point(rec.Location.X + 20, rec.Location.Y);

            m_msgToolTip.SetMessage(label, msg, tabStrip1, p);
            ToolTipMonitor.Default.Show(m_msgToolTip, tabStrip1, p);

            m_toolTipCounter = 0;
            m_toolTipTimer.Start();
            return true;
        }

        /// <summary>
        /// When Invoker reports that marshaling is needed, the handler re-issues itself through
        /// Invoker.Execute and returns, so the body only runs when InvokeRequired is false.
        /// </summary>
        void tabStrip1_HoverIndexChanged(object sender, EventArgs e)
        {
            if (Invoker.InvokeRequired)
            {
                Invoker.Execute(delegate
                {
                    tabStrip1_HoverIndexChanged(sender, e);
                });
                return;
            }

            // A hover index of -1 (the mouse has left the tabs) does nothing here; closing is left
            // to the one-second timer.
            if (tabStrip1.HoverIndex != -1)
                SetMenu(tabStrip1.HoverIndex);
            else
                return;

            if (!m_pinned)
                SlideOut();
        }

        /// <summary>
        /// Only tabStripCtrl, the strip shown while pinned, is wired to this handler.
        /// </summary>
        void tabStrip_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabStrip ctrl = sender as TabStrip;
            if (ctrl != null)
                SetMenu(ctrl.SelectedIndex);
        }

        /// <summary>
        /// The dock panel is docked to the side opposite m_dock, e.g. Left gives Right. m_dock is
        /// the side fixed in the constructor, not this control's own Dock value.
        /// </summary>
        protected override void OnDockChanged(EventArgs e)
        {
            base.OnDockChanged(e);

            if (m_dock == System.Windows.Forms.DockStyle.Left)
                menuDockPanel.Dock = System.Windows.Forms.DockStyle.Right;
            else if (m_dock == System.Windows.Forms.DockStyle.Bottom)
                menuDockPanel.Dock = System.Windows.Forms.DockStyle.Top;
            else if (m_dock == System.Windows.Forms.DockStyle.Top)
                menuDockPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            else if (m_dock == System.Windows.Forms.DockStyle.Right)
                menuDockPanel.Dock = System.Windows.Forms.DockStyle.Left;
        }

        /// <summary>
        /// The hover strip appears only while unpinned, and the splitter only when the menu is open
        /// or pinned.
        /// </summary>
        public bool MenuVisible
        {
            get { return m_visible; }
            set
            {
                m_visible = value;
                tabStrip1.Visible = value && !m_pinned;
                menuPanel.Visible = value;
                splitter.Visible = value && (m_expanded || m_pinned);
                splitter.BringToFront();
                // Keeps the pinned z-order, in which the main panel is docked after the menu and
                // fills the space left beside it.
                if (m_pinned)
                    mainPanel.BringToFront();


            }
        }

        /// <summary>
        /// The value is always pushed to the header bar. OnPinnedChanged runs only on a real
        /// change; otherwise just the splitter visibility is re-synced.
        /// </summary>
        public bool Pinned
        {
            get { return m_pinned; }
            set
            {
                panel2.Pinned = value;
                if (m_pinned != value)
                {
                    m_pinned = value;
                    OnPinnedChanged();
                }
                else
                    splitter.Visible = m_pinned;
            }
        }

        /// <summary>
        /// Ignored for the timer while pinned, because the timer is stopped then. Turning it off
        /// restarts the timer only if the menu panel is currently open along the dock axis.
        /// </summary>
        public bool RemainExpanded
        {
            get { return m_remainExpanded; }
            set
            {
                m_remainExpanded = value;
                if (!m_pinned)
                {
                    if (m_remainExpanded)
                        m_timer.Stop();
                    else if (!m_remainExpanded)
                    {
                        if ((menuPanel.Width > 0 &&
                        (m_dock == System.Windows.Forms.DockStyle.Left || m_dock == System.Windows.Forms.DockStyle.Right)) ||
                        (menuPanel.Height > 0 &&
                        (m_dock == System.Windows.Forms.DockStyle.Bottom || m_dock == System.Windows.Forms.DockStyle.Top)))
                            m_timer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Throws the List index exception for an index outside m_menus.
        /// </summary>
        public MenuBarItem this[int index]
        {
            get { return m_menus[index]; }
        }

        public int SelectedIndex
        {
            get { return m_selectedIndex; }
        }

        /// <summary>
        /// While pinned, the value sizes the menu panel directly. While unpinned, it sizes the dock
        /// panel, which SlideOut then grows the menu panel to. For Top and Bottom docking it is
        /// applied as a height.
        /// </summary>
        public int MenuWidth
        {
            get { return m_menuWidth; }
            set
            {
                if (m_menuWidth != value)
                {
                    m_menuWidth = value;
                    if (m_dock == System.Windows.Forms.DockStyle.Left || m_dock == System.Windows.Forms.DockStyle.Right)
                    {
                        if (m_pinned)
                            menuPanel.Width = m_menuWidth;
                        else
                            menuDockPanel.Width = m_menuWidth;
                    }
                    else if (m_dock == System.Windows.Forms.DockStyle.Bottom || m_dock == System.Windows.Forms.DockStyle.Top)
                    {
                        if (m_pinned)
                            menuPanel.Height = m_menuWidth;
                        else
                            menuDockPanel.Height = m_menuWidth;
                    }
                }
            }
        }

        public System.Windows.Forms.Panel MainPanel
        {
            get { return mainPanel; }
        }

        /// <summary>
        /// Selecting the current index again does nothing. m_selectedIndex is updated before
        /// tabStripCtrl.SelectedIndex is set, so if that raises SelectedIndexChanged, the
        /// re-entrant SetMenu call sees the same index and returns.
        /// </summary>
        public void SetMenu(int index)
        {
            if (m_selectedIndex != index)
            {
                // The previous item is removed before the new one is added, so the dock panel
                // holds at most one item.
                menuDockPanel.Controls.Clear();

                m_selectedIndex = index;
                // An index of -1 or past the end leaves the dock panel empty but is still stored
                // and passed to tabStripCtrl.
                if (m_selectedIndex > -1 && m_selectedIndex < m_menus.Count)
                {
                    MenuBarItem item = m_menus[m_selectedIndex];
                    panel2.Text = item.TabText;
                    item.Dock = System.Windows.Forms.DockStyle.Fill;
                    item.SuspendLayout();
                    menuDockPanel.Controls.Add(item);
                    item.ResumeLayout();
                }
                tabStripCtrl.SelectedIndex = index;
            }
        }

        /// <summary>
        /// The item gets its position in m_menus, and both strips get a tab at that same position.
        /// A visible item becomes selected, so after several adds the last visible one is shown.
        /// </summary>
        public void Add(MenuBarItem menu)
        {
            menu.SetParent(this, m_menus.Count);
            m_menus.Add(menu);
            tabStripCtrl.Add(menu.TabText, menu.Image, menu.TabVisible);
            tabStrip1.Add(menu.TabText, menu.Image, menu.TabVisible);
            if(menu.TabVisible)
                SetMenu(m_menus.Count - 1);

            menu.PropertyChanged += m_propertyChangedEventHandler;
        }

        /// <summary>
        /// Each case finds the item's index with IndexOf and updates the tab at that position in
        /// both strips. The header text changes only when the renamed item is the selected one,
        /// compared by reference.
        /// </summary>
        void menu_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            MenuBarItem item = sender as MenuBarItem;
            if (item != null)
            {
                if (e.PropertyName == "TabText")
                {
                    int k = m_menus.IndexOf(item);

                    tabStripCtrl.Rename(k, item.TabText);
                    tabStrip1.Rename(k, item.TabText);

                    if (m_selectedIndex >= 0 && m_selectedIndex < m_menus.Count && (object)m_menus[m_selectedIndex] == (object)item)
                        panel2.Text = item.TabText;
                }
                else if (e.PropertyName == "Image")
                {
                    int k = m_menus.IndexOf(item);
                    tabStripCtrl.ChangeImage(k, item.Image);
                    tabStrip1.ChangeImage(k, item.Image);
                }
                else if (e.PropertyName == "Visibility")
                {
                    int k = m_menus.IndexOf(item);

                    tabStripCtrl.ChangeVisibility(k, item.TabVisible);
                    tabStrip1.ChangeVisibility(k, item.TabVisible);

                    // Selects a newly visible item only when nothing is selected yet; an existing
                    // selection is kept.
                    if (m_selectedIndex == -1 && item.TabVisible)
                        SetMenu(k);

                }
            }
        }

        /// <summary>
        /// Expand and Contract do nothing while pinned, since the pinned panel stays at its stored
        /// size.
        /// </summary>
        public void Expand()
        {
            if (!m_pinned)
                SlideOut();
        }

        public void Contract()
        {
            if (!m_pinned)
                SlideIn();
        }

        /// <summary>
        /// Collapses the panel in ten equal steps and then forces exactly zero, so truncation
        /// cannot leave a pixel. For example, a width of 100 gives steps of 10: 90, 80 … 0. The
        /// timer is stopped first, since a closed panel has nothing to close.
        /// </summary>
        private void SlideIn()
        {
            if (m_dock == System.Windows.Forms.DockStyle.Left || m_dock == System.Windows.Forms.DockStyle.Right)
            {
                if (menuPanel.Width > 0)
                {
                    m_timer.Stop();
                    m_sliding = true;
                    float w = menuPanel.Width;
                    float i = w / 10.0f;
                    for (int x = 1; x < 11; x++)
                        menuPanel.Width = (int)(w - (x * i));

                    menuPanel.Width = 0;
                    splitter.Visible = false;
                    m_sliding = false;
                    m_expanded = false;
                }
            }
            else if (m_dock == System.Windows.Forms.DockStyle.Bottom || m_dock == System.Windows.Forms.DockStyle.Top)
            {
                if (menuPanel.Height > 0)
                {
                    m_timer.Stop();
                    m_sliding = true;
                    float h = menuPanel.Height;
                    float i = h / 10.0f;
                    for (int x = 1; x < 11; x++)
                        menuPanel.Height = (int)(h - (x * i));

                    menuPanel.Height = 0;
                    splitter.Visible = false;
                    m_sliding = false;
                    m_expanded = false;
                }
            }
        }

        /// <summary>
        /// Grows menuPanel from w in ten steps of i, then snaps it to menuDockPanel.Width so float
        /// truncation cannot leave it a pixel short.
        /// </summary>
        private void AdjustWidth(float w, float i)
        {
            if (Invoker.InvokeRequired)
            {
                Invoker.Execute(delegate
                {
                    AdjustWidth(w,i);
                });
                return;
            }

            for (int x = 1; x < 11; x++)
                menuPanel.Width = (int)(w + (x * i));

            menuPanel.Width = menuDockPanel.Width;
        }

        private void AdjustHeight(float h, float i)
        {
            if (Invoker.InvokeRequired)
            {
                Invoker.Execute(delegate
                {
                    AdjustHeight(h, i);
                });
                return;
            }

            for (int x = 1; x < 11; x++)
                menuPanel.Height = (int)(h + (x * i));

            menuPanel.Height = menuDockPanel.Height;
        }

        /// <summary>
        /// Uses the same Invoker re-dispatch as AdjustWidth so the splitter changes in the same way
        /// as the panel size.
        /// </summary>
        private void SplitterVisibility(bool value)
        {
            if (Invoker.InvokeRequired)
            {
                Invoker.Execute(delegate
                {
                    SplitterVisibility(value);
                });
                return;
            }

            splitter.Visible = value;
        }

        /// <summary>
        /// Any tooltip is hidden first, because the panel now shows the item. The panel opens only
        /// when its size is below m_menuWidth. The step is a tenth of the gap to the dock panel's
        /// size: from 0 toward 120, steps of 12. The auto-collapse timer restarts afterwards.
        /// </summary>
        private void SlideOut()
        {
            ToolTipMonitor.Default.Hide();
            m_toolTipIndex = -1;
            if (m_dock == System.Windows.Forms.DockStyle.Left || m_dock == System.Windows.Forms.DockStyle.Right)
            {
                if (menuPanel.Width < m_menuWidth)
                {
                    m_sliding = true;
                    float w = menuPanel.Width;
                    float i = (menuDockPanel.Width - w) / 10.0f;
                    AdjustWidth(w, i);
                    SplitterVisibility(true);
                    m_sliding = false;
                    m_timer.Start();
                    m_expanded = true;
                }
            }
            else if (m_dock == System.Windows.Forms.DockStyle.Bottom || m_dock == System.Windows.Forms.DockStyle.Top)
            {
                if (menuPanel.Height < m_menuWidth)
                {
                    m_sliding = true;
                    float h = menuPanel.Height;
                    float i = (menuDockPanel.Height - h) / 10.0f;
                    AdjustHeight(h, i);
                    SplitterVisibility(true);
                    m_sliding = false;
                    m_timer.Start();
                    m_expanded = true;
                }
            }
        }

        /// <summary>
        /// Width changes are suspended for the whole switch so the resizes here do not alter
        /// m_menuWidth through splitter_Move.
        /// </summary>
        private void OnPinnedChanged()
        {
            m_suspendWidthChange = true;

            splitter.Visible = m_visible && (m_expanded || m_pinned);
            if (m_pinned)
            {
                m_timer.Stop();
                // The inner tab strip is shown only when there is more than one menu to switch
                // between.
                if (m_menus.Count > 1)
                    tabStripCtrl.Visible = true;
                tabStrip1.Visible = false;
                // When pinned, the dock panel fills the menu panel, so the content follows the
                // panel size set from m_menuWidth.
                menuDockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                if (m_dock == System.Windows.Forms.DockStyle.Left || m_dock == System.Windows.Forms.DockStyle.Right)
                    menuPanel.Width = m_menuWidth;
                else
                    menuPanel.Height = m_menuWidth;
                // The main panel is brought to the front, so it is docked after the menu panel and
                // takes only the remaining space.
                mainPanel.BringToFront();
            }
            else
            {
                tabStripCtrl.Visible = false;
                tabStrip1.SendToBack();
                tabStrip1.Visible = true;
                // The hover strip now takes its own space on the edge, so its size is taken off
                // the menu panel. The dock panel is pinned to the far side at that size. For
                // example, Left with 120 and a strip of 20 gives 100, docked Right.
                if (m_dock == System.Windows.Forms.DockStyle.Left)
                {
                    menuPanel.Width = menuPanel.Width - tabStrip1.Width;
                    menuDockPanel.Dock = System.Windows.Forms.DockStyle.Right;
                    menuDockPanel.Width = menuPanel.Width;
                }
                else if (m_dock == System.Windows.Forms.DockStyle.Bottom)
                {
                    menuPanel.Height = menuPanel.Height - tabStrip1.Height;
                    menuDockPanel.Dock = System.Windows.Forms.DockStyle.Top;
                    menuDockPanel.Height = menuPanel.Height;
                }
                else if (m_dock == System.Windows.Forms.DockStyle.Top)
                {
                    menuPanel.Height = menuPanel.Height - tabStrip1.Height;
                    menuDockPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
                    menuDockPanel.Height = menuPanel.Height;
                }
                else if (m_dock == System.Windows.Forms.DockStyle.Right)
                {
                    menuPanel.Width = menuPanel.Width - tabStrip1.Width;
                    menuDockPanel.Dock = System.Windows.Forms.DockStyle.Left;
                    menuDockPanel.Width = menuPanel.Width;
                }
                // The main panel goes to the back, so it is docked first across the whole area and
                // the sliding menu panel lies over it instead of pushing it.
                panel1.BringToFront();
                mainPanel.SendToBack();
                m_timer.Start();
            }

            m_suspendWidthChange = false;
            // Focus goes to the shown item only if the selection is a valid index.
            if (m_selectedIndex != -1 && m_menus.Count > m_selectedIndex)
                m_menus[m_selectedIndex].Focus();
        }

        /// <summary>
        /// The auto-collapse timer is stopped and disposed regardless of the disposing flag, so no
        /// tick can reach a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (m_timer != null)
            {
                m_timer.Stop();
                m_timer.Dispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void splitter_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!m_pinned)
            {
                m_timer.Start();
            }
        }

        /// <summary>
        /// Auto-collapse is paused while the splitter is dragged, so a tick cannot slide the panel
        /// shut mid-drag; MouseUp resumes it.
        /// </summary>
        private void splitter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!m_pinned)
            {
                m_timer.Stop();
            }
        }

        void splitter_Move(object sender, EventArgs e)
        {
            if (m_suspendWidthChange)
                return;

            // While pinned, the dragged size of the menu panel itself becomes the stored menu
            // width.
            if (m_pinned)
            {
                if (m_dock == System.Windows.Forms.DockStyle.Left || m_dock == System.Windows.Forms.DockStyle.Right)
                    m_menuWidth = menuPanel.Width;
                else if (m_dock == System.Windows.Forms.DockStyle.Bottom || m_dock == System.Windows.Forms.DockStyle.Top)
                    m_menuWidth = menuPanel.Height;
            }
            // While unpinned, the hover strip sits outside the menu panel, so the stored width
            // adds the strip back in; OnPinnedChanged subtracts it again when unpinning. The
            // m_sliding check keeps the intermediate animation sizes from being saved as the
            // user's width.
            if (!m_pinned && !m_sliding)
            {
                if (m_dock == System.Windows.Forms.DockStyle.Left || m_dock == System.Windows.Forms.DockStyle.Right)
                {
                    m_menuWidth = menuPanel.Width + tabStrip1.Width;
                    menuDockPanel.Width = m_menuWidth;
                }
                else if (m_dock == System.Windows.Forms.DockStyle.Bottom || m_dock == System.Windows.Forms.DockStyle.Top)
                {
                    m_menuWidth = menuPanel.Height + tabStrip1.Height;
                    menuDockPanel.Height = m_menuWidth;
                }
            }
        }

        /// <summary>
        /// Each tick builds, in this control's coordinates, the band along the docked edge that
        /// covers the hover strip, menu panel and splitter. The panel slides in only if it is open,
        /// the mouse is outside that band and the bar is unpinned. For example, Left with a 20
        /// strip, 100 menu and 3 splitter keeps it open while the mouse x is under 123.
        /// </summary>
        void m_timer_Tick(object sender, EventArgs e)
        {
            if (!m_remainExpanded)
            {
                if (m_dock == System.Windows.Forms.DockStyle.Left)
                {
                    System.Drawing.Rectangle rec = new System.Drawing.Rectangle(0, 0, tabStrip1.Width + menuPanel.Width + splitter.Width, this.Height);
                    if (menuPanel.Width > 0 && !rec.Contains(this.PointToClient(System.Windows.Forms.Control.MousePosition)) && !m_pinned)
                        SlideIn();
                }
                else if (m_dock == System.Windows.Forms.DockStyle.Bottom)
                {
                    System.Drawing.Rectangle rec = new System.Drawing.Rectangle(0, splitter.Top, this.Width, tabStrip1.Height + menuPanel.Height + splitter.Height);
                    if (menuPanel.Height > 0 && !rec.Contains(this.PointToClient(System.Windows.Forms.Control.MousePosition)) && !m_pinned)
                        SlideIn();
                }
                else if (m_dock == System.Windows.Forms.DockStyle.Top)
                {
                    System.Drawing.Rectangle rec = new System.Drawing.Rectangle(0, 0, this.Width, tabStrip1.Height + menuPanel.Height + splitter.Height);
                    if (menuPanel.Height > 0 && !rec.Contains(this.PointToClient(System.Windows.Forms.Control.MousePosition)) && !m_pinned)
                        SlideIn();
                }
                else if (m_dock == System.Windows.Forms.DockStyle.Right)
                {
                    System.Drawing.Rectangle rec = new System.Drawing.Rectangle(splitter.Left, 0, tabStrip1.Width + menuPanel.Width + splitter.Width, this.Height);
                    if (menuPanel.Width > 0 && !rec.Contains(this.PointToClient(System.Windows.Forms.Control.MousePosition)) && !m_pinned)
                        SlideIn();
                }
            }
        }

        /// <summary>
        /// Lets the pin button on the header bar drive Pinned.
        /// </summary>
        void menu_PinnedStateChanged(object sender, EventArgs e)
        {
            SlideMenuBar item = sender as SlideMenuBar;
            if (item != null)
                Pinned = item.Pinned;
        }

        /// <summary>
        /// Builds the control tree. MenuBar holds panel1 (fill) and the hover strip. panel1 holds
        /// the main panel, splitter and menu panel. The menu panel holds the dock panel, the header
        /// bar on top and the inner tab strip at the bottom, which starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.splitter = new System.Windows.Forms.Splitter();
            this.menuPanel = new System.Windows.Forms.Panel();
            this.menuDockPanel = new System.Windows.Forms.Panel();
            this.panel2 = new SlideMenuBar();
            this.tabStripCtrl = new TabStrip();
            this.tabStrip1 = new HoverStrip();
            this.panel1.SuspendLayout();
            this.menuPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.mainPanel);
            this.panel1.Controls.Add(this.splitter);
            this.panel1.Controls.Add(this.menuPanel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(20, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(366, 394);
            this.panel1.TabIndex = 0;
            // 
            // mainPanel
            // 
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(100, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(266, 394);
            this.mainPanel.TabIndex = 6;
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(97, 0);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(3, 394);
            this.splitter.TabIndex = 5;
            this.splitter.TabStop = false;
            // 
            // menuPanel
            // 
            this.menuPanel.Controls.Add(this.menuDockPanel);
            this.menuPanel.Controls.Add(this.panel2);
            this.menuPanel.Controls.Add(this.tabStripCtrl);
            this.menuPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.menuPanel.Location = new System.Drawing.Point(0, 0);
            this.menuPanel.Name = "menuPanel";
            this.menuPanel.Size = new System.Drawing.Size(97, 394);
            this.menuPanel.TabIndex = 4;
            // 
            // menuDockPanel
            // 
            this.menuDockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.menuDockPanel.Location = new System.Drawing.Point(0, 20);
            this.menuDockPanel.Name = "menuDockPanel";
            this.menuDockPanel.Size = new System.Drawing.Size(97, 354);
            this.menuDockPanel.TabIndex = 3;
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Pinned = false;
            this.panel2.Size = new System.Drawing.Size(97, 20);
            this.panel2.TabIndex = 4;
            // 
            // tabStripCtrl
            // 
            this.tabStripCtrl.BackColor = System.Drawing.SystemColors.Control;
            this.tabStripCtrl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tabStripCtrl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabStripCtrl.Location = new System.Drawing.Point(0, 374);
            this.tabStripCtrl.Name = "tabStripCtrl";
            this.tabStripCtrl.SelectedIndex = 0;
            this.tabStripCtrl.Size = new System.Drawing.Size(97, 20);
            this.tabStripCtrl.TabIndex = 1;
            this.tabStripCtrl.TabPadding = 5;
            this.tabStripCtrl.Visible = false;
            // 
            // tabStrip1
            // 
            this.tabStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.tabStrip1.Dock = System.Windows.Forms.DockStyle.Left;
            this.tabStrip1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabStrip1.Location = new System.Drawing.Point(0, 0);
            this.tabStrip1.Name = "tabStrip1";
            this.tabStrip1.Size = new System.Drawing.Size(20, 394);
            this.tabStrip1.TabIndex = 2;
            this.tabStrip1.TabPadding = 5;
            // 
            // MenuBar
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tabStrip1);
            this.Name = "MenuBar";
            this.Size = new System.Drawing.Size(386, 394);
            this.panel1.ResumeLayout(false);
            this.menuPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
