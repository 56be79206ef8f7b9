using System;
using System.Collections.Generic;

namespace com.Lorvabex.DataLogViewer.Core
{
	/// <summary>
	/// Holds a grid of samples: each section holds one point per thread, and m_threads[i] holds
	/// column i. m_channels and m_threads must stay index-aligned.
	/// </summary>
	public class DataModel : IEnumerable<ChannelInformation>
	{
		List<ChannelInformation> m_channels = new List<ChannelInformation>();
		List<DataSection> m_list = new List<DataSection>();
		List<DataThread> m_threads = new List<DataThread>();

		public event ChannelInformationEventHandler ThreadAdded;

		public event ChannelInformationEventHandler ThreadRemoved;

		// Thread Count
		public int ThreadCount
		{
			get
			{
				// Counts channel entries, which match the thread list one to one.
				return m_channels.Count;
			}
		}

		// Section Count
		public int SectionCount
		{
			get
			{
				return m_list.Count;
			}
		}

		// Adds a given section, must be the same lenght as the current list
		public void AddSection(DataSection section)
		{
			// Each section must carry exactly one value per existing thread, or the columns fall
			// out of step.
			if (section.Count != m_threads.Count) throw new Exception("Must be the same");
			// A subclass can veto the add by returning false; nothing is changed and no exception
			// is thrown.
			if (!BeforeSectionAdded(section)) return;
			m_list.Add(section);

			for (int i = 0; i < m_threads.Count; i++)
			{
				m_threads[i].Add(section[i]);
			}

			return;
		}

		// Adds a given thread the lenght must be the same as the list,
		// This will add the relavent points for the thread onto each sections
		public void CreateThread(ChannelInformation info, IData[] thread)
		{
			// A thread needs one value per existing section. In a model with no sections yet, that
			// means an empty array.
			if (thread.Length != m_list.Count) throw new Exception("Must be the same");
			if (!BeforeThreadAdded(info, thread)) return;

			for (int i = 0; i < thread.Length; i++)
			{
				IDataSection<IData> section = m_list[i];
				section.Add(thread[i]);
			}

			m_channels.Add(info);
			m_threads.Add(new DataThread(info, thread));

			// Raised only after both lists are updated, so handlers see the new thread at its
			// index.
			OnThreadAdded(info);
		}

		// Removes a given thread and head if it exists
		public void RemoveThread(ChannelInformation info)
		{
			// Index is looked up before removal; an unknown channel gives -1 and RemoveAt(-1) on
			// the sections then throws.
			int index = m_channels.IndexOf(info);
			foreach (DataSection section in m_list)
			{
				section.RemoveAt(index);
			}

			m_channels.Remove(info);
			if (index != -1) m_threads.RemoveAt(index);
			OnThreadRemoved(info);
		}

		// Gets a given thread
		public DataThread GetThread(ChannelInformation information)
		{
			// An unknown channel gives -1 here, and the indexer then throws.
			int index = m_channels.IndexOf(information);
			return m_threads[index];
		}

		// Gets a given thread
		public DataThread GetThread(int index)
		{
			return m_threads[index];
		}

		// Gets a given thread
		public ChannelInformation GetThreadInformation(int index)
		{
			return m_channels[index];
		}

		// Gets a given thread
		public ChannelInformation GetThreadInformation(string name)
		{
			// Linear search on display name; the first match wins when names repeat.
			foreach (ChannelInformation info in m_channels)
			{
				if (info.Name == name) return info;
			}

			return null;
		}

		// Gets the ChannelInformation for all the threads
		public ChannelInformation[] GetThreadInformation()
		{
			return m_channels.ToArray();
		}

		// Gets a given section
		public DataSection GetSection(int index)
		{
			return m_list[index];
		}

		// Gets the index of the given thread
		public int IndexOf(ChannelInformation info)
		{
			return m_channels.IndexOf(info);
		}

		// gets the index of the current sections
		public int IndexOf(DataSection section)
		{
			return m_list.IndexOf(section);
		}

		// This clears all the data and removes any heads
		public void Clear()
		{
			m_list.Clear();
			m_channels.Clear();
			m_threads.Clear();
		}

		// gets the section list enumerator
		public IEnumerator<DataSection> GetSectionEnumerator()
		{
			return m_list.GetEnumerator();
		}

		// get enumerator
		public IEnumerator<ChannelInformation> GetEnumerator()
		{
			return m_channels.GetEnumerator();
		}

		// Get enumerator
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_channels.GetEnumerator();
		}

		protected virtual void OnThreadAdded(ChannelInformation info)
		{
			if (ThreadAdded != null)
				ThreadAdded(this, new ChannelInformationEventArgs(info));
		}

		protected virtual void OnThreadRemoved(ChannelInformation info)
		{
			if (ThreadRemoved != null)
				ThreadRemoved(this, new ChannelInformationEventArgs(info));
		}

		protected virtual bool BeforeSectionAdded(DataSection section)
		{
			return true;
		}

		protected virtual bool BeforeThreadAdded(ChannelInformation info, IData[] thread)
		{
			return true;
		}
	}
} // End of the namespace
