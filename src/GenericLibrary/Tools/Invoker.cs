using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;


namespace com.Lorvabex.GenericLibrary.Tools
{
    /// <summary>
    /// Marshals calls onto the UI thread of a registered form and queues background tasks on named
    /// worker threads.
    /// </summary>
    public static class Invoker
    {
        /// <summary>
        /// Object Method Delegate for Invoking
        /// </summary>
        public delegate object ObjectMethod();

        static volatile Form m_form = null;
        static object m_listLock = new object();
        static Dictionary<string, TaskProcessor.Thread<Task>> m_beginInvokeProcessors;

        public static Form UISynchronizationContextObject
        {
            get
            {
                return m_form;
            }
            set
            {
                m_form = value;
            }
        }

        /// <summary>
        /// Invokes the method if the control passed requires an invoke
        /// </summary>
        /// <param name="parent">The control that needs to be invoked</param>
        /// <param name="invoker">The method to run</param>
        public static object Execute(Control parent, ObjectMethod invoker)
        {
            // When the handle is missing, the delegate runs directly on the calling thread,
            // because Control.Invoke needs a handle.
            if (parent != null && parent.InvokeRequired && parent.IsHandleCreated)
            {
                return parent.Invoke(invoker);
            }
            else
            {
                return invoker();
            }
        }

        /// <summary>
        /// Invokes the method if the control passed requires an invoke
        /// </summary>
        /// <param name="parent">The control that needs to be invoked</param>
        /// <param name="invoker">The method to run</param>
        public static void Execute(Control parent, MethodInvoker invoker)
        {
            if (parent != null && parent.InvokeRequired && parent.IsHandleCreated)
            {
                parent.Invoke(invoker);
            }
            else
            {
                invoker();
            }
        }

        /// <summary>
        /// Invokes itself if the UI Form, so it's safe to call. If the form was closed, the call will be lost
        /// </summary>
        public static void Execute(SendOrPostCallback invoker)
        {
            if (InvokeRequired)
            {
                try
                {
                    m_form.Invoke(invoker, new object[] { null });
                }
                catch (Exception ex)
                {
                    // An exception thrown after the form was cleared is swallowed and the call is
                    // lost; while a form is set, the exception is thrown again.
                    if (m_form != null)
                    {
                        throw ex;
                    }
                }
            }
            else
            {
                invoker(null);
            }

        }

        /// <summary>
        /// Invokes a method on a UI thread and returns the result
        /// </summary>
        public static object Execute(ObjectMethod invoker)
        {
            if (InvokeRequired)
            {
                try
                {
                    return m_form.Invoke(invoker);
                }
                catch (Exception ex)
                {
                    if (m_form != null)
                    {
                        throw ex;
                    }
                }
            }
            else
            {
                return invoker();
            }
            // Reached only when the invoke failed after the form was cleared, so the caller gets
            // null.
            return null;
        }

        public static void BeginExecuteUI(SendOrPostCallback invoker)
        {
            BeginExecuteUI(invoker, null);
        }

        /// <summary>
        /// Invokes a method on the UI thread
        /// </summary>
        public static void BeginExecuteUI(SendOrPostCallback invoker, Object obj)
        {
            if (InvokeRequired)
            {
                try
                {
                    m_form.BeginInvoke(invoker, new object[] { obj });
                }
                catch (Exception ex)
                {
                    if (m_form != null)
                    {
                        throw ex;
                    }
                }
            }
            else
            {
                invoker(obj);
            }
        }

        /// <summary>
        /// Returns true if the main control needs to be invoked to run on the UI thread
        /// </summary>
        public static bool InvokeRequired
        {
            get
            {
                // Handle and disposal checks make the call fall back to running directly while the
                // form is not created yet or is already closed.
                if (m_form != null && m_form.InvokeRequired && m_form.IsHandleCreated && !m_form.IsDisposed)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Begins an executation of a task on a queue, this is useful for running tasks
        /// that do not need to run imediately.
        /// </summary>
        /// <param name="invoker">The function to be invoked</param>
        /// <param name="parameters">Any parameters to the task</param>
        /// <example>
        /// Invoker.BeginExecute(new TaskCallback(MyFunction),param1,param2,param3... etc);
        /// </example>
        public static void BeginExecute(TaskCallback invoker, params object[] parameters)
        {
            BeginExecute(invoker, "_generic", parameters);
        }

        /// <summary>
        /// Begins an execution of a task on a queue, this is useful for running tasks
        /// that do not need to be run imediately.
        /// </summary>
        /// <param name="invoker">The function to be invoked</param>
        /// <param name="threadId">The name of the queue that this task is to be run on</param>
        /// <param name="parameters">Any parameters to the task</param>
        /// <example>
        /// Invoker.BeginExecute(new TaskCallback(MyFunction),"queueName",param1,param2,param3... etc);
        /// </example>
        public static void BeginExecute(TaskCallback invoker, string threadId, params object[] parameters)
        {
            BeginExecute(new Task(invoker, parameters), threadId);
        }

        public static TaskProcessor.Thread<Task> BeginUniqueExecute(TaskCallback invoker, string threadId, ThreadPriority priority, params object[] parameters)
        {
            // Creates a new processor on every call and does not register it, so the caller owns
            // the returned thread and GetQueue cannot find it.
            TaskProcessor.Thread<Task> thread = TaskProcessor.Create<Task>(string.Format("Invoker '_unique_ {0}'", threadId), 2000, priority);
            thread.AddTask(new Task(invoker, parameters));

            return thread;
        }

        /// <summary>
        /// Begins an executation of a task on a queue, this is useful for running tasks
        /// that do not need to run imediately.
        /// </summary>
        /// <param name="task">The task to be run</param>
        /// /// <example>
        /// Invoker.BeginExecute(new Task(MyFunction,param1,param2,param3... etc));
        /// </example>
        public static void BeginExecute(Task task)
        {
            BeginExecute(task, "_generic");
        }

        /// <summary>
        /// Begins an executation of a task on a queue, this is useful for running tasks
        /// that do not need to run imediately.
        /// </summary>
        /// <param name="task">The task to be run</param>
        /// <param name="threadId">The name of the queue that this task is to be run on</param>
        /// <example>
        /// Invoker.BeginExecute(new Task(MyFunction,param1,param2,param3... etc),"queueName");
        /// </example>
        public static void BeginExecute(Task task, string threadId)
        {
            lock (m_listLock)
            {
                TaskProcessor.Thread<Task> thread = null;
                // The first call creates the dictionary together with the queue for its threadId;
                // later calls look the queue up or add it.
                if (m_beginInvokeProcessors == null)
                {
                    m_beginInvokeProcessors = new Dictionary<string, TaskProcessor.Thread<Task>>();
                    // Each queue is created with 2000 as its second argument, the same value
                    // BeginUniqueExecute uses.
                    thread = TaskProcessor.Create<Task>(string.Format("Invoker '{0}'", threadId), 2000);
                    m_beginInvokeProcessors.Add(threadId, thread);
                }

                if (thread == null)
                {
                    if (!m_beginInvokeProcessors.TryGetValue(threadId, out thread))
                    {
                        thread = TaskProcessor.Create<Task>(string.Format("Invoker '{0}'", threadId), 2000);
                        m_beginInvokeProcessors.Add(threadId, thread);
                    }
                }
                thread.AddTask(task);
            }
        }

        public static TaskProcessor.Thread<Task> GetQueue(string name)
        {
            TaskProcessor.Thread<Task> thread = null;
            // Reads under m_listLock, so it does not overlap BeginExecute adding a queue or
            // CloseQueues clearing them.
            lock (m_listLock)
            {
                if (m_beginInvokeProcessors != null)
                {
                    m_beginInvokeProcessors.TryGetValue(name, out thread);
                }
            }
            return thread;
        }
        
        public static void ClearQueues()
        {
            lock (m_listLock)
            {
                if (m_beginInvokeProcessors == null)
                {
                    return;
                }
                foreach(TaskProcessor.Thread<Task> thread in m_beginInvokeProcessors.Values)
                {
                    // Only removes pending tasks; the queues stay registered and go on accepting
                    // new ones.
                    thread.Clear();
                }
            }
        }

        public static void CloseQueues()
        {
            lock (m_listLock)
            {
                if (m_beginInvokeProcessors == null)
                {
                    return;
                }
                foreach (TaskProcessor.Thread<Task> thread in m_beginInvokeProcessors.Values)
                {
                    thread.Close();
                }
                // After closing, the names are dropped, so the next BeginExecute creates fresh
                // queues.
                m_beginInvokeProcessors.Clear();
            }
        }
    }
}
