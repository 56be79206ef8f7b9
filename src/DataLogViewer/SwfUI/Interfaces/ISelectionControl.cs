/*
 * Adds a selected Range to data controls, on top of the inherited TraceDataModel.
 */
using System;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer.SwfUI.Models;


namespace com.Lorvabex.DataLogViewer.SwfUI.Interfaces
{
    public interface ISelectionControl : IDataControl
    {
        Range Selection { get; }
    }
}
