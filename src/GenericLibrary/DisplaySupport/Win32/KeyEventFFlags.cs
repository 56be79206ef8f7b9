namespace com.Lorvabex.GenericLibrary.DisplaySupport.Win32
{
	/// <summary>
	/// The values are separate bits; combining both gives 0x0003.
	/// </summary>
	public enum KeyEventFFlags
	{
		KEYEVENTF_EXTENDEDKEY = 0x0001, // If specified, the scan code was preceded by a prefix byte having the value 0xE0 (224).
		KEYEVENTF_KEYUP = 0x0002 // If specified, the key is being released. If not specified, the key is being depressed. 
	};
}
