/*
 * Exposes an information area's rectangle and the list of InfomationNote items it holds.
 */
using System.Collections.Generic;
using System.Drawing;
using com.Lorvabex.DataLogViewer.SwfUI.Models;

namespace com.Lorvabex.DataLogViewer.SwfUI.Interfaces
{
    interface IInformationControl
    {
        Rectangle InformationRectangle { get; }
        IList<InfomationNote> Notes { get; }
    }
}
