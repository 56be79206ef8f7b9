namespace com.Lorvabex.GenericLibrary.DisplaySupport.Win32
{
    /// <summary>
    /// The native POINT structure, in screen or client pixels.
    /// </summary>
    public struct POINT
    {
        public int x;
        public int y;
    }
}
