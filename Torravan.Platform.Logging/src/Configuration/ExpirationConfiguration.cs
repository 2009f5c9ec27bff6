/*
 * Describes how log files expire: a strategy paired with a number whose meaning depends on that
 * strategy, either a file count or a day count, with -1 used when expiration is off. Parse turns
 * an option string into an instance. Null, blank or false-like text falls back to a copy of the
 * expire option's default. Any other text is trimmed and handed to ParseStringWithException, which
 * throws LoggerException when the text is malformed. Equals and GetHashCode treat every Off
 * configuration as the same value, whatever its Expire number.
 */
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Logging.Internal;
using static Torravan.Platform.Logging.Internal.OptionsDescriptions;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Torravan.Platform.Logging.Configuration
{
	/// <summary>
	/// Defines the configuration of the log files' expiration.
	/// </summary>
	public sealed class ExpirationConfiguration : ICloneable
	{
		/// <summary>
		/// Gets the expiration strategy.
		/// </summary>
		public ExpirationStrategy Strategy { get; private set; }

		/// <summary>
		/// Gets the value used in conjunction with Strategy.
		/// </summary>
		public int Expire { get; private set; }

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the ExpirationConfiguration class.
        /// </summary>
        /// <param name="strategy">The expiration strategy.</param>
        /// <param name="expire">The value used in conjunction with the strategy.</param>
        public ExpirationConfiguration(ExpirationStrategy strategy, int expire)
        {
            this.Strategy = strategy;
            this.Expire = expire;
        }
        #endregion Constructors 

        #region Internal methods 

        internal ExpirationConfiguration(ExpirationConfiguration src)
            : this(src.Strategy, src.Expire)
        {
        }

        /// <summary>
        /// The parameterless form means expiration is off, with -1 as the unused number.
        /// </summary>
        internal ExpirationConfiguration()
            : this(ExpirationStrategy.Off, -1)
        {
        }

        #endregion methods 

        #region Public methods 

		/// <summary>
		/// Returns a new instance of the <b>ExpirationConfiguration</b> class which is a deep copy of the existing instance.
		/// </summary>
		public object Clone()
		{
			return new ExpirationConfiguration(this);
		}


		/// <summary>
		/// Returns a string that represents current object.
		/// </summary>
		/// <returns>A string that represents current object.</returns>
		public override string ToString()
		{
			return String.Format(CultureInfo.InvariantCulture, "ExpirationConfiguration: Strategy [{0}] Expire[{1}]", this.Strategy, this.Expire);
        }
        #endregion methods 

#region Internal helpers (1) 

        internal static ExpirationConfiguration Parse(string optionVal, ILogger logger)
        {
            // Each fallback path returns this separate copy rather than the shared default
            // instance itself.
            ExpirationConfiguration defaultConfig = (ExpirationConfiguration)ExpireOption.DefaultValue.Clone();

            if (string.IsNullOrEmpty(optionVal))
            {
                return defaultConfig;
            }

            string trimmedVal = optionVal.Trim();
            if (String.IsNullOrEmpty(trimmedVal))
            {
                return defaultConfig;
            }

            // Text accepted by Helpers.StringIsFALSE turns expiration off by default, just like
            // empty input.
            if (Helpers.StringIsFALSE(trimmedVal))
            {
                return defaultConfig;
            }

            // A null logger is replaced, so the parser can log without a null check.
            return ParseStringWithException(trimmedVal, logger ?? new NullLogger());
        }

        private static ExpirationConfiguration ParseStringWithException(string arg, ILogger logger)
        {
            logger = logger ?? new NullLogger();
            // IgnorePatternWhitespace drops the literal spaces in the pattern, so only \s* allows
            // blanks between the number and the unit. For example, "7 day" matches with num 7 and
            // descr DAY, and "10" matches with an empty descr. A leading sign does not match, so
            // "-3" throws.
            const string pattern = @"^(?<num>\d+) \s* (?<descr>FILE|DAY)?$";
            var r = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
            // The input is uppercased because IgnoreCase matches "day" but keeps its original case
            // in the captured group, and the switch below compares against uppercase literals.
            var m = r.Match(arg.ToUpperInvariant());
            if (!m.Success)
            {
                throw new LoggerException("the passed string does not match the expected format");
            }

            string numStr = m.Groups["num"].Value;
            string unit = m.Groups["descr"].Value;

            int value;
            try
            {
                // The regex admits only digits, so parsing can fail only by overflow, for example
                // with "99999999999".
                value = int.Parse(numStr, CultureInfo.InvariantCulture);
            }
            catch (OverflowException)
            {
                throw new LoggerException("the passed string does not match the expected format: the numeric value is too large");
            }

            if (string.IsNullOrEmpty(unit))
            {
                // A bare number counts files, so "10" becomes NumberOfFiles with 10.
                unit = "FILE";
            }

            ExpirationStrategy strategy;
            switch (unit)
            {
                case "FILE":
                    strategy = ExpirationStrategy.NumberOfFiles;
                    // With no sign allowed, only 0 reaches this branch. "0 FILE" is logged as an
                    // error and becomes 1.
                    if (value < 1)
                    {
                        logger.ErrorFormat("The segment option has invalid value :{0} <files>, set to 1 ", value);
                        value = 1;
                    }
                    break;
                case "DAY":
                    strategy = ExpirationStrategy.TimeBased;
                    // "0 DAY" is logged as an error and becomes 1.
                    if (value < 1)
                    {
                        logger.ErrorFormat("The segment option has invalid value :{0} <days>, set to 1 ", value);
                        value = 1;
                    }
                    break;
                default:
                    strategy = ExpirationStrategy.Off;
                    value = -1;
                    break;
            }

            return new ExpirationConfiguration(strategy, value);

        }
        #endregion Internal helpers 
        #region Equality 

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj == this)
            {
                return true;
            }

            ExpirationConfiguration other = obj as ExpirationConfiguration;
            if (other == null)
            {
                return false;
            }

            if (other.Strategy != Strategy)
            {
                return false;
            }

            // Off configurations ignore Expire, so (Off, -1) equals (Off, 5).
            if (Strategy == ExpirationStrategy.Off)
            {
                return true;
            }

            return Expire == other.Expire;

        }

        public override int GetHashCode()
        {
            // Off hashes by strategy alone, which keeps the hash consistent with Equals ignoring
            // Expire.
            if (Strategy == ExpirationStrategy.Off)
            {
                return Strategy.GetHashCode();
            }
            return Strategy.GetHashCode() ^ Expire.GetHashCode();
        }
        #endregion Equality 
    }
}
