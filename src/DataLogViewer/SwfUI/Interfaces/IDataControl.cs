/*
 * Declares a contract for controls that expose a read-only TraceDataModel as their data.
 */
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.SwfUI.Models;

namespace com.Lorvabex.DataLogViewer.SwfUI.Interfaces
{
    public interface IDataControl
    {
        TraceDataModel Data { get; }
    }
}
