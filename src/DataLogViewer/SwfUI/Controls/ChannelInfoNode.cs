/*
 * Shows one channel as a tree node, with the channel's name as the node text and a 10-point
 * menu-family font. When the channel's name is editable, the node listens for name changes and
 * updates its text, and Dispose removes that listener.
 */
using System.Windows.Forms;
using System.Drawing;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.GenericLibrary.Events;


namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
    class ChannelInfoNode:TreeNode, IDLVTreeNode
    {
        StringChangedEventHandle m_nameChangedHandle;
        ChannelInformation m_info;

        public static Font DefaultFont
        {
            get
            {
                // Each read builds a new Font object that the caller then owns.
                return new Font(SystemFonts.MenuFont.FontFamily, 10);
            }

        }

        public ChannelInfoNode(ChannelInformation info)
        {
            ForeColor = Color.Black;
            NodeFont = DefaultFont;
            m_info = info;
            Text = m_info.Name;
            m_nameChangedHandle = new StringChangedEventHandle(ChannelInformation_NameChanged);
            // Only editable names can raise changes worth tracking, so only those get a
            // subscription.
            if (info.IsNameEditable)
            {
                info.NameChanged += m_nameChangedHandle;
            }
        }

        public ChannelInformation ChannelInformation
        {
            get { return m_info; }
        }

        void ChannelInformation_NameChanged(object sender,StringChangedEventArgs args)
        {
            Text = args.NewString;
        }

        public void Dispose()
        {
            // Uses the same check as the constructor so that the unsubscribe pairs with the
            // earlier subscribe.
            if (m_info.IsNameEditable)
            {
                m_info.NameChanged -= m_nameChangedHandle;
            }
        }

    }
}
