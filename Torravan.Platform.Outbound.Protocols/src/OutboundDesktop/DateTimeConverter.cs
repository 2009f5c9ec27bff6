/*
 * Converts nullable date-times to and from the invariant text form "MM/dd/yyyy HH:mmZ" in UTC,
 * with null passed through unchanged in both directions.
 */
using System;
using System.Globalization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;


namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	public class DateTimeConverter
	{
		public static string FromDateTime(NullableDateTime val)
		{
			if (val != null)
			{
				DateTime v = ((DateTime)val).ToUniversalTime();

				// Only minutes are kept, so 14:05:59 UTC is written as 14:05Z.
				return v.ToString("MM/dd/yyyy HH:mmZ", DateTimeFormatInfo.InvariantInfo);
			}
			else
				return null;
		}

		public static NullableDateTime ToDateTime(string val)
		{
			// ParseExact throws on any text not in this exact form.
			if (val == null)
				return null;
			else
				return new NullableDateTime(DateTime.ParseExact(val, "MM/dd/yyyy HH:mmZ", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal).ToUniversalTime());
		}
	}
}
