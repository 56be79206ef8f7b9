/*
 * Event payload carrying one DisplayPage; it is a plain class, and handlers can replace its page
 * through the setter.
 */
using com.Lorvabex.DataLogViewer.Core;

namespace com.Lorvabex.DataLogViewer.SwfUI.Events
{
    public class DisplayPageEventArgs
    {
        private DisplayPage m_page;

        public DisplayPageEventArgs(DisplayPage page)
        {
            m_page = page;
        }

        public DisplayPage Page
        {
            get { return m_page; }
            set { m_page = value; }
        }
    }
}
