/*
 * Runs queued tasks one at a time on a background worker thread per processor. The worker is
 * created on demand when a task is added and lingers for a destruction delay before it exits. The
 * static factory tracks every processor it creates through weak references and prunes a few dead
 * entries on each creation. CloseAll, which also runs when the Windows Forms application exits,
 * closes the processors still alive. Each Thread<T> holds its task queue, a counter of running
 * loops and a pause event; AddTask either starts a new worker or wakes the one that is waiting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.Tools
{
    public static class TaskProcessor
    {
        /// <summary>
        /// This is the number of slots checked for dead references on each creation, and also the
        /// list size below which no pruning happens.
        /// </summary>
        private const int SCAN_COUNT = 5;

        private static List<WeakReference> m_allProcessors;
        /// <summary>
        /// Index of the last slot checked, so each scan resumes after it and pruning cycles through
        /// the whole list over successive calls.
        /// </summary>
        private static int m_scanPosition = -1;
        private static object m_lock = new object();

        public static Thread<T> Create<T>(string name, int threadDestructionDelay) where T : Task
        {
            return Create<T>(name, threadDestructionDelay, ThreadPriority.Normal);
        }

        public static Thread<T> Create<T>(string name, int threadDestructionDelay, ThreadPriority priority) where T : Task
        {
            // The forced collection makes processors that are no longer referenced elsewhere show
            // as dead in the scan below.
            GC.Collect();

            if (m_allProcessors == null)
            {
                m_allProcessors = new List<WeakReference>();
            }
            else if (SCAN_COUNT <= m_allProcessors.Count)
            {
                // Remove a few dead processors on each creation
                lock (m_lock)
                {
                    int start = m_scanPosition + 1;
                    for (int index = start; index < start + SCAN_COUNT; index++)
                    {
                        // The modulo wraps the scan past the end of the list. With 6 entries and
                        // m_scanPosition 4, slots 5, 0, 1, 2 and 3 are checked. After a removal,
                        // index is decremented so the same index is taken again, modulo the
                        // smaller count.
                        m_scanPosition = index % m_allProcessors.Count;
                        WeakReference reference = m_allProcessors[m_scanPosition];
                        if (!reference.IsAlive || reference.Target == null)
                        {
                            m_allProcessors.RemoveAt(m_scanPosition);
                            index--;
                            if (m_allProcessors.Count == 0)
                            {
                                // Stops once the list is empty, because the next modulo would
                                // divide by zero.
                                break;
                            }
                        }
                    }
                }
            }

            Thread<T> processor = new Thread<T>(name, threadDestructionDelay, priority);
            // The weak reference keeps the list from holding processors alive; an unused processor
            // can still be collected.
            m_allProcessors.Add(new WeakReference(processor));
            return processor;
        }

        /// <summary>
        /// Closes each live processor, which marks it terminated and drops its queued tasks, then
        /// forgets all tracked references.
        /// </summary>
        public static void CloseAll()
        {
            if (m_allProcessors == null)
            {
                return;
            }

            foreach (WeakReference reference in m_allProcessors)
            {
                if (reference.IsAlive && reference.Target != null)
                {
                    ((ITaskProcessor)reference.Target).Close();
                }
            }
            m_allProcessors.Clear();
        }

        /// <summary>
        /// A single-worker task queue. Tasks of type T raise the typed events, while other Task
        /// instances queued through the interface run silently.
        /// </summary>
        public class Thread<T> : ITaskProcessor where T : Task
        {
            /// <summary>
            /// Counts worker loops inside the processing section. Zero means no worker, and AddTask
            /// spawns a new thread only in that case.
            /// </summary>
            private long m_tasksRunning;
            /// <summary>
            /// Set while a worker is being spawned, or after a lingering worker has been woken, so
            /// that a concurrent AddTask does not start a second thread.
            /// </summary>
            private volatile bool m_threadCreationAlreadyStarted;
            private System.Threading.Thread m_runningThread;
            /// <summary>
            /// Once true, AddTask still tries to start or wake the worker but no longer queues
            /// tasks.
            /// </summary>
            private bool m_terminated;
            private int m_initialDelay;
            private int m_betweenTaskDelay;
            private int m_finishDelay;
            private volatile Task m_activeTask;

            /// <summary>
            /// These statics exist once per closed generic type, so each T registers its own exit
            /// handler and keeps its own flag.
            /// </summary>
            private static bool staticApplicationExited;
            private static EventHandler staticApplicationExitHandler;
            private static long m_threadCount;

            /// <summary>
            /// AddTask signals this while a worker runs, so a worker waiting out the destruction
            /// delay wakes early and takes the new tasks.
            /// </summary>
            private AutoResetEvent m_threadPause = new AutoResetEvent(false);
            private volatile LinkedList<Task> m_bufferedTasks = new LinkedList<Task>();
            private int m_threadDestructionDelay = 30;
            private ThreadPriority m_threadPriority = ThreadPriority.Normal;
            private object m_lock = new object();
            private string m_name = string.Empty;

            public event EventHandler<T> TaskFinished;
            public event EventHandler<T> TaskStarting;
            public event EventHandler<T> TaskAdded;
            public event EventHandler TasksCleared;
            public event EventHandler ProcessingThreadEnded;

            internal Thread(string name, int threadDestructionDelay, ThreadPriority priority)
            {
                m_name = name;
                m_threadPriority = priority;
                m_threadDestructionDelay = threadDestructionDelay;
                StartApplicationExitSystem();
                // A processor created after the application exit event starts terminated and
                // accepts no tasks.
                m_terminated = staticApplicationExited;
            }

            private static void StartApplicationExitSystem()
            {
                if (staticApplicationExitHandler == null)
                {
                    staticApplicationExitHandler = new EventHandler(Application_StaticApplicationExit);
                    // Registered only once per closed type; the handler unregisters itself when it
                    // fires.
                    Application.ApplicationExit += staticApplicationExitHandler;
                }
            }

            private static void Application_StaticApplicationExit(object sender, EventArgs e)
            {
                staticApplicationExited = true;
                Application.ApplicationExit -= staticApplicationExitHandler;
                // Closes processors of every type created through the factory, not just this T.
                TaskProcessor.CloseAll();
            }

            public string Name
            {
                get { return m_name; }
            }

            public int ThreadDestructionDelay
            {
                get { return m_threadDestructionDelay; }
                set { m_threadDestructionDelay = value; }
            }

            public int StartDelay
            {
                get { return m_initialDelay; }
                set { m_initialDelay = value; }
            }

            public int BetweenTaskDelay
            {
                get { return m_betweenTaskDelay; }
                set { m_betweenTaskDelay = value; }
            }

            public int FinishDelay
            {
                get { return m_finishDelay; }
                set { m_finishDelay = value; }
            }

            /// <summary>
            /// Throws when the task forbids manual adding; returns false when the processor is
            /// terminated.
            /// </summary>
            public bool AddTask(T task)
            {
                if (!task.CanAddTask)
                {
                    throw new Exception("This task cannot be added manually to a processor");
                }
                return ((ITaskProcessor)this).AddTask(task);
            }

            public int Count
            {
                get { return m_bufferedTasks.Count; }
            }

            public T LastTask
            {
                get
                {
                    T last = default(T);
                    lock (m_bufferedTasks)
                    {
                        if (m_bufferedTasks.Last != null)
                        {
                            // Yields null when the last queued task is not a T, which can happen
                            // with tasks added through the interface.
                            last = m_bufferedTasks.Last.Value as T;
                        }
                        else
                        {
                            last = default(T);
                        }
                    }
                    return last;
                }
            }

            public T ActiveTask
            {
                // Null while idle; the direct cast throws when the active task is not a T.
                get { return (T)m_activeTask; }
            }

            Task ITaskProcessor.ActiveTask
            {
                get { return m_activeTask; }
            }

            public System.Threading.Thread ThreadGetRunningThread()
            {
                // No running loop means null, even if the last worker thread is still finishing
                // its end-of-run delays.
                if (Interlocked.Read(ref m_tasksRunning) == 0)
                {
                    return null;
                }
                if (m_runningThread.IsAlive)
                {
                    return m_runningThread;
                }
                return null;
            }

            /// <summary>
            /// AddTask calls this with threaded true to spawn a worker. The new thread calls back
            /// with threaded false and runs the processing loop on itself.
            /// </summary>
            private void CreateTaskThread(LinkedList<Task> tasksList, bool threaded)
            {
                if (threaded)
                {
                    // Skips the spawn if one is already pending or a loop is running; that worker
                    // will pick up the queue.
                    if (m_threadCreationAlreadyStarted || Interlocked.Read(ref m_tasksRunning) != 0)
                    {
                        return;
                    }
                    m_threadCreationAlreadyStarted = true;

                    System.Threading.Thread thread = new System.Threading.Thread(() => CreateTaskThread(tasksList, false));

                    // Busy-waits while holding the shared Task.g_delay_lock: 500 ms for the
                    // processor named "List operation" and 50 ms for others. Other creations,
                    // clears and worker endings on any processor wait for the lock meanwhile.
                    lock (Task.g_delay_lock)
                    {
                        long spinTime = m_name == "List operation" ? 500 : 50;
                        Stopwatch spin = Stopwatch.StartNew();
                        while (spin.ElapsedMilliseconds < spinTime)
                        {
                        }
                        spin.Stop();
                    }

                    thread.Name = m_name;
                    // The worker uses the multithreaded apartment.
                    thread.SetApartmentState(ApartmentState.MTA);
                    thread.Priority = m_threadPriority;
                    thread.Start();
                    return;
                }

                // Counts live worker threads across all processors of this closed type.
                Interlocked.Increment(ref m_threadCount);
                if (m_initialDelay > 0)
                {
                    System.Threading.Thread.Sleep(m_initialDelay);
                }

                bool alreadyRunning = false;
                // The outer loop repeats when the lingering wait was woken and the queue holds
                // tasks again.
                while (tasksList.Count > 0 && !alreadyRunning)
                {
                    // Increment-then-compare lets only the first entrant run. Any other caller
                    // sees a count above 1, sets alreadyRunning and backs out.
                    Interlocked.Increment(ref m_tasksRunning);
                    // The spawn request is now taken up; from here AddTask sees a nonzero count
                    // and signals the pause instead.
                    m_threadCreationAlreadyStarted = false;
                    if (Interlocked.Read(ref m_tasksRunning) == 1)
                    {
                        m_runningThread = System.Threading.Thread.CurrentThread;
                        while (tasksList.Count > 0)
                        {
                            m_activeTask = null;
                            // Dequeues under the same lock AddTask and Clear use. A concurrent
                            // Clear can empty the list, so a null result ends the loop below.
                            lock (m_bufferedTasks)
                            {
                                LinkedListNode<Task> first = tasksList.First;
                                if (first != null)
                                {
                                    m_activeTask = first.Value;
                                    tasksList.RemoveFirst();
                                }
                            }
                            if (m_activeTask == null)
                            {
                                break;
                            }

                            try
                            {
                                // Events fire only for tasks of type T, yet tasks of other types
                                // still execute.
                                if (m_activeTask is T && TaskStarting != null)
                                {
                                    TaskStarting(this, m_activeTask as T);
                                }
                                m_activeTask.BeginExecute();
                                if (m_activeTask is T && TaskFinished != null)
                                {
                                    TaskFinished(this, m_activeTask as T);
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception from the task or a handler is recorded, and
                                // TaskFinished is skipped for that task; processing continues with
                                // the next one.
                                ExceptionTracker.Add(ex, true);
                            }

                            m_activeTask = null;
                            // Discards signals from tasks added while this task ran; those tasks
                            // are already in the list, and the inner loop takes them next.
                            m_threadPause.Reset();
                            // There is no delay after the last queued task.
                            if (m_betweenTaskDelay > 0 && tasksList.Count > 0)
                            {
                                System.Threading.Thread.Sleep(m_betweenTaskDelay);
                            }
                        }

                        // Keep the thread alive for a while in case more tasks arrive
                        if (m_threadPause.WaitOne(m_threadDestructionDelay))
                        {
                            // A signal within the delay means a task arrived. The flag stops
                            // AddTask from spawning a second thread in the gap between the
                            // decrement below and the outer loop's next increment.
                            m_threadCreationAlreadyStarted = true;
                        }
                    }
                    else
                    {
                        alreadyRunning = true;
                    }
                    Interlocked.Decrement(ref m_tasksRunning);
                }

                // Cleared so that the next AddTask after this worker ends can spawn a fresh one.
                m_threadCreationAlreadyStarted = false;
                if (m_finishDelay > 0)
                {
                    System.Threading.Thread.Sleep(m_finishDelay);
                }

                // A further 50 ms spin under the shared lock before the end event.
                lock (Task.g_delay_lock)
                {
                    Stopwatch spin = Stopwatch.StartNew();
                    while (spin.ElapsedMilliseconds < 50)
                    {
                    }
                }

                // Raised on the worker thread, not the UI thread.
                if (ProcessingThreadEnded != null)
                {
                    ProcessingThreadEnded(this, EventArgs.Empty);
                }
                Interlocked.Decrement(ref m_threadCount);
            }

            /// <summary>
            /// Drops queued tasks but not the one executing. The reset keeps a lingering worker
            /// from waking, and TasksCleared is raised while the queue lock is still held.
            /// </summary>
            public void Clear()
            {
                lock (m_bufferedTasks)
                {
                    lock (Task.g_delay_lock)
                    {
                        Stopwatch spin = Stopwatch.StartNew();
                        while (spin.ElapsedMilliseconds < 50)
                        {
                        }
                    }
                    m_bufferedTasks.Clear();
                    m_threadPause.Reset();
                    OnTasksCleared(EventArgs.Empty);
                }
            }

            /// <summary>
            /// The running task finishes; the worker then lingers for the destruction delay and
            /// exits, since no new tasks can be queued.
            /// </summary>
            public void Close()
            {
                m_terminated = true;
                Clear();
            }

            protected virtual void OnTasksCleared(EventArgs args)
            {
                if (TasksCleared != null)
                {
                    TasksCleared(this, args);
                }
            }

            /// <summary>
            /// True while a loop runs or the worker thread is still alive; otherwise true only if
            /// tasks are still queued.
            /// </summary>
            public bool IsAlive
            {
                get
                {
                    if (Interlocked.Read(ref m_tasksRunning) == 0)
                    {
                        if (m_runningThread == null || !m_runningThread.IsAlive)
                        {
                            return m_bufferedTasks.Count > 0;
                        }
                    }
                    return true;
                }
            }

            /// <summary>
            /// Unlike the public AddTask, this skips the CanAddTask check and accepts any Task
            /// type.
            /// </summary>
            bool ITaskProcessor.AddTask(Task task)
            {
                bool added = false;
                lock (m_bufferedTasks)
                {
                    if (!m_terminated)
                    {
                        m_bufferedTasks.AddLast(task);
                        if (TaskAdded != null && task is T)
                        {
                            TaskAdded(this, (T)task);
                        }
                        added = true;
                    }
                }

                // Starts or wakes the worker even when the task was refused because the processor
                // is terminated.
                if (Interlocked.Read(ref m_tasksRunning) == 0)
                {
                    // m_lock serialises concurrent spawn attempts so the pending-spawn check and
                    // set are not interleaved.
                    lock (m_lock)
                    {
                        CreateTaskThread(m_bufferedTasks, true);
                    }
                }
                else
                {
                    m_threadPause.Set();
                }
                return added;
            }
        }
    }
}
