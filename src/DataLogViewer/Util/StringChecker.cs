/*
 * Returns false when a string contains a comma and true otherwise.
 */
using System;

namespace com.Lorvabex.DataLogViewer.Util
{
    public static class StringChecker
    {
        public static bool Check(String value)
        {
            if (value.Contains(","))
                return false;
            return true;
        }
    }
}
