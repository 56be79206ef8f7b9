using System;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.DisplaySupport.Util
{
   /// <summary>
   /// Special Type of Timer Always On Interface Thread
   /// Used as a Timing Source on the Graph Window
   /// </summary>
   public class EventClock
   {
      /// <summary>
      /// Occurs when a timing event occurs.
      /// </summary>
      public event System.EventHandler Tick;

      /// <summary>
      /// Occurs when the clock is stopping and exiting the thread.
      /// </summary>
      public event System.EventHandler Stopping;

      private StopWatch m_stopWatch;
      private bool m_timeLimit;
      private string m_name;
      private System.Threading.Timer m_threadedTimer;
      private Timer m_timer;
      private bool m_threaded;
      private bool m_isRunning;

      /// <summary>
      /// The interval for each tick in milliseconds.
      /// </summary>
      public int Interval
      {
         get
         {
            if (m_threaded)
            {
               // In threaded mode the thread-pool timer has no readable period, so the value is
               // kept here.
               return m_interval;    // We Have Responsibility To Record Interval
            }
            else
            {
               return m_timer.Interval;
            }
         }
         set
         {
            if (m_threaded)
            {
               m_interval = value;
               if (m_threadedTimer != null)
               {
                  // Due time 0 makes the running timer tick at once and then every m_interval ms.
                  // When stopped, only the field changes and takes effect on the next Start.
                  m_threadedTimer.Change(0, m_interval);
               }
            }
            else
            {
               // The forms timer rejects values of zero or less.
               m_timer.Interval = value;
            }
         }
      }

      /// <summary>
      /// Enable the time limit, if false the thread will run forever!
      /// </summary>
      public bool EnableTimeLimit
      {
         get { return m_timeLimit; }
         set { m_timeLimit = value; }
      }

      /// <summary>
      /// The maxiumim time in milliseconds the clock will run.
      /// </summary>
      public int TimeLimit
      {
         get { return m_maximumTime; }
         set { m_maximumTime = value; }
      }

      /// <summary>
      /// Time since the clock was started.
      /// </summary>
      public long TimeSinceStart
      {
         get { return m_stopWatch.CurrentTime; }
      }

      /// <summary>
      /// Name of the clock.
      /// </summary>
      public string Name
      {
         get { return m_name; }
         set { m_name = value; }
      }

      /// <summary>
      /// Retruns true if the clock is running.
      /// </summary>
      public bool IsRunning
      {
         get { return m_isRunning; }
      }

      /// <summary>
      /// A Threaded Event Clock
      /// </summary>
      /// <param name="threaded">Use Threads instead of a windows.forms.timer</param>
      public EventClock(bool threaded)
         : this()
      {
         m_threaded = threaded;
      }

      private int m_maximumTime = 60000;      // Default 60 Seconds
      private int m_interval = 50;            // Default 50mS 

      private object m_startLock = new object();
      private object m_stopLock = new object();

      /// <summary>
      /// Default Constructor
      /// </summary>
      public EventClock()
      {
         m_stopWatch = new StopWatch();

         // Runs before the threaded constructor assigns m_threaded, so the forms timer is always
         // created.
         if (!m_threaded)
         {
            m_timer = new Timer();
            m_timer.Interval = m_interval;
            m_timer.Tick += new EventHandler(timer_Tick);
         }

         m_timeLimit = false;
         m_name = "default";
      }

      /// <summary>
      /// Start the clock and the associated timer thread.
      /// </summary>
      public void Start()
      {
         // Both locks are taken in the same order as a threaded tick that ends in Stop (start
         // lock, then stop lock), so the two cannot deadlock each other.
         lock (m_startLock)
         {
            lock (m_stopLock)
            {
               if (m_isRunning)  // already running
               {
                  return;
               }
               else
               {
                  // Set while both locks are held, so a concurrent Start returns early instead of
                  // creating a second timer.
                  m_isRunning = true;

                  m_stopWatch.Reset();

                  if (m_threaded)
                  {
                     // Only one thread-pool timer may exist, or ticks would arrive twice.
                     if (m_threadedTimer != null)
                     {
                        m_threadedTimer.Dispose();
                        m_threadedTimer = null;
                     }
                     // Due time 0 gives the first tick immediately. The forms timer waits one full
                     // interval.
                     m_threadedTimer = new System.Threading.Timer(
                        new System.Threading.TimerCallback(threadedTimer_Tick), null, 0, m_interval);
                  }
                  else
                  {
                     m_timer.Start();
                  }
               }
            }
         }
      }

      /// <summary>
      /// Stop the clock and the associated timer thread.
      /// </summary>
      public void Stop()
      {
         lock (m_stopLock)
         {
            if (!m_isRunning)
            {
               return;     // not running
            }
            else
            {
               if (m_threaded)
               {
                  m_threadedTimer.Dispose();
                  m_threadedTimer = null;
               }
               else
               {
                  m_timer.Stop();
               }

               m_stopWatch.Stop();
               m_isRunning = false;
            }
         }
      }

      /// <summary>
      /// Reset the clock.
      /// </summary>
      public void Reset()
      {
         // Restarts the time-limit countdown without stopping the ticks.
         m_stopWatch.Reset();
      }

      private void threadedTimer_Tick(object sender)
      {
         // Thread-pool callbacks can overlap when a Tick handler runs longer than the interval.
         // The lock serialises them and keeps them from interleaving with Start.
         lock (m_startLock)
         {
            OnTick();
            // Checked after the tick, so the last tick is raised before Stopping. With the
            // defaults of 50 and 60000 this is about 1200 ticks.
            if (m_stopWatch.CurrentTime >= m_maximumTime && m_timeLimit)
            {
               if (Stopping != null)
               {
                  Stopping(this, new EventArgs());    // Raise Stopping Event
               }

               Stop();
            }
         }
      }

      private void timer_Tick(object sender, EventArgs e)
      {
         // Runs on the UI thread. In threaded mode the same handlers run on a pool thread.
         OnTick();
         if (m_stopWatch.CurrentTime >= m_maximumTime && m_timeLimit)
         {
            if (Stopping != null)
            {
               Stopping(this, new EventArgs());    // Raise Stopping Event
            }

            Stop();
         }
      }

      private void OnTick()
      {
         //If Someone has an interest, then lets let them know
         if (Tick != null)
         {
            Tick(this, System.EventArgs.Empty);
         }
      }

      /// <summary>
      /// Dispose of Object, and its constituents
      /// </summary>
      public void Dispose()
      {
         // Only stops the clock. Calling it on a stopped clock returns at once.
         Stop();
      }
   }
}
