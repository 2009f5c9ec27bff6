using System;

namespace Torravan.Platform.Commons.Protocols.Auth
{
	/// <summary>
	/// Utility for convert string to and from
	/// </summary>
	public static class StringConvertUtils
	{
		private const string HexChars = "0123456789ABCDEF";

		/// <summary>
		/// Converts bytes to hex string.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <returns>Hex string</returns>
		public static string ToHexString(byte[] data)
		{
			if (data == null)
				return String.Empty;
			// Two upper-case hex digits per byte, for example 0x3F gives "3F".
			char[] res = new char[2 * data.Length];
			int resIndex = 0;
			for (int i = 0; i < data.Length; i++)
			{
				res[resIndex++] = HexChars[data[i] / 0x10];
				res[resIndex++] = HexChars[data[i] % 0x10];
			}
			return new string(res);
		}

		/// <summary>
		/// Converts hex string to bytes.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>Bytes</returns>
		public static byte[] FromHexString(string value)
		{
			// A null or empty input returns null, not an empty array.
			if (string.IsNullOrEmpty(value))
				return null;
			// An odd final character is ignored. Only upper-case digits are accepted, and any
			// other character returns null.
			byte[] res = new byte[value.Length >> 1];
			for (int i = 0; i < res.Length; i++)
			{
				int index = HexChars.IndexOf(value[2 * i]);
				if (index < 0)
					return null;
				res[i] = (byte)index;
				res[i] <<= 4;
				index = HexChars.IndexOf(value[2 * i + 1]);
				if (index < 0)
					return null;
				res[i] += (byte)index;
			}
			return res;
		}
	} //StringConvertUtils
}
