/*
 * Two EventArgs types that each carry one read-only payload, set only through the constructor:
 * DataEventArgs holds a DisplayData and DataInformationEventArgs a ChannelInformation.
 */
using System;
using com.Lorvabex.DataLogViewer.Core;

namespace com.Lorvabex.DataLogViewer.SwfUI.Models
{
    public class DataEventArgs : EventArgs
    {
        private DisplayData m_displayData;

        public DataEventArgs(DisplayData displayData)
        {
            m_displayData = displayData;
        }

        public DisplayData DisplayData
        {
            get { return m_displayData; }
        }
    }

    public class DataInformationEventArgs : EventArgs
    {
        private ChannelInformation m_channelInfo;

        public DataInformationEventArgs(ChannelInformation channelInformation)
        {
            m_channelInfo = channelInformation;
        }

        public ChannelInformation ChannelInformation
        {
            get { return m_channelInfo; }
        }
    }
}
