using System;

namespace com.Lorvabex.GenericLibrary.Tools
{
	/// <summary>
    /// Task Processor Interface.
    /// </summary>
    public interface ITaskProcessor
    {

		/// <summary>
		/// Add a new task to the procesor queue.
		/// </summary>
		/// <param name="task">The task to add.</param>
		/// <returns>True, if task was accepted, false if rejected.</returns>
		bool AddTask(Task task);

		string Name
		{
			get;
		}

		Task ActiveTask
		{
			get;
		}

		/// <summary>
		/// Uses plain System.EventHandler, so subscribers receive only the sender and EventArgs,
		/// with no task details.
		/// </summary>
		event System.EventHandler TasksCleared;
		/// <summary>
		/// Shutdown the task processor
		/// </summary>
		void Close();
	}
}
