using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Torravan.Platform.Logging.Utilities
{
	/// <summary>
	/// Fills a printf-style LMS template ("%s", "%d", "%ld", "%x", "%%" ...) with the arguments in
	/// order. A template that asks for more arguments than given throws FormatException.
	/// </summary>
	internal static class CppFormatter
	{
		private static readonly Regex Specifier = new Regex(@"%(%|[-+ #0]*\d*(?:\.\d+)?(?:hh|h|ll|l|L|I64)?[diouxXcsfFeEgGp])");

		public static string FormatString(string format, params object[] args)
		{
			int next = 0;
			return Specifier.Replace(format, m =>
			{
				if (m.Value == "%%")
					return "%";
				if (args == null || next >= args.Length)
					throw new FormatException("Not enough arguments for template '" + format + "'");
				object arg = args[next++];
				char conversion = m.Value[m.Value.Length - 1];
				if ((conversion == 'x' || conversion == 'X') && arg is IFormattable)
					return ((IFormattable)arg).ToString(conversion.ToString(), CultureInfo.InvariantCulture);
				return Convert.ToString(arg, CultureInfo.InvariantCulture);
			});
		}
	}
}
