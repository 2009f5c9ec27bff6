namespace Torravan.Platform.Commons.Connection
{
	using System;
	using System.Text;

	using Torravan.Platform.Commons.Protocols;
	using Torravan.Utils;

	/// <summary>
	/// Every <c>UserData</c> value is stored as untyped raw bytes.
	/// <para>
	/// To provide access to typed value, raw bytes are associated
	/// with a tag indicating the proper type.
	/// </para>
	/// <para>
	/// RawValue provides methods for attempting a safe conversion to 
	/// desired typed value.
	/// </para>
	/// </summary>
	public class AttributeRawValue
    {
		/// <summary>
		/// Caches the computed hash; -1 means not yet computed. The hash loop masks with
		/// int.MaxValue before XOR-ing in non-negative values, so a computed hash is never negative
		/// and cannot be confused with this marker.
		/// </summary>
		private int _hashCode = -1;

		/// <summary>
		/// Default constructor builds a RawValue instance
		/// with the tag 'unknown instance, and with data set to null.
		/// </summary>
		internal AttributeRawValue()
		{
		}

		internal static AttributeRawValue Create()
		{
			// The '\0' marker matches no case in DataType or DataTypeValueName, so such a value
			// reports a null type and an empty type name.
			return new AttributeRawValue('\0', null);
		}

		internal static AttributeRawValue Create(char type, byte[] value)
		{
			return new AttributeRawValue(type, value);
		}

		/// <summary>
		/// <para>
		/// Get internal marker that indicates raw data type. 
		/// Type markers used by UserData.
		/// </para>
		/// <para>
		/// <list type="bullet">
		///	<item><c>"S"</c> - string</item>
		///	<item><c>"i"</c> - int</item>
		///	<item><c>"l"</c> - long</item>
		///	<item><c>"B"</c> - byte[]</item>
		/// </list>
		/// </para>
		/// </summary>
		/// <value>Type marker.</value>
		public char DataTypeMarker
		{
			get; private set;
		}

		/// <summary>
		/// <para>Get human-readable data type value.</para> 
		/// <para>
		/// 	Possible values:
		///		<list type="bullet">
		///	<item><c>"System.String"</c></item>
		///	<item><c>"System.Int32"</c></item>
		///	<item><c>"System.Int64"</c></item>
		///	<item><c>"System.Byte[]"</c></item>
		/// </list>
		/// </para>
		/// </summary>
		/// <value>Data type value name.</value>
		public string DataTypeValueName
		{
			get
			{
				// Lower-case 's' and 'b' are accepted as well as 'S' and 'B', but only lower-case
				// 'i' and 'l' are recognized for numbers.
				switch (DataTypeMarker) 
				{
					case 'S':
					case 's':
						return "System.String";
					case 'i':
						return "System.Int32";
					case 'l':
						return "System.Int64";
					case 'B':
					case 'b':
						return "System.Byte[]";
					default:
						return string.Empty;
				}
			}
		}

		/// <summary>
		/// <para>
		/// Get <see cref="Type"/> value that specifies data type of raw data.
		/// </para>
		/// <para>
		/// <list type="bullet">
		///	<item><c>typeof(string)</c></item>
		///	<item><c>typeof(int)</c></item>
		///	<item><c>typeof(long)</c></item>
		///	<item><c>typeof(byte[])</c></item>
		/// </list>
		/// </para>
		/// </summary>
		/// <value>Data type value.</value>
		public Type DataType
		{
			get
			{
				switch (DataTypeMarker)
				{
					case 'S':
					case 's':
						return typeof(string);
					case 'i':
						return typeof(int);
					case 'l':
						return typeof(long);
					case 'B':
					case 'b':
						return typeof(byte[]);
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// <para>Get raw data.</para>
		/// <returns>Byte array that contains raw data.</returns>
		/// </summary>
		/// <value>Raw data.</value>
		public byte[] RawData
		{
			get; private set;
		}

		/// <summary>
		/// <para>Get string representation of RawValue instance.</para> 
		/// </summary>
		public override string ToString()
		{
			return string.Format("AttributeRawValue: type[{0}] data: {1} ", 
				DataTypeMarker, RawData == null ? "null" : string.Format("[{0}] bytes", RawData.Length));
		}

		/// <summary>
		/// <para>Get string representation of RawValue instance.</para> 
		/// </summary>
		/// <param name="detail">
		/// <para><c>false</c> - similar to <see cref="ToString()"/> method.</para>
		/// <para><c>true</c> - make string where data type name used instead of data type marker. </para>
		/// <para>
		/// For example, the following display string of the same raw value for <c>detail==true</c>:
		///	<code>type='System.String', data: 8 bytes</code>
		/// </para>
		/// return a string representation of the RawValue instance.
		/// </param>
		public string ToString(bool detail)
		{
			if (!detail)
			{
				return ToString();
			}
			else
			{
				return string.Format("type='{0}', data: {1}", DataTypeValueName, RawData == null ? "null" : string.Format("{0} bytes", RawData.Length));
			}
		}

		/// <summary>
		/// For internal use.
		/// </summary>
		internal AttributeRawValue(char typeMarker, byte[] data)
		{
			DataTypeMarker = typeMarker;
			RawData = data;
		}

		/// <summary>
		/// <para>Convert raw data to integer data.
		/// Returns success result and the converted value.</para>
		/// <para>
		///	<list type="bullet">
		///	<item>If data type marker is not <c>"i"</c> - operation fails.</item>
		///	<item>If raw data is shorter, than int - operation fails.</item>
		///	<item>Operation succeeds only if of all conditions are TRUE:
		///		<para>Raw data links to a consistent byte array;</para>
		///		<para>Raw data consistent byte array length is at least 4;</para>
		///		<para>Data type marker is equal to "i"</para>
		///		</item>
		/// </list>
		/// </para>
		/// </summary>
		/// <param name="value">
		/// A reference to a int variable where the converted value stored.
		/// If conversion fails, the input value won't be changed.
		/// </param>
		/// <returns>
		/// <para>
		/// Return success result of the operation.
		/// </para>
		/// <para>
		/// <c>true</c> - data type marker is "i" 
		/// and raw data links to a byte array with length of at least 4;
		/// </para>
		/// <para>
		/// <c>false</c> - the conversion fials.
		/// </para>
		/// </returns>
		public bool TryGetAsInt(ref int value)
		{
			// The marker check is case-sensitive, so 'I' fails here even when four bytes are
			// present. Bytes past the fourth are ignored.
			if (RawData == null || RawData.Length < 4 || DataTypeMarker != 'i')
			{
				return false;
			}

			// Big-endian decode: RawData[0] is the most significant byte. Example: bytes 00 00 01
			// 02 give 258, and FF FF FF FE gives -2 after the cast below.
			long resInt = ((0xFF000000L & (((int)RawData[0]) << 24))
				| (0x00FF0000 & (((int)RawData[1]) << 16))
				| (0x0000FF00 & (((int)RawData[2]) << 8))
				| (0x000000FF & RawData[3]));
			// The unchecked narrowing keeps the low 32 bits, so a leading byte of 0x80 or higher
			// yields a negative int.
			value = (int)resInt;
			return true;
		}

		/// <summary>
		/// <para>Convert raw data to Large Number data type.
		/// Returns success result and the converted value.</para>
		/// <para>
		///	<list type="bullet">
		///	<item>If data type marker is not <c>"l"</c> - operation fails.</item>
		///	<item>If raw data is shorter, than long - operation fails.</item>
		///	<item>Operation succeeds only if of all conditions are TRUE:
		///		<para>Raw data links to a consistent byte array;</para>
		///		<para>Raw data consistent byte array length is at least 8;</para>
		///		<para>Data type marker is equal to "l"</para>
		///		</item>
		/// </list>
		/// </para>
		/// </summary>
		/// <param name="value">
		/// A reference to a long variable where the converted value stored.
		/// If conversion fails, the input value won't be changed.
		/// </param>
		/// <returns>
		/// <para>
		/// Return success result of the operation.
		/// </para>
		/// <para>
		/// <c>true</c> - data type marker is "l" 
		/// and raw data links to a byte array with length of at least 8;
		/// </para>
		/// <para>
		/// <c>false</c> - the conversion fials.
		/// </para>
		/// </returns>
		public bool TryGetAsLong(ref long value)
		{
			// As with TryGetAsInt, only lower-case 'l' is accepted and bytes past the eighth are
			// ignored.
			if (RawData == null || RawData.Length < 8 || DataTypeMarker != 'l')
			{
				return false;
			}

			// Big-endian decode over unsigned arithmetic so that shifting the top byte left by 56
			// cannot sign-extend. Example: bytes 00 00 00 00 00 00 01 00 give 256.
			ulong llongValue = ((0xFF00000000000000UL & (((ulong)RawData[0]) << 56))
				| (0x00FF000000000000UL & (((ulong)RawData[1]) << 48))
				| (0x0000FF0000000000UL & (((ulong)RawData[2]) << 40))
				| (0x000000FF00000000UL & (((ulong)RawData[3]) << 32))

				| (0x00000000FF000000UL & (((ulong)RawData[4]) << 24))
				| (0x0000000000FF0000UL & (((ulong)RawData[5]) << 16))
				| (0x000000000000FF00UL & (((ulong)RawData[6]) << 8))
				| (0x00000000000000FFUL & RawData[7]));

			// The unchecked cast reinterprets the bit pattern, so a first byte of 0x80 or higher
			// gives a negative long.
			value = (long)llongValue;
			return true;
		}

		/// <summary>
		/// <para>
		/// Convert raw data to string data type with explicitely specified character encoding.
		/// </para>
		/// <para>
		///	<list type="bullet">
		///	<item>If data type marker is not <c>"s"</c> or <c>"S"</c> - the result is <c>null</c>.</item>
		///	<item>If raw data is <c>null</c> - the result is <c>null</c>.</item>
		/// </list>
		/// </para>
		/// </summary>
		/// <returns>
		/// The converted string, or <c>null</c> if the conversion is not possible.
		/// </returns>
		/// <param name="encoding">Text encoding to be used to convert bytes to characters.</param>
		/// 
		/// <exception cref="ArgumentNullException"> encoding is <c>null</c>.</exception>
		public string GetAsString(Encoding encoding)
		{
			// The encoding is checked before the data and the marker, so a null encoding throws
			// even for a value that would otherwise return null.
			if (encoding == null)
			{
				throw new ArgumentNullException("encoding");
			}

			if (RawData == null)
			{
				return null;
			}

			if (DataTypeMarker != 's' && DataTypeMarker != 'S')
			{
				return null;
			}

			return encoding.GetString(RawData);
		}

		/// <summary>
		/// <para>
		/// Convert raw data to string data type with default character encoding
		/// (<see cref="Encoding.Default"/>).
		/// </para>
		/// <para>
		///	<list type="bullet">
		///	<item>If data type marker is not <c>"s"</c> or <c>"S"</c> - the result is <c>null</c>.</item>
		///	<item>If raw data is <c>null</c> - the result is <c>null</c>.</item>
		/// </list>
		/// </para>
		/// </summary>
		/// <returns>
		/// The converted string, or <c>null</c> if the conversion is not possible.
		/// </returns>
		public string GetAsString()
		{
			if (RawData == null)
			{
				return null;
			}

			if (DataTypeMarker != 's' && DataTypeMarker != 'S')
			{
				return null;
			}

			// Encoding.Default depends on the machine and platform, so the same bytes can decode
			// differently on different hosts. Use the overload that takes an encoding when the
			// wire encoding is known.
			return Encoding.Default.GetString(RawData);
		}

		/// <summary>
		/// <para>Check the equality of two raw values object.</para>
		/// </summary>
		/// 
		/// <remarks>
		/// <para>This implementation does a value comparison: 
		/// two values are equal, if both have the same type marker 
		/// and both have byte arrays that are pairwise equal.</para>
		/// </remarks>
		/// 
		/// <param name="obj">
		/// The object used for comparison with the one for which the method is called.
		/// </param>
		/// 
		/// <returns>
		/// Return <c>true</c>, if values are equal.
		/// </returns>
        public override bool Equals(object obj)
        {
			if (obj == this)
			{
				return true;
			}

            AttributeRawValue rv = (obj as AttributeRawValue);
            if (rv == null)
            {
                return false;
            }

            if (DataTypeMarker != rv.DataTypeMarker)
            {
                return false;
            }

            // Arrays are compared through CompareUtils and not by reference, so two instances
            // holding separate but identical byte arrays are equal, as the remarks describe.
            if (!CompareUtils.AreEqual((object)RawData, (object)rv.RawData))
            {
                return false;
            }
		
			return true;
	    }
	
		/// <summary>
		/// <para>Return a hashcode of the raw values object.</para>
		/// </summary>
		/// 
		/// <returns>Hashcode for the object.</returns>
        public override int GetHashCode()
        {
			// The cached hash is never reset. This is sound only because the marker and the data
			// reference have private setters and are set once in the constructor; changing the
			// contents of the returned RawData array afterwards would leave a stale hash.
			if (_hashCode >= 0)
			{
				return _hashCode;
			}

			int hashcode = this.GetType().GetHashCode();

			hashcode ^= 17 * this.DataTypeMarker.GetHashCode();

			if (RawData != null)
			{
				for (int i = 0; i < RawData.Length; i++)
				{
					// Shifting left, adding 1 and clearing the sign bit keep the running value
					// non-negative. Each byte is then mixed in with a factor of 31, so the order
					// of the bytes affects the result.
					hashcode <<= 1;
					hashcode ++;
					hashcode &= int.MaxValue;

					hashcode ^= 31 * RawData[i];
				}
			}

			_hashCode = hashcode;
			return _hashCode;
        }
	}
}
