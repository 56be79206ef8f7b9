using System;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.Tools
{
	// ----------------------------------------------------------------
	/// <summary>
	/// A unit converter changed event
	/// </summary>
    public delegate void IUnitConverterEventHandler(Object sender,IUnitConverterEventArgs args);
}
