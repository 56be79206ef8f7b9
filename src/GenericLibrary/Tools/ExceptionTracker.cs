using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Collections;

namespace com.Lorvabex.GenericLibrary.Tools
{
    /// <summary>
    /// Groups repeats of one exception under a single hash; the flags and text come from the first
    /// instance.
    /// </summary>
    public class ExceptionTrackerItem
    {
        List<Exception> m_exceptions = new List<Exception>();

        bool m_handled;
        bool m_critical;

        int m_hash;
        string m_exceptionString;

        public ExceptionTrackerItem(Exception exception, bool handled, bool critical,int hash, string exceptionString)
        {
            m_exceptions.Add(exception);

            m_handled = handled;
            m_critical = critical;
            m_hash = hash;
            m_exceptionString = exceptionString;
        }

        /// <summary>
        /// Adds a new instance of the same exception to the item
        /// </summary>
        public void AddInstance(Exception exception)
        {
            m_exceptions.Add(exception);
        }

        /// <summary>
        /// Returns true if the exceptions have been handled
        /// </summary>
        public bool Handled
        {
            get
            {
                return m_handled;
            }
        }

        /// <summary>
        /// Returns true if the exception was critical to stability
        /// </summary>
        public bool Critical
        {
            get
            {
                return m_critical;
            }
        }

        public int Hash
        {
            get
            {
                return m_hash;
            }
        }

        /// <summary>
        /// Returns the number of exceptions recorded
        /// </summary>
        public int Count
        {
            get
            {
                return m_exceptions.Count;
            }
        }

        /// <summary>
        /// Returns the exception string containing all the exceptions collected
        /// </summary>
        public string ExceptionString
        {
            get
            {
                return m_exceptionString;
            }
        }
    }

    /// <summary>
    /// Records exceptions process-wide, keyed by a hash of their text so that identical failures
    /// are counted rather than stored twice.
    /// </summary>
    public static class ExceptionTracker
    {
        static Dictionary<int,ExceptionTrackerItem> m_list = new Dictionary<int,ExceptionTrackerItem>();
        static object m_lock = new object();

        static int GetHash(Exception exception, bool handled, bool critical, out string exceptionString)
        {
            // The flags are part of the hashed text, so the same exception logged as handled and
            // as unhandled ends up under two entries.
            exceptionString = string.Format("Handled: {0}\nCritical: {1}", handled.ToString(), critical.ToString());
            Exception ex = exception;

            // Walks the whole inner-exception chain, so two wrappers around different causes get
            // different hashes.
            while (ex != null)
            {
                exceptionString = string.Format("{0}\n\nSource: {1}\nMsg: {2}", exceptionString, ex.Source, ex.Message);
                exceptionString = string.Format("{0}\nStack:\n{1}", exceptionString, ex.StackTrace);

                ex = ex.InnerException;
            }
            // String hash codes can collide, and colliding exceptions are merged into the first
            // item; they can also differ between runs.
            return exceptionString.GetHashCode();
        }
        

        /// <summary>
        /// Gets raised when an exception is added
        /// </summary>
        public static event EventHandler ExceptionAdd;

        /// <summary>
        /// Gets raise when a critical exception is added
        /// </summary>
        public static event EventHandler CriticalExceptionAdd;

        /// <summary>
        /// Starts Capturing unhandled exceptions
        /// </summary>
        public static void Start()
        {
            // Only exceptions on Windows Forms UI threads arrive here; exceptions on other threads
            // are not captured.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.Automatic);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);   
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Add(e.Exception, false, true);
        }

        /// <summary>
        /// Adds a handled exception to the list
        /// </summary>
        public static void Add(Exception exception, bool critical)
        {
            Add(exception, true, critical);
        }

        /// <summary>
        /// Adds an exception to the list
        /// </summary>
        public static void Add(Exception exception, bool handled, bool critical)
        {
            string exceptionString = null;
            int hash = GetHash(exception, handled, critical, out exceptionString);
            Console.Error.WriteLine("!!ERROR!!!!!!!!!!!!!!!!");
            Console.Error.WriteLine("Id: {0}", hash.ToString());
            Console.Error.WriteLine(exceptionString);
            Console.Error.WriteLine("-----------------------");
            Console.Error.WriteLine();

            lock (m_lock)
            {
                ExceptionTrackerItem item = null;
                item = null;
                // Lookup and insert share the lock so concurrent adds of the same hash cannot both
                // call Add and throw on a duplicate key.
                if(!m_list.TryGetValue(hash,out item))
                {
                    item = new ExceptionTrackerItem(exception, handled, critical,hash,exceptionString);
                    m_list.Add(hash,item);
                }
                else
                {
                    item.AddInstance(exception);
                }
            }

            // Events are raised outside the lock so a handler can read the list without
            // deadlocking.
            OnExceptionAdd(EventArgs.Empty);
            if (critical)
            {
                OnCriticalExceptionAdd(EventArgs.Empty);
            }
        }

        static void OnCriticalExceptionAdd(EventArgs args)
        {
            if (CriticalExceptionAdd != null)
            {
                CriticalExceptionAdd(null, args);
            }
        }

        static void OnExceptionAdd(EventArgs args)
        {
            if (ExceptionAdd != null)
            {
                ExceptionAdd(null, args);
            }
        }

        /// <summary>
        /// Clears the list of exceptions
        /// </summary>
        public static void Clear()
        {
            lock (m_lock)
            {
                if (m_list != null)
                {
                    m_list.Clear();
                }
            }
        }

        /// <summary>
        /// Returns all the different exceptions that have occured
        /// </summary>
        public static IEnumerable<ExceptionTrackerItem> GetExceptionItems()
        {
            // Returns the live collection without the lock; enumerating it while another thread
            // adds throws.
            return m_list.Values;
        }
    }
}
