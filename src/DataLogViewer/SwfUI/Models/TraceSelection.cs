/*
 * Defines a class holding no state, with only an empty constructor.
 */
using System.Xml.XPath;
using com.Lorvabex.DataLogViewer.Core;
using com.Lorvabex.DataLogViewer.Core.ProjectSettings;

namespace com.Lorvabex.DataLogViewer.SwfUI.Models
{
	class TraceSelection
	{

		public TraceSelection()
		{
		}
	}
}
