/*
 * Runs one task over and over on an ITaskProcessor. Start queues it once; after each run it raises
 * LoopStarting and, unless cancelled, resets itself and queues again. m_startLock keeps Start and
 * this re-queue step from overlapping, and the processor's TasksCleared event clears the running
 * flag.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.ComponentModel;
using com.Lorvabex.GenericLibrary.Tools;

#endregion Using Directives

namespace com.Lorvabex.GenericLibrary
{
	public class LoopTask : Task
	{
		#region Events
		public event CancelEventHandler LoopStarting;
		#endregion Events

		#region Member Variables
		private ITaskProcessor m_processor;
		private uint m_count;
		object m_startLock = new object();
		private volatile bool m_running;
		#endregion

		#region Ctor Dtor
		public LoopTask(ITaskProcessor processor)
			: this(processor,-1)
		{
		}
		/// <summary>
		/// -1 never ends the loop by itself: m_count is a uint, so the comparison with this int is
		/// done as long and can never equal -1.
		/// </summary>
		private int m_maxLoopCount = -1;
		public LoopTask(ITaskProcessor processor, int maxLoopCount)
		{
			m_processor = processor;
			m_processor.TasksCleared += new EventHandler(m_processor_TasksCleared);
			m_maxLoopCount = maxLoopCount;
		}

		void m_processor_TasksCleared(object sender, EventArgs e)
		{
			if (m_processor.ActiveTask != this)
			{
				m_running = false;
			}
		}

		#endregion Ctor Dtor
		#region Properties
		public override bool CanAddTask
		{
			get { return false; }
		}
		#endregion Properties
		protected override void OnExecuted(EventArgs args)
		{
			lock (m_startLock)
			{
				base.OnExecuted(args);
				m_count++;
				// Cancel starts true when this run reaches the maximum. With 3, the third
				// completion starts cancelled, and LoopStarting handlers may still flip it.
				CancelEventArgs cancelEvent = new CancelEventArgs(m_count==m_maxLoopCount);
				OnLoopStarting(cancelEvent);
				if (!cancelEvent.Cancel)
				{
					Reset();
					m_running = m_processor.AddTask(this);
				}
				else
				{
					m_running = false;
				}
			}
		}

		public uint LoopCount{get { return m_count; }}
		public ITaskProcessor Processor{get { return m_processor; }}

		protected virtual void OnLoopStarting(CancelEventArgs args)
		{
			if (LoopStarting != null)
			{
				LoopStarting(this, args);
			}
		}
		public void Start()
		{
			lock (m_startLock)
			{
				if (!m_running)
				{
					m_running = true;
					Reset();
					m_running = m_processor.AddTask(this);
					// Spins for 50 ms while holding the static lock, so Start calls on different
					// instances are at least that far apart.
					lock(Task.g_delay_lock)
					{
						Stopwatch w = Stopwatch.StartNew();
						UInt32 d =0;
						while(w.ElapsedMilliseconds < 50)
						{
							d++;
						}
					}
				}
			}
		}
		public bool IsRunning{get{return m_running;}}
	}
}
