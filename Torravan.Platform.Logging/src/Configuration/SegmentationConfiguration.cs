namespace Torravan.Platform.Logging.Configuration
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Text.RegularExpressions;

	using Torravan.Platform.Commons.Logging;
	using Torravan.Platform.Logging.Internal;

	/// <summary>
	/// Configuration of segmentation.
	/// </summary>
	public sealed class SegmentationConfiguration : ICloneable
	{
		/// <summary>
		/// Off with -1 is the inactive state. Equals ignores Segment when the strategy is Off.
		/// </summary>
		internal SegmentationConfiguration()
			: this(SegmentationStrategy.Off, -1)
		{
		}

		/// <summary>
		/// Creates an instance of the class.
		/// </summary>
		/// <param name="segmentationStrategy">Strategy defining how log files shall be segmented.</param>
		/// <param name="numericValue">The value numericValue is a number of kilobytes if Strategy == SegmentationStrategy.SizeKB,
		///              the number of megabytes if Strategy == SegmentationStrategy.SizeMB,
		///              the number of hours if Strategy ==  SegmentationStrategy.TimeBased,
		///              undefined if Strategy ==  SegmentationStrategy.Off</param>
		public SegmentationConfiguration(SegmentationStrategy segmentationStrategy, int numericValue)
		{
			this.Strategy = segmentationStrategy;
			this.Segment = numericValue;
		}

		/// <summary>
		/// Extracts segmentation settings from a log configuration.
		/// </summary>
		/// <param name="optionVal">Segmentation options to parse</param>
		/// <param name="logger">Logger</param>
		/// <returns></returns>
		internal static SegmentationConfiguration Parse(string optionVal, ILogger logger)
		{
			var defaultCfg = new SegmentationConfiguration(SegmentationStrategy.Off, -1);

			if (String.IsNullOrEmpty(optionVal))
				return defaultCfg;

			string trimedStr = optionVal.Trim();
			if (String.IsNullOrEmpty(trimedStr))
				return defaultCfg;

			// A false-like value switches segmentation off. Anything else must match the pattern
			// or a LoggerException is thrown.
			if (Helpers.StringIsFALSE(trimedStr))
				return defaultCfg;

			return ParseStringWithException(trimedStr, logger ?? new NullLogger());
		}

		private static SegmentationConfiguration ParseStringWithException(string arg, ILogger logger)
		{
			logger = logger ?? new NullLogger();
			// The number is required and the unit is optional, with whitespace allowed between
			// them. For example, "5 mb" gives SizeMB 5, and "500" gives SizeKB 500.
			string pattern = @"^(?<num>\d+) \s* (?<descr>KB|MB|HR)?$";
			Regex findSegValue = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

			// The input is uppercased so the switch below can compare unit names exactly.
			var match = findSegValue.Match(arg.ToUpperInvariant());
			if (!match.Success)
				throw new LoggerException("the passed string does not match the expected format");

			string segVal = match.Groups["num"].Value;
			string typeDescr = match.Groups["descr"].Value;

			int intVal;
			try
			{
				// A leading sign is not allowed by the pattern, so only overflow can fail here,
				// for example with "99999999999".
				intVal = int.Parse(segVal, CultureInfo.InvariantCulture);
			}
			catch (OverflowException)
			{
				throw new LoggerException("the passed string does not match the expected format: the numeric value is too large");
			}

			// When no unit is given, the value is read as kilobytes.
			if (string.IsNullOrEmpty(typeDescr))
			{
				typeDescr = "KB";
			}

			SegmentationStrategy strat;

			switch (typeDescr)
			{
				case "HR":
					strat = SegmentationStrategy.TimeBased;
					if (intVal < 1)
					{
						logger.ErrorFormat("The segment option has invalid value :{0} hr, set to 1 hr", intVal);
						intVal = 1;
					}
					break;
				case "MB":
					strat = SegmentationStrategy.SizeMB;
					if (intVal < 1)
					{
						logger.ErrorFormat("The segment option has invalid value :{0} MB, set to 1 MB", intVal);
						intVal = 1;
					}
					break;
				default:
					strat = SegmentationStrategy.SizeKB;
					// Sizes are raised to a minimum rather than rejected. For example, "50"
					// becomes 100 KB, "0MB" becomes 1 MB and "0HR" becomes 1 hour.
					if (intVal < 100)
					{
						logger.ErrorFormat("The segment option has invalid value :{0} KB, set to 100 KB", intVal);
						intVal = 100;
					}
					break;
			}
			return new SegmentationConfiguration(strat, intVal);
		}

		#region Public Properties

		/// <summary>
		/// Gets a strategy used for segmentation of log files.
		/// </summary>
		public SegmentationStrategy Strategy { get; private set; }

		/// <summary>
		/// Gets a numeric value defining a condition used for segmentation of log files.
		/// </summary>
		public int Segment { get; private set; }

		#endregion
		/// <summary>
		/// Returns a complete information about the configuration.
		/// </summary>
		/// <returns>
		/// A string with complete information about configuration.
		/// </returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "SegmentationConfiguration: [Strategy {0}] [Segment {1}]", this.Strategy, this.Segment);
		}

		#region Auxilary Funcs

		public override bool Equals(object obj)
		{
			if (null == obj)
			{
				return false;
			}
			if (obj == this)
			{
				return true;
			}
			var config = obj as SegmentationConfiguration;
			if (null == config)
			{
				return false;
			}

			if (config.Strategy != this.Strategy)
			{
				return false;
			}
			// With Off, Segment takes no part in equality, which matches GetHashCode.
			if (this.Strategy == SegmentationStrategy.Off)
			{
				return true;
			}

			return this.Segment == config.Segment;
		}

		public override int GetHashCode()
		{
			// The hash leaves out Segment for Off so that equal objects hash the same.
			if (this.Strategy == SegmentationStrategy.Off)
			{
				return this.Strategy.GetHashCode();
			}

			return this.Strategy.GetHashCode() ^ this.Segment.GetHashCode();
		}

		/// <summary>
		/// Makes a deep copy of the object.
		/// </summary>
		/// <returns>
		/// Copied object.
		/// </returns>
		public object Clone()
		{
			// Both properties are value types, so this copy shares no state with the original.
			return new SegmentationConfiguration(this.Strategy, this.Segment);
		}

		#endregion
	}
}
