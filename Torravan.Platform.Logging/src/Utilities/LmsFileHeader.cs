using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Torravan.Platform.Logging.Utilities
{
	/// <summary>
	/// Loaded LMS file header.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
	public sealed class LmsFileHeader
	{
		/// <summary>
		///  Constructor.
		/// </summary>
		public LmsFileHeader()
			: this(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty)
		{
		}

		/// <summary>
		///  Constructor.
		/// </summary>
		public LmsFileHeader(string id, string purpose, string number, string name, string version)
		{
			// Values are stored as given, without checks. The parameterless constructor uses empty
			// strings, so formatting and name comparisons do not start out with nulls.
			Id = id;
			Purpose = purpose;
			Number = number;
			Name = name;
			Version = version;
		}

		/// <summary>
		///  Id in the LmsFileHeader.
		/// </summary>
		public String Id { get; set; }

		/// <summary>
		///  Purpose in the LmsFileHeader.
		/// </summary>
		public String Purpose { get; set; }

		/// <summary>
		///  Number in the LmsFileHeader.
		/// </summary>
		public String Number { get; set; }

		/// <summary>
		///  Name in the LmsFileHeader.
		/// </summary>
		public String Name { get; set; }

		/// <summary>
		///  Version in the LmsFileHeader.
		/// </summary>
		public String Version { get; set; }

		/// <summary>
		/// Output the LMS file header to string.
		/// </summary>
		/// <returns>LMS file header as string</returns>
		public override string ToString()
		{
			// Every field is followed by a pipe, so ("1", "P", "2", "N", "3") gives "1|P|2|N|3|".
			// A pipe inside a field is written as is.
			return
				string.Format(
					CultureInfo.InvariantCulture,
					"{0}|{1}|{2}|{3}|{4}|",
					Id,
					Purpose,
					Number,
					Name,
					Version);
		}
	}
}
