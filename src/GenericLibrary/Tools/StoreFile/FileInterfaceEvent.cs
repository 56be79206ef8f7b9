/*
 * Handler signature for file events, which receive a sender and IFileEventArgs.
 */
#region Using directives

using System;

#endregion

namespace com.Lorvabex.GenericLibrary.Tools.StoreFile
{
    public delegate void IFileEventHandler(Object sender, IFileEventArgs args);
}
