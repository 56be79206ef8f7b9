/*
 * Declares the patch-event handler signature and the result codes for patching and for launching
 * an update.
 */
using System;
using System.Windows.Forms;

namespace com.Lorvabex.GenericLibrary.Tools
{
	public delegate void PatchEventHandler(Object sender,PatchEventArgs args);

	public enum PatchStatus
	{
		TargetFileNotFound = 0,
		Primed = 1,
		Successful = 2,
		Failed = 3
	};

	public enum UpdateLaunchStatus
	{
		/// <summary>
		/// Successful is 0 here but 2 in PatchStatus, so the numbers of the two enums cannot be
		/// used interchangeably.
		/// </summary>
		Successful = 0,
		PatchFailed = 1,
		LaunchFileMissing = 2
	};
}
