using System;
using System.Windows.Forms;
using System.Text;
using System.Globalization;

namespace com.Lorvabex.GenericLibrary.Tools.Util
{
	/// <summary>
	/// Helper methods for working with hex strings.  Primarily used when serializing
	/// byte arrays to xml.
	/// </summary>
	public class HexTools
	{
		/// <summary>
		/// Returns a string representation of a byte array.
		///
		/// The value returned is like "FF9A45A"
		/// </summary>
		/// <param name="bytes">
		/// The bytes to return as a hex string.
		/// </param>
		/// <returns>
		/// 1 byte = 2 chars in the string.
		/// </returns>
		public static string HexString(byte[] bytes)
		{
			// Each byte gives two uppercase digits. Example: {0x0F, 0xA0} becomes "0FA0".
			StringBuilder sb = new StringBuilder(bytes.Length * 2 );

            
			foreach (byte b in bytes)
			{
				sb.AppendFormat("{0:X2}", b);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Returns a byte[] containing the bytes represented by the hex string.
		///
		/// Input looks like "A374ED3C".
		/// </summary>
		/// <param name="hex">
		/// The hex string that will be converted into a byte array.  
		/// </param>
		/// <returns>
		/// 2 chars in the hex string equals 1 byte in the array.
		/// </returns>
		public static byte[] GetBytes(string hex)
		{
			// Example: "0FA0" gives {0x0F, 0xA0}. A non-hex pair makes byte.Parse throw
			// FormatException.
			if ( hex.Length % 2 != 0 )
			{
				throw new Exception("The binary key cannot have an odd number of digits");
			}

			int length = hex.Length/2;
			
			byte[] bytes = new byte[length];

			for ( int i = 0; i < length; i++ )
			{
				string val =  hex.Substring(i*2, 2);
				bytes[i] = byte.Parse( val, System.Globalization.NumberStyles.HexNumber);
			}
			return bytes;
		}

		/// <summary>
		/// Converts a 1 or 2 character string into equivalant byte value.
		/// </summary>
		/// <param name="hex">1 or 2 character string</param>
		/// <returns>byte</returns>
		public static byte HexToByte(string hex)
		{

			// Example: "F" gives 15, and "FF" gives 255.
			if( hex.Length > 2 || hex.Length <= 0 )
				throw new ArgumentException("hex must be 1 or 2 characters in length");
			
			return byte.Parse(hex, System.Globalization.NumberStyles.HexNumber);
		}

		/// <summary>
		/// Determines if the given character is a hex digit.
		/// </summary>
		/// <param name="c">Character to test.</param>
		public static bool IsHexDigit(char c)
		{
			int decval;  // Holds Decimal Value of char.

			int numA = Convert.ToInt32('A');
			int num0 = Convert.ToInt32('0');
			// Upper-casing first means 'a' to 'f' are accepted as well.
			c = Char.ToUpper(c);
			decval = Convert.ToInt32(c);

			// The two ranges are 'A' to 'F' and '0' to '9'.
			if( decval >= numA && decval < (numA + 6) ) return true;
			if( decval >= num0 && decval < (num0 + 10) ) return true;
			return false;
		}

	} // End of HexTools class


}
