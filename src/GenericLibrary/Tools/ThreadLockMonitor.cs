/*
 * Runs a single background monitor. Default creates the instance on first use, and Start launches
 * its thread once. Each pass of the thread lists the current process's threads, sleeps 10 ms per
 * thread and then sleeps m_maxThreadWait ms, repeating while m_monitoring is true.
 */
using System.Threading;
using System.Diagnostics;

namespace com.Lorvabex.GenericLibrary.Tools
{
    public class ThreadLockMonitor
    {
        static ThreadLockMonitor m_monitor;
        Thread m_monitorThread;

        bool m_monitoring = false;
        int m_maxThreadWait = 2000;

        public static ThreadLockMonitor Default
        {
            get
            {
                if (m_monitor == null)
                {
                    m_monitor = new ThreadLockMonitor();
                }
                return m_monitor;
            }
        }

        protected ThreadLockMonitor()
        {
            m_monitorThread = new Thread(new ThreadStart(MonitorThread));
            // Marked as a background thread, so it does not keep the process alive at exit.
            m_monitorThread.IsBackground = true;
        }

        public void Start()
        {
            // The flag prevents a second Thread.Start on the same thread, which would throw
            // ThreadStateException.
            if (!m_monitoring)
            {
                m_monitoring = true;
                m_monitorThread.Start();
            }
        }

        private void MonitorThread()
        {
            while (m_monitoring)
            {
                // A fresh list is taken each pass; with 20 threads, one pass lasts about 200 ms
                // plus 2000 ms.
                ProcessThreadCollection threads = Process.GetCurrentProcess().Threads;
                foreach (ProcessThread thread in threads)
                {
                    Thread.Sleep(10);
                }
                Thread.Sleep(m_maxThreadWait);
            }
        }
    }
}
