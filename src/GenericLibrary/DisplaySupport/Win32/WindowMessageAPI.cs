/*
 * Managed layouts of Win32 structures: a queued window message, and a basic and an extended DLL
 * version-information block.
 */
using System;
using System.Security.Permissions;

namespace com.Lorvabex.GenericLibrary.DisplaySupport.Win32
{
    // ------------------------------------------------------------- 
    //              Message Struct Definition 
    // ------------------------------------------------------------- 
    public struct MSG
    {
        /// <summary>
        /// C# structs use sequential layout by default, so this field order is the memory order
        /// native code would see if the struct were marshalled.
        /// </summary>
        public IntPtr		hwnd;
        public UInt32		message;
        public IntPtr		wParam;
        public IntPtr		lParam;
        public UInt32		time;
        public POINT		pt;
    }

    public struct DLLVERSIONINFO
    {
        /// <summary>
        /// By Win32 convention the caller sets this to the byte size of the struct, which lets the
        /// callee tell this layout from the larger DLLVERSIONINFO2.
        /// </summary>
        public int cbSize;
	    public int dwMajorVersion;                   // Major version
	    public int dwMinorVersion;                   // Minor version
	    public int dwBuildNumber;                    // Build number
	    public int dwPlatformID;                     // DLLVER_PLATFORM_*
    };

    public struct DLLVERSIONINFO2
    {
        /// <summary>
        /// Because the basic block is the first field, its fields keep the same offsets, so this
        /// struct extends the smaller one.
        /// </summary>
        public DLLVERSIONINFO        info1;
	    public int                   dwFlags;         // No flags currently defined
	    public UInt64                ullVersion;      // Encoded version number
    };

}
