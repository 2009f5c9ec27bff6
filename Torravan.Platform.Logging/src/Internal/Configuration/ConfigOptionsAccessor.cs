/*
 * Reads logger settings from a KeyValueCollection and turns them into typed values. When an option
 * is absent, blank or unparsable, the getters fall back to the option's default from
 * OptionsDescriptions. Lookups go through GetFirstOptionValue, and enum options are then validated
 * by GetEnumBasedOptionValue. GetOutputDescriptors reads one option per verbose level, splits it
 * into output entries, turns each into a TargetDescriptor and merges entries that write to the
 * same output. Parse errors are reported through the inherited Logger.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Logging.Configuration;
using System.Diagnostics.CodeAnalysis;

namespace Torravan.Platform.Logging.Internal.Configuration
{
	internal sealed class ConfigOptionsAccessor : AbstractLogEnabled
	{
		private readonly KeyValueCollection options;

		/// <summary>
		/// Refuses a null logger before handing it to the base class, because the error branches of
		/// the getters below write through Logger.
		/// </summary>
		protected override void OnEnableLogging(ILogger logger)
		{
			if (logger == null)
			{
				throw new ArgumentNullException("logger");
			}

			base.OnEnableLogging(logger);
		}
	
		public ConfigOptionsAccessor(KeyValueCollection options)
		{
			// A null collection is replaced by an empty one, so the field is never null for the
			// lookups below.
			this.options = options ?? new KeyValueCollection();
		}

		/// <summary>
		/// Only the first value under the key is read, and it is trimmed. Null comes back when the
		/// key has no values or the first value is null; a whitespace-only value comes back as "",
		/// which callers treat as unset.
		/// </summary>
		private string GetFirstStringValue(string key)
		{
			object[] allOptionValues = options.GetValues(key);
			if (allOptionValues != null && allOptionValues.Length > 0)
			{
				object opt = allOptionValues[0];
				if (opt != null)
					return opt.ToString().Trim();
			}

			return null;
		}

		/// <summary>
		/// Tries the descriptor's names in order, and the first non-empty value wins. For example,
		/// with names {p, q} where p = "  " and q = " x ", the result is "x". Returns null when
		/// OptionNames is null or no name is set.
		/// </summary>
		private string GetFirstOptionValue<T>(OptionDescriptor<T> descriptor)
		{
			ICollection<string> collection = descriptor.OptionNames;
			if (collection == null)
				return null;
            
			foreach (string optName in collection)
			{
				string tmp = GetFirstStringValue(optName);
				if (!string.IsNullOrEmpty(tmp))
					return tmp;
			}

			return null;
		}

		private EnumType GetEnumBasedOptionValue<EnumType>(OptionDescriptor<EnumType> optDescr)
		{
			string optVal = GetFirstOptionValue(optDescr);
			// An unset option returns the default silently; only text that fails to parse is
			// logged.
			if (string.IsNullOrEmpty(optVal))
			{
				return optDescr.DefaultValue;
			}

			try
			{
				// Matching of enum names is case-insensitive.
				var tmp = (EnumType) Enum.Parse(typeof(EnumType), optVal, true);
				var values = Helpers.GetSupportedVals<EnumType>();
				// A parsed value that is absent from Helpers.GetSupportedVals is turned into an
				// ArgumentException. It then takes the same catch path as unparsable text: an
				// error naming the option is logged and the default is returned.
				if (!values.Contains(tmp))
				{
					throw new ArgumentException(string.Empty); // will be caught
				}

				return tmp;
			}
			catch (ArgumentException)
			{
				var defaultValue = optDescr.DefaultValue;
				Logger.ErrorFormat("Error parsing [{0}] option. Set default [{1}]", optDescr.OptionName, defaultValue);
				return defaultValue;
			}
		}

		public MessageHeaderFormat MsgHeaderFormat
		{
			get
			{
				return GetEnumBasedOptionValue(OptionsDescriptions.MessageHeaderFormatOption);
			}
		}
		/// <summary>
		/// Unlike the other getters, this applies no default and returns null when the delimiter
		/// option is unset.
		/// </summary>
		public string MsgHeaderDelimiter
		{
			get
			{
				return GetFirstOptionValue(OptionsDescriptions.MessageHeaderDelimiterOption);
			}
		}

		public TimeFormat TimeFormatting
		{
			get
			{
				return GetEnumBasedOptionValue(OptionsDescriptions.TimeFormatOption);
			}
		}
		public TimeUsage TimeConverting
		{
			get
			{
				return GetEnumBasedOptionValue(OptionsDescriptions.TimeConvertOption);
			}
		}

		public VerboseLevel Verbose
		{
			get
			{
				return GetEnumBasedOptionValue(OptionsDescriptions.LoggerVerboseOption);
			}
		}

		public SegmentationConfiguration Segment
		{
			get
			{
				string segmentDescr = GetFirstOptionValue(OptionsDescriptions.SegmentOption);
				if (string.IsNullOrEmpty(segmentDescr))
				{
					// Returns a clone, so the caller never receives the DefaultValue object
					// itself.
					return (SegmentationConfiguration) OptionsDescriptions.SegmentOption.DefaultValue.Clone();
				}
				
				try
				{
					// Only a LoggerException from Parse becomes the default; any other exception
					// reaches the caller.
					return SegmentationConfiguration.Parse(segmentDescr, Logger);
				}
				catch (LoggerException)
				{
					var defaultValue = (SegmentationConfiguration) OptionsDescriptions.SegmentOption.DefaultValue.Clone();
					var regMsg = string.Format(CultureInfo.InvariantCulture,
							"Error parsing segment option [{0}]: set default - no segmentattion", segmentDescr);
					Logger.Error(regMsg);

					return defaultValue;
				}
			}
		}

		public ExpirationConfiguration Expire
		{
			get
			{
				string exprDescr = GetFirstOptionValue(OptionsDescriptions.ExpireOption);
				if (string.IsNullOrEmpty(exprDescr))
				{
					return (ExpirationConfiguration)OptionsDescriptions.ExpireOption.DefaultValue.Clone();
				}

				try
				{
					// Same fallback rule as Segment: only a LoggerException is replaced by a
					// cloned default.
					return ExpirationConfiguration.Parse(exprDescr, Logger);
				}
				catch (LoggerException)
				{
					var defaultValue = (ExpirationConfiguration) OptionsDescriptions.ExpireOption.DefaultValue.Clone();
					var regMsg = string.Format(CultureInfo.InvariantCulture,
							"Error parsing expire option [{0}]: set default: {1}", exprDescr, defaultValue);
					Logger.Error(regMsg);

					return defaultValue;
				}
			}
		}

		public string LmsFileName
		{
			get
			{
				string val = GetFirstOptionValue(OptionsDescriptions.LmsFileName);
				if (!string.IsNullOrEmpty(val))
					return val;

				return OptionsDescriptions.LmsFileName.DefaultValue;
			}
		}

		public string Encoding
		{
			get
			{
				string val = GetFirstOptionValue(OptionsDescriptions.FileEncoding);
				if (!string.IsNullOrEmpty(val))
					return val;

				return OptionsDescriptions.FileEncoding.DefaultValue;
			}
		}

		#region Private stuff

		/// <summary>
		/// Both null or the same reference counts as the same output; exactly one null, or
		/// differing TargetType, does not. A non-file type matches on type alone. File targets
		/// match when neither has a path entry in AdditionalInfo, or when both have one and the two
		/// values compare equal with ==. The entry key is
		/// OptionsDescriptions.FileLoggerPathOptionName.DefaultValue.
		/// </summary>
		private static bool OutputDescriptorForSameOutput(TargetDescriptor lhs, TargetDescriptor rhs)
		{
			if (ReferenceEquals(lhs, rhs))
				return true;

			if ((lhs == null) || (rhs == null))
				return false;

			if (lhs.TargetType != rhs.TargetType)
				return false;

			if (lhs.TargetType != TargetType.FileLogger)
				return true;

			bool bHasFilePathLHS = lhs.AdditionalInfo.ContainsKey(OptionsDescriptions.FileLoggerPathOptionName.DefaultValue);
			bool bHasFilePathRHS = rhs.AdditionalInfo.ContainsKey(OptionsDescriptions.FileLoggerPathOptionName.DefaultValue);
			if (bHasFilePathLHS != bHasFilePathRHS)
				return false;

			if (!bHasFilePathLHS)
				return true;

			return lhs.AdditionalInfo[OptionsDescriptions.FileLoggerPathOptionName.DefaultValue] ==
				   rhs.AdditionalInfo[OptionsDescriptions.FileLoggerPathOptionName.DefaultValue];
		}

		public IList<TargetDescriptor> GetOutputDescriptors()
		{
			var resultList = new List<TargetDescriptor>();
		
			// we don't want to concatinate(join) output descriptors 'cause later certain output can be repeated or 
			// duplicated
			foreach (VerboseLevel level in Enum.GetValues(typeof (VerboseLevel)))
			{
				// The enum order of VerboseLevel decides which duplicate comes first and is
				// therefore the one ConsolidateOutputDescriptors keeps.
				resultList.AddRange(GetOutputDescriptorsForVerboseLevel(level));
			}

			return ConsolidateOutputDescriptors(resultList);
		}

		/// <summary>
		/// Keeps the first descriptor for each output, in order of first appearance. A later match
		/// only lowers the kept descriptor's SupportedVerboseLevel, and it does so in place on that
		/// instance. For example, one file listed under levels with values 3 and 1 ends as a single
		/// descriptor with level 1.
		/// </summary>
		private static IList<TargetDescriptor> ConsolidateOutputDescriptors(IList<TargetDescriptor> list2consolidate)
		{
			var consolidated = new List<TargetDescriptor>();
			if ((list2consolidate == null) || (list2consolidate.Count == 0))
				return consolidated;

			foreach (TargetDescriptor srcDescr in list2consolidate)
			{
				TargetDescriptor locDesc = srcDescr;
				int index = consolidated.FindIndex(x => OutputDescriptorForSameOutput(x, locDesc));
				if (index < 0)
				{
					consolidated.Add(srcDescr);
				}
				else
				{
					if (consolidated[index].SupportedVerboseLevel > srcDescr.SupportedVerboseLevel)
					{
						consolidated[index].SupportedVerboseLevel = srcDescr.SupportedVerboseLevel;
					}
				}
			}

			return consolidated;
		}


		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		private IList<TargetDescriptor> GetOutputDescriptorsForVerboseLevel(VerboseLevel level)
		{
			var resultList = new List<TargetDescriptor>();
			// Each level reads its own option, named by the level's enum name in invariant lower
			// case. Descriptors that Helpers returns as null are dropped.
			string optName = level.ToString().ToLowerInvariant();

			string outputOptionValue = options.GetAsString(optName);
			var outputOptionValues = ParseOutputOptionValue(outputOptionValue);

			foreach (string externalFormOutputDescriptor in outputOptionValues)
			{
				TargetDescriptor td = Helpers.CreateOutputDescriptorFromString(externalFormOutputDescriptor, level);
				if (td != null)
				{
					resultList.Add(td);
				}
			}

			return resultList;
		}

		/// <summary>
		/// Splits on commas outside double quotes, where each '"' toggles the quoted state, so
		/// "a,\"b,c\"" gives two pieces. Adjacent commas are skipped instead of yielding empty
		/// pieces, and a value with no unquoted comma stays whole. Pieces after the first start at
		/// their splitting comma, and all pieces then pass through Helpers.PackStrings. Trace
		/// "a,,b": the comma at 1 gives "a", the comma at 2 is adjacent and skipped, and the tail
		/// gives ",b".
		/// </summary>
		private static List<string> ParseOutputOptionValue(string outputOptionValue)
		{
			var resultList = new List<string>();
			if (string.IsNullOrEmpty(outputOptionValue))
				return resultList;

			bool isQuotedString = false;
			int prevStringSplitterIndex = -1;
			for (int i = 0; i < outputOptionValue.Length; i++)
			{
				if (outputOptionValue[i] == '"')
					isQuotedString = !isQuotedString;

				if ((!isQuotedString) && (outputOptionValue[i] == ','))
				{
					int curStringSplitterIndex = i;
					if ((curStringSplitterIndex - prevStringSplitterIndex) <= 1)
					{
						prevStringSplitterIndex = curStringSplitterIndex;
						continue;
					}

					if (prevStringSplitterIndex == -1)
						prevStringSplitterIndex = 0;

					string str = outputOptionValue.Substring(prevStringSplitterIndex, curStringSplitterIndex - prevStringSplitterIndex);
					resultList.Add(str);
					prevStringSplitterIndex = curStringSplitterIndex;
				}
			}

			if (prevStringSplitterIndex < 0)
			{
				resultList.Clear();
				resultList.Add(outputOptionValue);
			}
			else
			{
				resultList.Add(outputOptionValue.Substring(prevStringSplitterIndex, outputOptionValue.Length - prevStringSplitterIndex));
			}

			resultList = Helpers.PackStrings(resultList);

			return resultList;
		}
		#endregion
	}
}
