using System.Xml.XPath;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Core.ProjectSettings;
using com.Lorvabex.DataLogViewer.SwfUI.Helpers;

namespace com.Lorvabex.DataLogViewer.SwfUI.Models
{
	/// <summary>
	/// Holds no state.
	/// </summary>
	class TraceSelection
	{

		public TraceSelection()
		{
		}
	}
}
