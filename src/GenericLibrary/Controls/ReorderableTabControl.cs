/*
 * A tab control whose tabs are reordered by dragging with the left mouse button. Mouse down on a
 * tab records and selects it, mouse move shifts that page within TabPages as the cursor passes
 * another tab's midpoint, and mouse up raises TabOrderChanged if any shift happened, then clears
 * both flags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.Controls
{
    public class ReorderableTabControl : TabControl
    {
        /// <summary>
        /// Set by any move during the current drag; read and cleared on mouse up.
        /// </summary>
        private bool m_isPageMoving = false;
        private bool m_mousedown = false;
        private TabPage m_selectedTab;

        public event EventHandler TabOrderChanged;

        public ReorderableTabControl()
            : base()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button != MouseButtons.Left) return;
            TabPage theTabPage = null;

             // Look for a tab at the cursor location.
            for (int i = 0; i < TabPages.Count; i++)
            {
                if (GetTabRect(i).Contains(e.Location))
                    theTabPage = TabPages[i];
            }

            // A press outside every tab rectangle leaves m_mousedown false, so no drag starts.
            if (theTabPage == null) return;

            m_selectedTab = theTabPage;
            SelectedTab = theTabPage;
            m_mousedown = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (m_isPageMoving && TabOrderChanged != null)
                TabOrderChanged(this, new EventArgs());
            m_isPageMoving = false;
            m_mousedown = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (m_mousedown)
            {
                Point p = this.PointToClient(Control.MousePosition);
                // This pass checks only tabs left of the dragged one; e.g. with tabs A B C and C
                // dragged, a cursor left of B's midpoint but not A's moves C to index 1, giving A
                // C B.
                for (int i = 0; i < TabPages.Count; i++)
                {
                    if (m_selectedTab == TabPages[i]) break;
                    Rectangle temp = GetTabRect(i);
                    if (p.X < temp.X + temp.Width / 2)
                    {
                        // Selection is cleared before the remove and restored after the insert so
                        // the moved page ends up selected.
                        SelectedTab = null;
                        TabPages.Remove(m_selectedTab);
                        TabPages.Insert(i, m_selectedTab);
                        SelectedTab = m_selectedTab;
                        m_isPageMoving = true;
                        return;
                    }
                }
                // This pass checks only tabs right of the dragged one, scanning inward from the
                // last tab, so the page jumps to the farthest tab whose midpoint the cursor has
                // passed.
                for (int i = TabPages.Count - 1; i >= 0; i--)
                {
                    if (m_selectedTab == TabPages[i]) return;
                    Rectangle temp = GetTabRect(i);
                    if (p.X > temp.X + temp.Width / 2)
                    {
                        SelectedTab = null;
                        TabPages.Remove(m_selectedTab);
                        TabPages.Insert(i, m_selectedTab);
                        SelectedTab = m_selectedTab;
                        m_isPageMoving = true;
                        return;
                    }
                }

            }
        }
    }
}
