using System;
using System.Collections.Generic;
using com.Lorvabex.GenericLibrary.Events;

namespace com.Lorvabex.DataLogViewer.Core
{
    /// <summary>
    /// Collection class to store ELogFile. Acts like a dictionary.
    /// </summary>
    public class LogCollection : IEnumerable<Log>
    {
        #region Variables
        /// <summary>
        /// Dictionary to store ELogFile. Also acts like a dictionary.
        /// </summary>
        private Dictionary<string, Log> m_logs = new Dictionary<string, Log>();

        // The list of all the keys available in the dictionary
        private List<string> m_order = new List<string>();

        // The name changed command for all Logs
        private StringChangedEventHandle m_logNameChanged;

        // The next ordering event will be ignored
        private bool m_suspendOrderEvent = false;

        // Flagged to true when an order event should be sent
        private bool m_orderChanged = false;
        #endregion

        #region Events
        /// <summary>
        /// Called when the order of the logs has changed.
        /// </summary>
        public event EventHandler OrderChanged;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of a LogCollection.
        /// </summary>
        public LogCollection()
        {
            // One delegate instance is stored so that the same handler can be unsubscribed with -=
            // later.
            m_logNameChanged = new StringChangedEventHandle(log_NameChanged);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the Log as a specific dictionary index.
        /// </summary>
        /// <param name="name">The Logs name.</param>
        /// <returns>The resulting ELogFile. Or null.</returns>
        public Log this[string name]
        {
            get
            {
                // Returns null for unknown names instead of throwing KeyNotFoundException.
                if (!m_logs.ContainsKey(name)) return null;

                return m_logs[name];
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Adds a Log to the collection.
        /// </summary>
        /// <param name="log">A ELogFile to be added.</param>
        public void Add(Log log)
        {
            // Names must be unique; a duplicate name makes Dictionary.Add throw after the name is
            // already in m_order.
            m_order.Add(log.Name);
            m_logs.Add(log.Name, log);
            log.SetParent(this);
            log.NameChanged += m_logNameChanged;
        }

        /// <summary>
        /// Removes a Log from the Collection.
        /// </summary>
        /// <param name="item">The Log to remove.</param>
        /// <returns>True if the log is successfully removed, else false.</returns>
        public bool Remove(Log item)
        {
            // Removal is by the log's current name, which stays in sync because renames are
            // tracked by log_NameChanged.
            m_order.Remove(item.Name);
            item.NameChanged -= m_logNameChanged;
            return m_logs.Remove(item.Name);
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
            // Detach the name change events
            foreach (Log log in m_logs.Values)
            {
                log.NameChanged -= m_logNameChanged;
            }
            m_logs.Clear();
            m_order.Clear();
        }

        /// <summary>
        /// Checks if an object exists in the collection.
        /// </summary>
        /// <param name="item">The Log to check for.</param>
        /// <returns>True if the Log exists in the collection, else false.</returns>
        public bool Contains(Log item)
        {
            // Checks by reference, through a linear scan of the values.
            return m_logs.ContainsValue(item);
        }

        /// <summary>
        /// Checks whether or not a Log exists in the collection.
        /// </summary>
        /// <param name="name">The name of the Log.</param>
        /// <returns>True if the Log exists in the collection, else false.</returns>
        public bool Contains(string name)
        {
            return m_logs.ContainsKey(name);
        }

        /// <summary>
        /// Move the log to a specific location in the list.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="index">The location in the index.</param>
        public void Move(Log log, int index) 
        {
            // The log must be in the collection; otherwise IndexOf returns -1 and RemoveAt throws.
            int currentIndex = m_order.IndexOf(log.Name);
            if (currentIndex == index) return;
            
            m_order.RemoveAt(currentIndex);
            // The index refers to the list after removal; moving from 0 to 2 in {a,b,c} gives
            // {b,c,a}.
            m_order.Insert(index, log.Name);

            if (!m_suspendOrderEvent)
            {
                OnOrderChanged();
            }
            else
            {
                m_orderChanged = true;
            }
        }

        /// <summary>
        /// Prevents the OrderChanged from sending an event.
        /// </summary>
        public void SuspendOrderEvent()
        {
            m_suspendOrderEvent = true;
        }

        /// <summary>
        /// Allows OrderChanged to send events again. And will
        /// send an order changed event if an order change had 
        /// occured since the event event was suspensed.
        /// </summary>
        public void ResumeOrderEvent()
        {
            m_suspendOrderEvent = false;
            // Any number of moves made while suspended produce a single OrderChanged event here.
            if (m_orderChanged) OnOrderChanged();
            m_orderChanged = false;
        }

        /// <summary>
        /// Gets a list of the log names in the order that they appear.
        /// </summary>
        public string[] OrderList
        {
            get { return m_order.ToArray(); }
        }

        /// <summary>
        /// Gets the number of ELogFiles in the collection.
        /// </summary>
        /// <returns>The number of logs.</returns>
        public int Count
        {
            get { return m_logs.Count; }
        }
        #endregion

        #region IDispose

        public void Dispose()
        {
            Clear();
        }
        #endregion

        #region IEnumerable<ELogFile> Members

        /// <summary>
        /// Gets an iterator for going through all Log files in the collection.
        /// </summary>
        /// <returns>An iterator for going through all Log files in the collection.</returns>
        public IEnumerator<Log> GetEnumerator()
        {
            // Enumerates in dictionary order, which is not the user order; use OrderList for the
            // display order.
            return m_logs.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Gets an iterator for going through all Log files in the collection.
        /// </summary>
        /// <returns>An iterator for going through all Log files in the collection.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_logs.Values.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Occurs when a log name has changed.
        /// </summary>
        /// <param name="sender">The log that has changed.</param>
        /// <param name="args">Arguments holding the old and new log names.</param>
        private void log_NameChanged(object sender, StringChangedEventArgs args)
        {
            Log log = sender as Log;
            if (log != null)
            {
                // Nothing here stops a rename to a name another log already has; Add then throws
                // after the old key has been removed.
                m_logs.Remove(args.OldString);
                m_logs.Add(args.NewString,log);

                int index = m_order.IndexOf(args.OldString);
                if (index != -1)
                {
                    m_order[index] = args.NewString;
                }
            }
        }

        protected void OnOrderChanged()
        {
            if (OrderChanged != null) OrderChanged(this, EventArgs.Empty);
        }
    }
}
