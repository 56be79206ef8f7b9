/*
 * Builds a ChannelInfoNode from a DisplayData's channel information and also keeps the DisplayData
 * for code that reads it from the tree.
 */
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.Core;

namespace com.Lorvabex.DataLogViewer.SwfUI.Controls
{
    class DisplayDataNode: ChannelInfoNode 
    {

        DisplayData m_displayData;


        public DisplayDataNode(DisplayData displayData):base(displayData.ChannelInformation)
        {
            m_displayData = displayData;            
        }



        public DisplayData DisplayData
        {
            get { return m_displayData; }
        }
    }
}
