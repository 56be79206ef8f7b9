/*
 * Shows a progress dialog with a heading and message from any thread through a shared singleton.
 * Show and Hide keep a nesting count, and the first Show queues Show, Header and Message commands
 * onto a worker TaskProcessor. The Show command has the dialog created on a second processor
 * thread, where ShowDialog blocks; other commands are marshalled onto that thread. While shown,
 * each finished command queues a short tick, and when the worker reports its thread ended the
 * dialog is closed.
 */
using System;
using com.Lorvabex.GenericLibrary.Dialogs;
using System.Threading;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.Tools
{
	public class ProcessingMonitor
	{
		private class MonitorTask : Task
		{
			private ProcessCommand m_cmd;
			private ProcessingMonitor m_parent;
			private string m_value = string.Empty;

			public MonitorTask(ProcessingMonitor parent, ProcessCommand cmd, string value)
			{
				m_cmd = cmd;
				m_value = value;
				m_parent = parent;
			}

			public ProcessCommand Command{ get{return m_cmd;} }

			protected override bool Execute()
			{
				if (m_parent.m_dialog == null)
				{
					m_parent = m_parent;
				}
				// m_dialogLock serialises commands with DialogClose and the owner focus handler,
				// so m_dialog is not swapped or cleared mid-command.
				lock (m_parent.m_dialogLock)
				{
					MethodInvoker invoker = null;
					ProcessingDialog dialog = m_parent.GetDialog();
					if (m_cmd == ProcessCommand.Show)
					{
						dialog = m_parent.CreateDialog(m_parent.m_owner);
					}
					if (dialog != null)
					{
						try
						{
							// Commands run on the dialog's own thread when called from elsewhere;
							// a dialog without a handle, or one already disposed, is used
							// directly.
							if (dialog.InvokeRequired && dialog.IsHandleCreated && !dialog.IsDisposed)
							{
								dialog.Invoke(invoker != null ? invoker : invoker = delegate { ExecuteCommand(dialog); });
							}
							else
							{
								ExecuteCommand(dialog);
							}
						}
						catch (Exception ex)
						{
							ExceptionTracker.Add(ex, false);
							m_parent = m_parent;
						}
					}
				}
				return true;
			}

			/// <summary>
			/// Replaces the base hook so every finished command, ticks included, queues the next
			/// tick while ticking is on.
			/// </summary>
			protected override void OnExecuted(EventArgs args)
			{
				m_parent.AddTick();
			}

			private void ExecuteCommand(ProcessingDialog dialog)
			{
				switch (m_cmd)
				{
					case ProcessCommand.Header:
						dialog.Text = m_value;break;
					case ProcessCommand.Message:
						dialog.LabelText = m_value;break;
					case ProcessCommand.None:
						// A tick only sleeps 10 ms, keeping a task queued on the worker while the
						// monitor is shown.
						Thread.Sleep(10);break;
				}
			}

		}

		#region Member Variables
		private TaskProcessor.Thread<Task> m_processor = TaskProcessor.Create<Task>("Processing Monitor", 2000);
		private TaskProcessor.Thread<Task> m_dialogProcessor = TaskProcessor.Create<Task>("Monitor Dialog Thread", 2000);
		private string m_heading = string.Empty;
		private string m_msg = string.Empty;
		private object m_lock = new object();
		private object m_dialogLock = new object();
		private int m_numStarted;
		private volatile ProcessingDialog m_dialog;
		private volatile bool m_addTicks = false;
		private Form m_owner = null;
		private EventHandler m_ownerGotFocus = null;
		#endregion Member Variables

		#region Ctor Dtor
		private ProcessingMonitor()
		{
			m_processor.ProcessingThreadEnded += new EventHandler(m_processor_ProcessingThreadEnded);
			m_processor.TaskAdded += new EventHandler<Task>(m_processor_TaskAdded);
			m_ownerGotFocus = new EventHandler(m_owner_GotFocus);
		}

		private void m_processor_TaskAdded(object sender, Task e)
		{
			MonitorTask task = e as MonitorTask;
			// Any real command turns ticking on; ticks (None) do not, so only Hide reaching zero
			// turns it off.
			if (task != null && task.Command != ProcessCommand.None)
			{
				m_addTicks = true;
			}
		}

		#endregion


		void m_processor_ProcessingThreadEnded(object sender, EventArgs e)
		{
			if (m_dialog != null)
			{
				try
				{
					if (m_dialog.InvokeRequired && m_dialog.IsHandleCreated && !m_dialog.IsDisposed)
					{
						m_dialog.Invoke(new MethodInvoker(DialogClose));
					}
					else
					{
						DialogClose();
					}
				}
				catch(Exception ex)
				{
					ExceptionTracker.Add(ex, false);
				}
			}
		}

		private void DialogClose()
		{
			lock (m_dialogLock)
			{
				if (m_dialog != null)
				{
					// Setting DialogResult on a modal form closes it, which ends ShowDialog and
					// lets the dialog thread's task finish.
					m_dialog.DialogResult = DialogResult.OK;
					m_dialog = null;
				}
			}
		}

		private ProcessingDialog GetDialog()
		{
			return m_dialog;
		}

		public string Message
		{
			get { return m_msg; }
			set 
			{ 
				m_msg = value;
				// Changes made while hidden are only stored; the next first Show sends them with
				// the Show command.
				if (m_numStarted > 0)
				{
					AddTask(new MonitorTask(this,ProcessCommand.Message, value));
				}
			}
		}
		public string Heading
		{
			get { return m_heading; }
			set 
			{ 
				m_heading = value;
				if (m_numStarted > 0)
				{
					AddTask(new MonitorTask(this,ProcessCommand.Header, value));
				}
			}
		}

		protected void AddTick()
		{
			if (m_addTicks)
			{
				AddTask(new MonitorTask(this,ProcessCommand.None, null));
			}
		}

		private ProcessingDialog CreateDialog(Form parent)
		{
			if (m_dialog == null)
			{
				// The flag makes this wait until m_dialog is assigned on the dialog thread,
				// because ShowDialog then blocks that thread and it cannot hand the dialog back.
				ManualResetEvent flag = new ManualResetEvent(false);

				m_dialogProcessor.AddTask(new Task(delegate(Task t, object[] param)
					{
						MethodInvoker invoker = null;
						m_dialog = new ProcessingDialog();
						flag.Set();
						m_dialog.ShowDialog();
						if (parent != null)
						{
							if (parent.InvokeRequired && parent.IsHandleCreated && !parent.IsDisposed)
							{
								parent.Invoke(invoker != null ? invoker : invoker = delegate { parent.Focus(); });
							}
							else
							{
								parent.Focus();
							}
						}
					}
				));
				flag.WaitOne();
			}
			return m_dialog;
		}

		private void AddTask(MonitorTask task)
		{
			m_processor.AddTask(task);
		}

		private enum ProcessCommand { None, Header, Message, Show }

		public void Show()
		{
			Show(null);
		}
		public void Show(Form owner)
		{
			lockCount++;
			lock (m_lock)
			{
				// Only the step from 0 to 1 queues commands; nested Shows just raise the count. If
				// queueing throws, the count is rolled back.
				if (m_numStarted++ == 0)
				{
					try
					{
						if (m_owner != null)
						{
							// The focus handler moves from the previous owner to the new one, so
							// focusing the owner brings the dialog forward.
							m_owner.GotFocus -= m_ownerGotFocus;
						}
						m_owner = owner;
						if (m_owner != null)
						{
							m_owner.GotFocus += m_ownerGotFocus;
						}
						//Command
						AddTask(new MonitorTask(this,ProcessCommand.Show, null));
						//Heading
						AddTask(new MonitorTask(this, ProcessCommand.Header, m_heading));
						//Text
						AddTask(new MonitorTask(this, ProcessCommand.Message, m_msg));
					}
					catch (Exception ex)
					{
						ExceptionTracker.Add(ex, false);
						m_numStarted--;
					}
				}
			}
			lockCount--;
		}

		private void m_owner_GotFocus(object sender, EventArgs e)
		{
			lock (m_dialogLock)
			{
				if (m_dialog != null && m_dialog.Visible)
				{
					ProcessingDialog dialog = m_dialog;
					if (dialog.InvokeRequired && dialog.IsHandleCreated && !dialog.IsDisposed)
					{
						dialog.BeginInvoke(new MethodInvoker(delegate { dialog.Focus(); }));
					}
					else
					{
						dialog.Focus();
					}
				}
			}
		}

		public int WaitTime
		{
			get { return  m_processor.StartDelay; }
			set { m_processor.StartDelay = value; }
		}
		public void Hide()
		{
			Hide(1000);
		}
		public void Hide(int delay)
		{
			lockCount++;
			lock (m_lock)
			{
				m_processor.ThreadDestructionDelay = delay;
				// Every Hide sets the worker's destruction delay, nested or not; reaching zero
				// only stops further ticks and does not close the dialog directly.
				if (--m_numStarted == 0)
				{
					m_addTicks = false;
				}
			}
			lockCount--;
		}
		private volatile int lockCount;


		#region Singleton Stuff
		private static ProcessingMonitor m_default;
		public static ProcessingMonitor Default
		{
			get
			{
				if (m_default == null)
				{
					m_default = new ProcessingMonitor();
				}
				return m_default;
			}
		}

		#endregion
	}
}
