/*
 * Runs a background thread that batches redraw requests for Canvas objects. Invalidate adds a
 * canvas to the queue at most once and signals an event. The thread wakes, waits 30 ms so that
 * further requests can join the same batch, and then, holding the lock, calls Render on each
 * queued canvas that is neither marked for removal nor disposed before emptying both lists.
 * Dispose stops and joins the thread, and it also runs when the application exits.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.DisplaySupport.Control2D.Canvas
{
    internal class Invalidator : IDisposable
    {
        private Thread m_paintThread;
        private ThreadStart m_paintThreadStart;
        ArrayList m_canvasList = new ArrayList();
        ArrayList m_removeList = new ArrayList();
        private ManualResetEvent wait = new ManualResetEvent(false);
        bool m_stopPaintThread = false;
        object m_lockObject = new object();
        bool m_isDisposed = false;

        public Invalidator()
        {
            m_paintThreadStart = new ThreadStart(PaintThread);
            m_paintThread = new Thread(m_paintThreadStart);
            m_paintThread.Name = "ControlPainter";
            m_paintThread.Priority = ThreadPriority.AboveNormal;
            m_paintThread.Start();
            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);

        }
        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            if (!IsDisposed)
            {
                Dispose();
            }
        }

        public bool IsQueued(Canvas canvas)
        {
            // A canvas that has been marked for removal counts as not queued, even though it stays
            // in the list until the next pass clears it.
            return m_canvasList.Contains(canvas) && !m_removeList.Contains(canvas);
        }

        public bool IsDisposed
        {
            get { return m_isDisposed; }
        }

        public void RemoveFromQueue(Canvas canvas)
        {
            // This only marks the canvas. The paint pass skips it and then drops it. Marking a
            // canvas that is not queued does nothing.
            if (m_canvasList.Contains(canvas))
                m_removeList.Add(canvas);
        }


        public void Invalidate(Canvas canvas)
        {
            if (!m_isDisposed)
            {
                lock (m_lockObject)
                {
            
                    if (!m_canvasList.Contains(canvas))
                        m_canvasList.Add(canvas);
                    // The signal is raised even when the canvas was already queued. The pending
                    // batch still paints it once.
                    wait.Set();
                }

            }
        }

        private void PaintThread()
        {
            while (!m_stopPaintThread)
            {
                wait.WaitOne();
                if (m_stopPaintThread)
                    break;

                // Requests that arrive during this pause join the current batch rather than
                // causing one render each.
                Thread.Sleep(30);

                lock (m_lockObject)
                {
                    // The event is reset inside the lock. An Invalidate that arrives while
                    // rendering is going on waits for the lock and sets the event after the lists
                    // are cleared, so its request still starts the next pass.
                    wait.Reset();
                    foreach (Canvas canvas in m_canvasList)
                    {
                        if (m_removeList.Contains(canvas))
                            continue;
                        if (canvas.IsDisposed)
                            continue;
                        canvas.Render();
                    }

                    m_canvasList.Clear();
                    m_removeList.Clear();
                }


            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            lock (m_lockObject)
            {
                m_canvasList.Clear();
                m_removeList.Clear();
            }
            m_stopPaintThread = true;
            // Setting the event wakes the thread, which sees the stop flag and exits. Join waits
            // for that exit, so the event is closed only once the thread no longer uses it.
            wait.Set();
            m_paintThread.Join();
            wait.Close();
            m_isDisposed = true;
        }

        #endregion
    }
}
