/*
 * Carries a Log instance through an event, exposing it through the read-only Log property.
 */
using System;

namespace com.Lorvabex.DataLogViewer.Core
{
    public class LogEventArgs : EventArgs
    {
        private Log m_log;

        public LogEventArgs(Log log)
        {
            m_log = log;
        }

        public Log Log
        {
            get { return m_log; }
        }
    }
}
