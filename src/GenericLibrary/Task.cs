/*
 * A unit of work that carries its own cancel flag, since it is a CancelEventArgs, and runs once
 * per reset through BeginExecute. A run calls the execute callback, the OnExecute event and the
 * virtual Execute, and calls the catch callback if anything throws. A finally stage then calls the
 * finally callback, signals AsyncWaitHandle, raises Executed and calls OnExecuted. Reset clears
 * the executed and cancel state so the same object can run again.
 */
#region Using Directives

using System;
using System.Threading;
using System.ComponentModel;
using com.Lorvabex.GenericLibrary.Tools;

#endregion Using Directives

namespace com.Lorvabex.GenericLibrary
{
	public class Task : CancelEventArgs
	{
		#region Member Variables
		ManualResetEvent m_asyncFlag = new ManualResetEvent(false);
		volatile bool m_hasExecuted;
		TaskCallback m_callback;
		TaskCallback m_catchCallback;
		TaskCallback m_finallyCallback;
		object m_lock = new object();
		object[] m_parameters;
		#endregion Member Variables

		#region Events
		public event EventHandler OnExecute;
		public event EventHandler Executed;
		#endregion Events

		#region Ctor Dtor
		public Task()
		{
		}
		public Task(TaskCallback executeCallback, object[] parameters, TaskCallback catchCallback, TaskCallback finallyCallback)
			:this()
		{
			m_parameters = parameters;
			m_callback = executeCallback;
			m_catchCallback = catchCallback;
			m_finallyCallback = finallyCallback;
		}
		public Task(TaskCallback executeCallback, params object[] parameters)
            :this(executeCallback, parameters, null,null)
		{
		}
		public Task(TaskCallback executeCallback, TaskCallback catchCallback, TaskCallback finallyCallback)
			: this(executeCallback, null, catchCallback, finallyCallback)
		{
			m_callback = executeCallback;
			m_catchCallback = catchCallback;
			m_finallyCallback = finallyCallback;
		}
		public Task(TaskCallback executeCallback, TaskCallback catchCallback)
			:this(executeCallback,null,catchCallback,null)
		{
		}
		public Task(TaskCallback executeCallback)
            :this(executeCallback,null,null,null)
		{
		}
		#endregion Ctor Dtor

		#region Properties
		public virtual bool CanAddTask
		{
			get { return true; }
		}

		public bool HasExecuted
		{
			get 
			{
				return m_hasExecuted;
			}
		}
		#endregion Properties

		#region Methods
		public bool BeginExecute()
		{
			bool ret = false;
			lock (m_lock)
			{
				// A cancelled task does nothing: no callbacks, no events, AsyncWaitHandle stays
				// unsignalled and false is returned.
				if (!Cancel)
				{
					try
					{
						try
						{
							// A second run without Reset throws here and takes the catch path, so
							// the catch and finally callbacks and Executed still fire but nothing
							// executes.
							if (m_hasExecuted)
							{
								throw new Exception("Has already been executed.");
							}
							if (m_callback != null)
							{
								m_callback(this, m_parameters);
							}
							if (OnExecute != null)
							{
								OnExecute(this, EventArgs.Empty);
							}
							ret = Execute();
							// Set only when every step above completed; an exception leaves both
							// this flag and the return value false.
							m_hasExecuted = true;
						}
						catch (Exception ex)
						{
							ExceptionTracker.Add(ex, true);
							if (m_catchCallback != null)
							{
								m_catchCallback(this, m_parameters);
							}
						}
					}
					finally
					{
						
						if (m_finallyCallback != null)
						{
							m_finallyCallback(this, m_parameters);
						}
						m_asyncFlag.Set();
						if (Executed != null)
						{
							Executed(this, EventArgs.Empty);
						}
						// Still inside m_lock, so an override such as LoopTask's can call Reset on
						// the same thread because the lock is re-entrant.
						OnExecuted(EventArgs.Empty);
					}
				}
			}
			return ret;
		}

		protected virtual void OnExecuted(EventArgs args)
		{
		}

		protected virtual bool Execute()
		{
			return true;
		}

		public object[] Parameters
		{
			get { return m_parameters; }
		}

		public void Reset()
		{
			lock (m_lock)
			{
				m_hasExecuted = false;
				Cancel = false;
				OnReset();
				// Unsignals the handle so waiters block again until the next run's finally stage.
				m_asyncFlag.Reset();
			}
		}

		protected virtual void OnReset()
		{
		}
		#endregion Methods
		#region Async Stuff
		public WaitHandle AsyncWaitHandle
		{
			get { return m_asyncFlag; }
		}
		#endregion Async Stuff

		#region Idisposable Stuff
		public void Dispose()
		{
			m_parameters = null;
			m_callback = null;
			m_catchCallback = null;
			m_finallyCallback = null;
		}
		#endregion Idisposable Stuff

		#region statics
        public static object g_delay_lock = new object();
		#endregion statics
	}
}
