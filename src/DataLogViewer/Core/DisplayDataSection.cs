/*
 * Holds a start and end index pair that is fixed at construction and exposed read-only; the
 * constructor always overwrites the -1 field defaults.
 */
namespace com.Lorvabex.DataLogViewer.Core
{
	public class DisplayDataSection
	{
		private int m_startIndex = -1;
		private int m_endIndex = -1;

		public DisplayDataSection(int startIndex, int endIndex)
		{
			m_startIndex = startIndex;
			m_endIndex = endIndex;
		}

		public int StartIndex
		{
			get
			{
				return m_startIndex;
			}
		}

		public int EndIndex
		{
			get
			{
				return m_endIndex;
			}
		}
	}
}
