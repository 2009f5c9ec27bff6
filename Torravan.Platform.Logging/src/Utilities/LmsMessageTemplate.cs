using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Torravan.Platform.Logging.Utilities
{
	/// <summary>
	/// Class representing the structure of a log message as described in an LMS file. 
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
	public sealed class LmsMessageTemplate
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public LmsMessageTemplate()
			: this(0, LmsBasedLogLevel.NotDefined, string.Empty, string.Empty)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public LmsMessageTemplate(int id, LmsBasedLogLevel level, string name, string format)
		{
			// The parameterless constructor gives Id 0, level NotDefined, and an empty name and
			// format.
			Id = id;
			Level = level;
			Name = name;
			Format = format;
		}

		/// <summary>
		/// Log level of the log/trace message.
		/// </summary>
		public LmsBasedLogLevel Level { get; set; }

		/// <summary>
		/// Name of the log/trace message.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Log/trace message format.
		/// </summary>
		public string Format { get; set; }

		/// <summary>
		/// Id of the log/trace message.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Output log/trace message template to string.
		/// </summary>
		/// <returns>All members in a log/trace message template</returns>
		public override string ToString()
		{
			// Level is printed by its enum name. Id 5, Name "Start", NotDefined and Format "up"
			// give "LmsMessageTemplate: [Id = 5] [Name = Start] [Level = NotDefined] [Format=up]".
			string producedString =
				string.Format(
					CultureInfo.InvariantCulture,
					"LmsMessageTemplate: [Id = {0}] [Name = {1}] [Level = {2}] [Format={3}]",
					Id,
					Name,
					Level,
					Format);
			return producedString;
		}
	}
}
