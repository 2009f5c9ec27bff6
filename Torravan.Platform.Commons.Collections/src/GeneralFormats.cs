/*
 * Holds the date-time format strings, one with milliseconds for serializing and printing and one
 * without, plus an array listing both.
 */
namespace Torravan.Platform.Commons.Collections
{
	public class GeneralFormats
	{
		public const string DateTimeSerializeAndPrintFormat = "yyyy-MM-ddTHH:mm:ss.fffZ";
		public const string JavaCompatibleDateTime = "yyyy-MM-ddTHH:mm:ssZ";
		public static string[] DateTimeSupportedFormats =
		{
			DateTimeSerializeAndPrintFormat,
			JavaCompatibleDateTime
		};
	}
}
