/*
 * Draws a strip of tabs, each with text, an optional image and a visible flag, laid out along the
 * edge the control is docked to. It also tracks which tab is selected and which one is under the
 * mouse. Four lists indexed by tab position hold the text, image, visibility and a precomputed
 * bounding rectangle, and every method that adds or removes tabs changes all four together. Each
 * rectangle starts where the previous one ends, so resizing one tab shifts every later tab by the
 * same amount. Painting draws the selected tab's background from those rectangles and then the
 * labels, while mouse moves and clicks hit-test them to update HoverIndex and SelectedIndex and
 * raise the matching event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.DisplaySupport.Util;
using System.Drawing;

namespace com.Lorvabex.GenericLibrary.Controls
{
    /// <summary>
    /// Rectangles are measured for the Dock value in force when they are computed; changing Dock
    /// afterwards does not lay the existing tabs out again.
    /// </summary>
    public class TabStrip : UserControl
    {

        /// <summary>
        /// Parallel per-tab lists: entry i of each one describes tab i, and every method reads them
        /// with the same index, so they must stay the same length.
        /// </summary>
        List<bool> m_visibility = new List<bool>();
        List<Image> m_images = new List<Image>();
        List<string> m_tabs = new List<string>();
        /// <summary>
        /// Hit-test and drawing rectangles in client coordinates; a hidden tab keeps a zero-length
        /// rectangle at its position, so later tabs sit flush against the previous visible one.
        /// </summary>
        List<Rectangle> m_bounds = new List<Rectangle>();
        /// <summary>
        /// Space added on each side of the measured text, so by default a tab is its text width
        /// plus 10 px.
        /// </summary>
        private int tabPadding = 5;
        /// <summary>
        /// Index of the first tab painted; nothing in this class changes it from 0.
        /// </summary>
        private int firstTab = 0;
        /// <summary>
        /// The selected label uses the window text colour and the other labels use grey text; the
        /// light brush fills the selected tab and the edge band. This control creates all three
        /// brushes and disposes them.
        /// </summary>
        private SolidBrush m_selectedTextBrush = new SolidBrush(SystemColors.WindowText);
        private SolidBrush m_textBrush = new SolidBrush(SystemColors.GrayText);
        private SolidBrush m_lightBrush = new SolidBrush(SystemColors.ControlLightLight);
        

        /// <summary>
        /// Backing delegates for the public events; they are null while nobody is subscribed, which
        /// the On... raisers check before invoking.
        /// </summary>
        private event EventHandler SelectedIndexChangedListeners;
        private event EventHandler HoverIndexChangedListeners;

        /// <summary>
        /// Occurs when a tab in the tabstrip is selected
        /// </summary>
        public event EventHandler SelectedIndexChanged
        {
            add { SelectedIndexChangedListeners += value; }
            remove { SelectedIndexChangedListeners -= value; }
        }

        /// <summary>
        /// Occurs when the mouse hover over a  tab in the tabstrip
        /// </summary>
        public event EventHandler HoverIndexChanged
        {
            add { HoverIndexChangedListeners += value; }
            remove { HoverIndexChangedListeners -= value; }
        }

        /// <summary>
        /// clean up any resources being used
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                m_selectedTextBrush.Dispose();
                m_textBrush.Dispose();
                m_lightBrush.Dispose();
            }
        }

        /// <summary>
        /// Raises the SelectedIndexChanged event
        /// </summary>
        /// <param name="args">Event Arguments</param>
        protected virtual void OnSelectedIndexChanged(EventArgs args)
        {
            if (SelectedIndexChangedListeners != null)
            {
                SelectedIndexChangedListeners(this, args);
            }
        }

        /// <summary>
        /// Raises the HoverIndexChanged event
        /// </summary>
        /// <param name="args">Event Arguments</param>
        protected virtual void OnHoverIndexChanged(EventArgs args)
        {
            if (HoverIndexChangedListeners != null)
            {
                HoverIndexChangedListeners(this, args);
            }
        }

        /// <summary>
        /// Raises the resize event
        /// </summary>
        /// <param name="e">event args</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Keeps the strip's thickness across the docked edge at the font height plus 6 px,
            // e.g. 19 px for a 13 px font, whatever size the layout asks for.
            if (Dock == DockStyle.Bottom || Dock == DockStyle.Top || Dock == DockStyle.None)
                Size = new Size(Size.Width, Font.Height + 6);
            else if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                Size = new Size(Font.Height + 6, Size.Height);
        }

        /// <summary>
        /// gets or sets the content of the tabstrip.
        /// </summary>
        public string[] Tabs
        {
            get
            {
                // Returns a copy, so changing the returned array does not change the tabs.
                return m_tabs.ToArray();
            }
            set
            {
                // Replaces all tabs: the lists are emptied first so Add lays the new tabs out from
                // the start of the strip, each one visible and without an image.
                m_visibility.Clear();
                m_images.Clear();
                m_tabs.Clear();
                m_bounds.Clear();
                foreach (String tab in value)
                    Add(tab, null, true);
            }
        }

        /// <summary>
        /// Adds a new tab to the end of the tabstrip
        /// </summary>
        /// <param name="name">Text of the tab</param>
        /// <param name="image">Image of the tab</param>
        public void Add(string name, Image image, bool visibility)
        {
            // GetBoundingRect runs before the new rectangle is appended, so it reads the previous
            // tab's rectangle and places this tab right after it.
            m_visibility.Add(visibility);
            m_images.Add(image);
            m_tabs.Add(name);
            m_bounds.Add(GetBoundingRect(name, image, visibility));
            Invalidate();
        }

        /// <summary>
        /// Removes all the tabs from the control
        /// </summary>
        public void Clear() 
        {
            // SelectedIndex and HoverIndex keep their values; DrawTabs's range check means a stale
            // selection simply draws no highlight.
            m_visibility.Clear();
            m_images.Clear();
            m_tabs.Clear();
            m_bounds.Clear();
            Invalidate();
        }

        /// <summary>
        /// Changes the image of a tab
        /// </summary>
        /// <param name="i">Index of the tab to change</param>
        /// <param name="image">New image for the tab</param>
        public void ChangeImage(int i, Image image)
        {
            // Only adding or removing an image changes the tab's size, by imageWidth (14 px);
            // swapping one image for another leaves gap at 0 and just repaints.
            int gap = 0;
            if (m_images[i] == null && image != null)
                gap = imageWidth;
            else if (m_images[i] != null && image == null)
                gap = -imageWidth;
            m_images[i] = image;
            // A hidden tab has no size, so only the image is stored; it counts once
            // ChangeVisibility measures the tab again.
            if (!m_visibility[i])
                return;

            if (gap != 0)
            {
                // Grows the changed tab along the strip and moves every later tab by the same
                // amount. Example, horizontal: with tabs at X 0–50 and 50–90, giving tab 0 an
                // image makes them 0–64 and 64–104.
                for (int adjustTabs = i; adjustTabs < m_bounds.Count; adjustTabs++)
                {
                    Rectangle rect = m_bounds[adjustTabs];
                    if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                    {
                        if (adjustTabs == i)
                            rect.Height += gap;
                        else
                            rect.Y += gap;
                    }
                    else
                    {
                        if (adjustTabs == i)
                            rect.Width += gap;
                        else
                            rect.X += gap;
                    }

                    // Rectangle is a struct, so the changed copy has to be written back into the
                    // list; the loops in Rename and ChangeVisibility rely on the same step.
                    m_bounds[adjustTabs] = rect;
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Rename a specific tab in the tab strip.
        /// </summary>
        /// <param name="i">Index of the tab to change</param>
        /// <param name="name">New name of the tab</param>
        public void Rename(int i, string name)
        {
            // Renaming a hidden tab only stores the text; its zero-length rectangle stays as it is
            // until the tab is shown again.
            m_tabs[i] = name;
            if (!m_visibility[i])
                return;

            Rectangle rect = m_bounds[i];

            Graphics g = CreateGraphics();
            // This uses the same measure as GetBoundingRect: rounded text width + 2 * padding,
            // plus imageWidth + 2 with an image. A 40.4 px text gives 50, or 66 with an image.
            int fittingSize = (int)Math.Round(g.MeasureString(name, Font).Width) + 2 * tabPadding;

            if (m_images[i] != null)
                fittingSize += imageWidth + 2;
            g.Dispose();

            // Difference between the needed size and the current length along the strip, negative
            // when the name gets shorter. Example: a 50 px tab renamed to text needing 60 px gives
            // gap 10, so the tab becomes 60 px and every later tab moves 10 px.
            int gap = fittingSize - rect.Width;
            if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                gap = fittingSize - rect.Height;

            for (int adjustTabs = i; adjustTabs < m_bounds.Count; adjustTabs++)
            {
                rect = m_bounds[adjustTabs];
                if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                {
                    if (adjustTabs == i)
                        rect.Height += gap;
                    else
                        rect.Y += gap;
                }
                else
                {
                    if (adjustTabs == i)
                        rect.Width += gap;
                    else
                        rect.X += gap;
                }

                m_bounds[adjustTabs] = rect;
            }
            Invalidate();
        }

        /// <summary>
        /// Change the visibility of the tab and readjust the other tab bounds
        /// </summary>
        /// <param name="i">Index of the tab to change</param>
        /// <param name="visibility">New visibility of the tab</param>
        public void ChangeVisibility(int i, bool visibility)
        {
            // The flag is stored before measuring and there is no early return, so calling this
            // with true on a visible tab measures it again with the current text, image and
            // padding.
            m_visibility[i] = visibility;
            Rectangle rect = m_bounds[i];

            Graphics g = CreateGraphics();
            // A hidden tab measures 0, so hiding it gives gap = -length and later tabs slide back
            // over the freed space. Example: hiding a 50 px tab at X 0 moves the next tab from X
            // 50 to X 0.
            int fittingSize = 0;
            if (visibility)
            {
                fittingSize = (int)Math.Round(g.MeasureString(m_tabs[i], Font).Width) + 2 * tabPadding;

                if (m_images[i] != null)
                    fittingSize += imageWidth + 2;
            }

            g.Dispose();

            int gap = fittingSize - rect.Width;
            if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                gap = fittingSize - rect.Height;

            for (int adjustTabs = i; adjustTabs < m_bounds.Count; adjustTabs++)
            {
                rect = m_bounds[adjustTabs];
                if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                {
                    if (adjustTabs == i)
                        rect.Height += gap;
                    else
                        rect.Y += gap;
                }
                else
                {
                    if (adjustTabs == i)
                        rect.Width += gap;
                    else
                        rect.X += gap;
                }

                m_bounds[adjustTabs] = rect;
            }
            Invalidate();
        }

        /// <summary>
        /// Measures a tab the same way Rename and ChangeVisibility do, then places it after the
        /// last rectangle in m_bounds across the full thickness of the display rectangle; the first
        /// tab starts at the display rectangle's left or top edge.
        /// </summary>
        private Rectangle GetBoundingRect(string name, Image image, bool visibility)
        {
            Graphics g = CreateGraphics();
            int fittingSize = 0;
            if (visibility)
            {
                fittingSize = (int)Math.Round(g.MeasureString(name, Font).Width) + 2 * tabPadding;

                if (image != null)
                    fittingSize += imageWidth + 2;
            }
            
            g.Dispose();
            // Left and Right docking stack the tabs downward, using the measured size as the
            // height; every other Dock value lays them out left to right.
            if (Dock == DockStyle.Left || Dock == DockStyle.Right)
            {
                int left = DisplayRectangle.Top;
                if (m_bounds.Count > 0)
                {
                    Rectangle rect = m_bounds[m_bounds.Count - 1];
                    left = rect.Bottom;
                }
                return Rectangle.FromLTRB(DisplayRectangle.Left, left, DisplayRectangle.Right, left + fittingSize);
            }
            else
            {
                int left = DisplayRectangle.Left;
                if (m_bounds.Count > 0)
                {
                    Rectangle rect = m_bounds[m_bounds.Count - 1];
                    left = rect.Right;
                }
                return Rectangle.FromLTRB(left, DisplayRectangle.Top, left + fittingSize, DisplayRectangle.Bottom);
            }

        }

        /// <summary>
        /// Handles the OnPaint for this UserControl
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The highlight is drawn first so that the labels appear on top of it.
            base.OnPaint(e);
            DrawTabs(e);
            if (Dock == DockStyle.Top || Dock == DockStyle.Bottom || Dock == DockStyle.None)
                PaintDockHorizontal(e);
            else
                PaintDockVertical(e);
        }

        /// <summary>
        /// Handles the OnMouseMove event
        /// </summary>
        /// <param name="e">Mouse Information</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Checks the tabs in order and takes the first rectangle that contains the pointer,
            // with -1 when none does. Rectangle.Contains excludes the right and bottom edges, so
            // the zero-length rectangles of hidden tabs never match.
            int count = 0;
            foreach (Rectangle rect in m_bounds)
            {
                if (rect.Contains(e.Location))
                {
                    SetHoverTab(count);
                    return;
                }
                count++;
            }
            SetHoverTab(-1);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Clears the hover state when the pointer leaves, which raises HoverIndexChanged if a
            // tab was hovered.
            SetHoverTab(-1);
        }

        /// <summary>
        /// Handles the OnMouseDown event
        /// </summary>
        /// <param name="e">Mouse Information</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A click outside every tab leaves the selection unchanged.
            int count = 0;
            foreach (Rectangle rect in m_bounds)
            {
                if (rect.Contains(e.Location))
                {
                    SelectedIndex = count;
                    return;
                }
                count++;
            }
        }

        /// <summary>
        /// Gets or sets the tabpadding
        /// </summary>
        public int TabPadding
        {
            get
            {
                return tabPadding;
            }
            set
            {
                // Only repaints: existing rectangles keep the padding they were measured with
                // until Rename or ChangeVisibility measures them again, while tabs added later use
                // the new value.
                if (tabPadding != value)
                {
                    tabPadding = value;
                    Invalidate();
                }
            }
        }

        private void SetHoverTab(int index)
        {
            // The event and the repaint happen only on a real change, so moving within one tab
            // does not notify listeners again.
            if (m_hoverIndex != index)
            {
                m_hoverIndex = index;
                OnHoverIndexChanged(EventArgs.Empty);
                Invalidate();
            }
        }

        /// <summary>
        /// Starts at 0, so the first tab added shows as selected without SelectedIndexChanged being
        /// raised.
        /// </summary>
        private int m_selectedIndex = 0;


        /// <summary>
        /// Gets or sets the index of the selected tab
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return m_selectedIndex;
            }
            set
            {
                // There is no range check: any int is stored and reported, and DrawTabs draws no
                // highlight when the value lies outside 0..count-1.
                if (m_selectedIndex != value)
                {
                    m_selectedIndex = value;
                    OnSelectedIndexChanged(EventArgs.Empty);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Starts at 0 rather than -1, so HoverIndex reports tab 0 until the pointer first moves.
        /// </summary>
        private int m_hoverIndex = 0;

        /// <summary>
        /// Gets the index of the tab under the mouse
        /// </summary>
        public int HoverIndex
        {
            get
            {
                return m_hoverIndex;
            }
        }

        private void DrawTabs(PaintEventArgs args)
        {
            // Guards the m_bounds lookups below against an out-of-range SelectedIndex, including
            // the case with no tabs.
            if (SelectedIndex < m_tabs.Count && SelectedIndex > -1)
            {
                Rectangle selectedBounds = m_bounds[SelectedIndex];
                // Moves the selected tab's rectangle 2 px up for Bottom and None, right for Left
                // and left for Right, while Top leaves it in place; the horizontal label pass
                // raises the selected label by the same 2 px.
                if (Dock == DockStyle.Bottom || Dock == DockStyle.None)
                    selectedBounds.Offset(0, -2);
                else if (Dock == DockStyle.Left)
                    selectedBounds.Offset(2, 0);
                else if (Dock == DockStyle.Right)
                    selectedBounds.Offset(-2, 0);
                else if (Dock == DockStyle.Top)
                    selectedBounds.Offset(0, 0);
                Utilities.FillRoundRect(args.Graphics, m_lightBrush, selectedBounds, 0.21F);
                Utilities.DrawRoundRect(args.Graphics, Pens.DarkGray, selectedBounds, 0.21F);


                // Fills a 2 px band along the top edge and outlines it, leaving the line open
                // across the selected tab's width so the tab and the band look like one shape; the
                // Top and Left branches do the same along the bottom and right edges.
                if (Dock == DockStyle.Bottom || Dock == DockStyle.None)
                {
                    args.Graphics.FillRectangle(m_lightBrush, Rectangle.FromLTRB(DisplayRectangle.Left, DisplayRectangle.Top, DisplayRectangle.Right, DisplayRectangle.Top + 2));
                    args.Graphics.DrawLine(Pens.DarkGray, DisplayRectangle.Left, DisplayRectangle.Top + 2, m_bounds[SelectedIndex].Left, DisplayRectangle.Top + 2);
                    args.Graphics.DrawLine(Pens.DarkGray, m_bounds[SelectedIndex].Right, DisplayRectangle.Top + 2, DisplayRectangle.Right, DisplayRectangle.Top + 2);
                    args.Graphics.DrawLine(Pens.DarkGray, DisplayRectangle.Left, DisplayRectangle.Top, DisplayRectangle.Left, DisplayRectangle.Top + 2);
                    args.Graphics.DrawLine(Pens.DarkGray, DisplayRectangle.Right, DisplayRectangle.Top, DisplayRectangle.Right, DisplayRectangle.Top + 2);


                }
                else if (Dock == DockStyle.Top)
                {
                    args.Graphics.FillRectangle(m_lightBrush, Rectangle.FromLTRB(DisplayRectangle.Left, DisplayRectangle.Bottom - 2, DisplayRectangle.Right, DisplayRectangle.Bottom));

                    args.Graphics.DrawLine(Pens.DarkGray, DisplayRectangle.Left, DisplayRectangle.Bottom - 2, m_bounds[SelectedIndex].Left, DisplayRectangle.Bottom - 2);
                    args.Graphics.DrawLine(Pens.DarkGray, m_bounds[SelectedIndex].Right, DisplayRectangle.Bottom - 2, DisplayRectangle.Right, DisplayRectangle.Bottom - 2);
                    args.Graphics.DrawLine(Pens.DarkGray, DisplayRectangle.Left, DisplayRectangle.Bottom, DisplayRectangle.Left, DisplayRectangle.Bottom - 2);
                    args.Graphics.DrawLine(Pens.DarkGray, DisplayRectangle.Right, DisplayRectangle.Bottom, DisplayRectangle.Right, DisplayRectangle.Bottom - 2);
                }
                else if (Dock == DockStyle.Left)
                {
                    args.Graphics.FillRectangle(m_lightBrush, Rectangle.FromLTRB(DisplayRectangle.Right - 2, DisplayRectangle.Top, DisplayRectangle.Right, DisplayRectangle.Bottom));
                    args.Graphics.DrawLine(Pens.DarkGray, DisplayRectangle.Right - 2, DisplayRectangle.Top, DisplayRectangle.Right - 2, m_bounds[SelectedIndex].Top);
                    args.Graphics.DrawLine(Pens.DarkGray, DisplayRectangle.Right - 2, m_bounds[SelectedIndex].Bottom, DisplayRectangle.Right - 2, DisplayRectangle.Bottom);
                    args.Graphics.DrawLine(Pens.DarkGray, DisplayRectangle.Right - 2, DisplayRectangle.Top, DisplayRectangle.Right, DisplayRectangle.Top);
                    args.Graphics.DrawLine(Pens.DarkGray, DisplayRectangle.Right - 2, DisplayRectangle.Bottom, DisplayRectangle.Right, DisplayRectangle.Bottom);

                }
            }
        }

        /// <summary>
        /// This is the side length of the square tab image. Layout reserves imageWidth + 2 px for
        /// it.
        /// </summary>
        private int imageWidth = 14;

        /// <summary>
        /// Labels are centred in their rectangles and end in an ellipsis when they do not fit;
        /// hidden tabs are skipped but still keep their index.
        /// </summary>
        private void PaintDockHorizontal(PaintEventArgs e)
        {
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            for (int i = firstTab; i < m_tabs.Count; i++)
            {
                if(m_visibility[i])
                {
                    string tabContent = m_tabs[i];
                    Rectangle layout = m_bounds[i];

                    Image image = m_images[i];
                    Rectangle imageRect = Rectangle.Empty;
                    // The image sits 5 px in from the tab's left edge with its top at (height -
                    // 14) / 2, e.g. 2 for a 19 px strip. The text rectangle loses imageWidth on
                    // the left so the centred label lands beside the image.
                    if (image != null)
                    {
                        imageRect = new Rectangle(layout.Left + 5, (layout.Height - imageWidth) / 2, imageWidth, imageWidth);
                        layout.X += imageWidth;
                        layout.Width -= imageWidth;
                    }

                    // The selected label and its image are raised 2 px, matching the highlight
                    // that DrawTabs draws for Bottom and None docking.
                    if (i == SelectedIndex)
                    {
                        layout.Offset(0, -2);
                        imageRect.Offset(0, -2);
                        e.Graphics.DrawString(tabContent, Font, m_selectedTextBrush, layout, format);
                    }
                    else
                    {
                        e.Graphics.DrawString(tabContent, Font, m_textBrush, layout, format);
                    }

                    if (image != null)
                    {
                        e.Graphics.DrawImage(image, imageRect);
                    }
                }
            }
        }

        /// <summary>
        /// Vertical counterpart: the image is centred across the strip 5 px below the tab's top,
        /// the text rectangle loses imageWidth at the top, and Utilities.DrawString gets the centre
        /// of the text rectangle, computed with integer halving.
        /// </summary>
        private void PaintDockVertical(PaintEventArgs e)
        {
            for (int i = firstTab; i < m_tabs.Count; i++)
            {
                if(m_visibility[i])
                {
                    string tabContent = m_tabs[i];
                    Rectangle layout = m_bounds[i];

                    Image image = m_images[i];
                    Rectangle imageRect = Rectangle.Empty;
                    if (image != null)
                    {
                        imageRect = new Rectangle(layout.Left + (layout.Width - imageWidth) / 2, layout.Top + 5, imageWidth, imageWidth);
                        layout.Y += imageWidth;
                        layout.Height -= imageWidth;
                    }

                    // The selected label and its image move 2 px to the right for both Left and
                    // Right docking.
                    if (i == SelectedIndex)
                    {
                        layout.Offset(2, 0);
                        imageRect.Offset(2, 0);
                        Utilities.DrawString(e.Graphics, tabContent, Font, (float)(layout.Left + layout.Width / 2), (float)(layout.Top + layout.Height / 2), m_selectedTextBrush, 90, ContentAlignment.MiddleCenter, true);
                    }
                    else
                    {
                        Utilities.DrawString(e.Graphics, tabContent, Font, (float)(layout.Left + layout.Width / 2), (float)(layout.Top + layout.Height / 2), m_textBrush, 90, ContentAlignment.MiddleCenter, true);
                    }

                    if (image != null)
                    {
                        e.Graphics.DrawImage(image, imageRect);
                    }
                }
            }
        }
    }
}
