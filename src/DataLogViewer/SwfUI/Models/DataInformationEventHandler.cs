/*
 * Declares the handler signature for data-information events with DataInformationEventArgs.
 */
using System;

namespace com.Lorvabex.DataLogViewer.SwfUI.Models
{
    public delegate void DataInformationEventHandler(Object sender, DataInformationEventArgs args);
}
