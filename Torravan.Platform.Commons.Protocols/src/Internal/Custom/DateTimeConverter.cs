/*
 * Formats dates as UTC strings with milliseconds and a Z suffix, and parses such strings back into
 * UTC NullableDateTime values.
 */
using System;
using System.Globalization;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Commons.Protocols.Internal.Custom
{
	/// <summary>
	/// Provide string format DateTime convert support.
	/// </summary>
	public class DateTimeConverter
	{
		public static string FromDateTime(NullableDateTime val)
		{
			if (val != null && !val.IsNull)
			{
				var v = (DateTime)val;
                // Non-UTC values are converted before formatting, so the literal Z describes the
                // printed time.
                return v.ToUniversalTime().ToString(
					  "yyyy-MM-ddTHH:mm:ss.fffZ",
					  DateTimeFormatInfo.InvariantInfo);
			}

			return null;
		}

		public static string FromDateTime(DateTime val)
		{
            return val.ToUniversalTime().ToString(
					  "yyyy-MM-ddTHH:mm:ss.fffZ",
					  DateTimeFormatInfo.InvariantInfo);
		}

		public static NullableDateTime ToDateTime(string val)
		{
			if (val == null)
			{
				return null;
			}
		    // Text without an offset is read as UTC; text matching none of the supported formats
		    // throws FormatException.
		    return new NullableDateTime(DateTime.ParseExact(val, GeneralFormats.DateTimeSupportedFormats,
		        DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal).ToUniversalTime());
		}
	}
}
