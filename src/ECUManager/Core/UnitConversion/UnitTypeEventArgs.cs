/*
 * Event data carrying an integer channel type, readable raw or as a UnitType.
 */
using System;

namespace com.Lorvabex.ECUManager.Core.UnitConversion
{
    public class UnitTypeEventArgs : EventArgs
    {
        private int m_channelType;
        public UnitTypeEventArgs(int channelType)
        {
            m_channelType = channelType;
        }

        public int ChannelType
        {
            get { return m_channelType; }
        }

        public UnitType UnitType
        {
            // A plain cast with no range check, so values outside the enum pass through unnamed.
            get { return (UnitType)m_channelType; }
        }
    }
}
