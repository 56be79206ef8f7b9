/*
 * Shows custom tooltip controls in one shared popup, reached through the lazily created Default
 * instance. Show places the popup in the quadrant around the given point that faces away from the
 * control's centre. LockClosed hides the popup and makes Show do nothing until Unlock is called.
 */
using System.Drawing;
using System.Windows.Forms;
using com.Lorvabex.GenericLibrary.DisplaySupport.Util;
using ToolTip = com.Lorvabex.GenericLibrary.Controls.ToolTip;

namespace com.Lorvabex.GenericLibrary.Tools
{
    public class ToolTipMonitor
    {
        private Popup m_popup;
        private bool m_locked;
        private static ToolTipMonitor m_default;

        private ToolTipMonitor()
        {
            m_popup = new Popup();
            m_popup.AutoClose = true;
            m_popup.FocusOnOpen = false;
            m_popup.UseFadeEffect = true;
        }

        public void Show(ToolTip tooltip, Control control, Point point)
        {
            Show(tooltip, control, point, false);
        }

        public void Show(ToolTip tooltip, Control control, Point point, bool focusOnOpen)
        {
            if (!m_locked)
            {
                // AutoClose now follows focusOnOpen, overriding the constructor's true, so a
                // tooltip shown without focus does not close by itself.
                m_popup.AutoClose = focusOnOpen;
                m_popup.Content = tooltip;
                m_popup.FocusOnOpen = focusOnOpen;
                m_popup.Size = tooltip.DesiredSize;
                m_popup.Show(control, SetPoint(tooltip, control, point));
            }
        }

        public void Hide()
        {
            m_popup.Close();
        }

        public bool IsVisible
        {
            get { return m_popup.Visible; }
        }

        private Rectangle SetPoint(ToolTip tooltip, Control control, Point point)
        {
            Rectangle client = control.ClientRectangle;
            // The centre is in client coordinates: half the client width and half the client
            // height.
            Point centre = new Point((client.Right - client.Left) / 2, (client.Bottom - client.Top) / 2);
            Size size = tooltip.DesiredSize;

            // Place the tooltip in the quadrant away from the control's centre
            Rectangle area = Rectangle.Empty;
            // Example with a 200x100 client, point (150,20) and a tooltip of 80x30: X is at least
            // 100 and Y is below 50, so the last branch gives area (150,-10,80,30).
            if (point.X >= centre.X && point.Y >= centre.Y)
            {
                area = new Rectangle(point, size);
            }
            else if (point.X < centre.X && point.Y >= centre.Y)
            {
                area = new Rectangle(point.X - size.Width, point.Y, size.Width, size.Height);
            }
            else if (point.X < centre.X && point.Y < centre.Y)
            {
                area = new Rectangle(point.X - size.Width, point.Y - size.Height, size.Width, size.Height);
            }
            else if (point.X >= centre.X && point.Y < centre.Y)
            {
                area = new Rectangle(point.X, point.Y - size.Height, size.Width, size.Height);
            }

            // Converting to screen and back yields the same client coordinates.
            Rectangle result = control.RectangleToScreen(area);
            result = control.RectangleToClient(result);
            // Only a 1x1 anchor is returned, at the area's top-left raised one pixel; the example
            // above gives (150,-11,1,1).
            return new Rectangle(result.X, result.Y - 1, 1, 1);
        }

        public void LockClosed()
        {
            m_locked = true;
            Hide();
        }

        public void Unlock()
        {
            m_locked = false;
        }

        public static ToolTipMonitor Default
        {
            get
            {
                // Created on first use and shared by every later caller.
                if (m_default == null)
                {
                    m_default = new ToolTipMonitor();
                }
                return m_default;
            }
        }
    }
}
