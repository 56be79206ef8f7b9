/*
 * A one-row caption bar: a 20-pixel tool strip in system caption colours is docked at the top,
 * with a caption label on the left and an 18-pixel pin image on the right. Clicking the pin flips
 * Pinned, which swaps the image, and then raises PinnedStateChanged; setting Pinned from code
 * swaps the image but raises nothing. Text reads and writes the caption label, and any resize
 * snaps the control back to 20 pixels high.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.Resources.Images;

namespace com.Lorvabex.GenericLibrary.Controls
{
    public class SlideMenuBar : UserControl
    {
        protected ToolStrip m_toolStrip = new ToolStrip();
        private ToolStripLabel m_label = new ToolStripLabel();
        /// <summary>
        /// A label used as a clickable button; its hover colours come from the MouseEnter and
        /// MouseLeave handlers below.
        /// </summary>
        private ToolStripLabel m_button = new ToolStripLabel();
        /// <summary>
        /// Starts true to match the Pin image set in the constructor.
        /// </summary>
        private Boolean m_pinned = true;
        public SlideMenuBar()
        {
            Controls.Add(m_toolStrip);
            m_toolStrip.Dock = DockStyle.Top;
            m_toolStrip.RenderMode = ToolStripRenderMode.System;
            // AutoSize is turned off so the fixed 20-pixel height holds.
            m_toolStrip.AutoSize = false;
            m_toolStrip.Height = 20;
            m_toolStrip.BackColor = SystemColors.ActiveCaption;
            m_toolStrip.GripStyle = ToolStripGripStyle.Hidden;

            m_label.ForeColor = SystemColors.ActiveCaptionText;
            m_label.Alignment = ToolStripItemAlignment.Left;
            m_toolStrip.Items.Add(m_label);

            m_button.AutoSize = false;
            m_button.Height = 18;
            m_button.Width = 18;
            m_button.DisplayStyle = ToolStripItemDisplayStyle.Image;
            m_button.Image = Images.Pin;
            m_button.Alignment = ToolStripItemAlignment.Right;
            m_button.Click += new EventHandler(m_button_Click);
            m_button.MouseLeave += new EventHandler(m_button_MouseLeave);
            m_button.MouseEnter += new EventHandler(m_button_MouseEnter);
            m_toolStrip.Items.Add(m_button);
        }

        public event EventHandler PinnedStateChanged;

        void m_button_MouseEnter(object sender, EventArgs e)
        {
            m_button.BackColor = SystemColors.InactiveCaption;
        }

        void m_button_MouseLeave(object sender, EventArgs e)
        {
            m_button.BackColor = SystemColors.ActiveCaption;
        }

        void m_button_Click(object sender, EventArgs e)
        {
            // Goes through the property so the image is already updated when subscribers are
            // notified.
            Pinned = !Pinned;
            if (PinnedStateChanged != null)
            {
                PinnedStateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Hidden from the designer and code completion; the value lives in the caption label
        /// rather than in the control's own text.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get
            {
                return m_label.Text;
            }
            set
            {
                m_label.Text = value;
            }
        }

        public Boolean Pinned
        {
            get
            {
                return m_pinned;
            }
            set
            {
                // Assigning the current value does nothing, leaving the image untouched.
                if (m_pinned != value)
                {
                    m_pinned = value;
                    if (m_pinned)
                    {
                        m_button.Image = Images.Pin;
                    }
                    else
                    {
                        m_button.Image = Images.unPin;
                    }               
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Whatever height the layout or designer asks for is overridden, keeping the bar at
            // the strip's height.
            Height = 20;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                m_toolStrip.Dispose();
                m_label.Dispose();
                m_button.Dispose();
            }
        }
    }
}
