/*
 * Pairs a source Trace with a DisplayData item; both are fixed at construction and exposed only
 * through read-only properties.
 */
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.SwfUI.Controls;

namespace com.Lorvabex.DataLogViewer.SwfUI.Models
{
	class TraceDragObject
	{
		public TraceDragObject(Trace sourceTrace, DisplayData displayData)
		{
			m_trace = sourceTrace;
			m_displayData = displayData;
		}

		public DisplayData DisplayData
		{
			get { return m_displayData; }
		}

		public Trace Source
		{
			get { return m_trace; }
		}

		DisplayData m_displayData;
		Trace m_trace;
	}
}
