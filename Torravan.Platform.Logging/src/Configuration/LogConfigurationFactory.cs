/*
 * Builds a LogConfiguration either from key-value option collections or from a CfgApplication XML
 * element. The XML overload checks the element's structure, turns the 'log' and optional
 * 'log-extended' list_pair nodes into case-insensitive collections, and passes them to the
 * collection overload. That overload reads the global settings through ConfigOptionsAccessor,
 * fills the level reassignment map from the extended options, and then turns the accessor's output
 * descriptors into console, network, system event log, trace and file targets. File descriptors
 * that resolve to the same full path are merged into one FileConfiguration, which keeps the
 * smaller verbose value.
 */
namespace Torravan.Platform.Logging.Configuration
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Security;
	using System.Xml.Linq;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Logging;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Logging.Internal;
	using Torravan.Platform.Logging.Internal.Configuration;
	using Torravan.Platform.Management.Protocols.MessageServer;

	/// <summary>
	/// Logs configuration factory. 
	/// </summary>
	public static class LogConfigurationFactory
	{
		/// <summary>
		/// Creates a configuration object using key-value option collections.
		/// </summary>
		/// <param name="options">Collection of options.</param>
		/// <param name="logger">Logger.</param>
		/// <returns>Log configuration object.</returns>
		/// <exception cref="LoggerException">is thrown if the structure of the passed collection is not appropriate for proper configuration object formatting.</exception>
		public static LogConfiguration Parse(KeyValueCollection options, ILogger logger)
		{
			// With no extended options, the reassignment map and the disable flag both end up null
			// in the result.
			return Parse(options, null, logger);
		}

		/// <summary>
		/// Creates a configuration object using key-value option collections.
		/// </summary>
		/// <param name="logOptions">Collection of 'log' options.</param>
		/// <param name="extOptions">Collection of 'log-extended' options.</param>
		/// <param name="logger">Logger.</param>
		/// <returns>Log configuration object.</returns>
		/// <exception cref="LoggerException">is thrown if the structure of the passed collection is not appropriate for proper configuration object formatting.</exception>
		public static LogConfiguration Parse(KeyValueCollection logOptions, KeyValueCollection extOptions, ILogger logger)
		{
			if (logOptions == null)
			{
				throw (new ArgumentNullException("logOptions"));
			}

			// Replacing a null logger with a NullLogger lets the code below log without checking
			// for null.
			logger = logger ?? new NullLogger();

			// The options are copied into an OrdinalIgnoreCase collection, so lookups through the
			// accessor match keys whatever their letter case.
			var caseInsensetiveLogOptionsCollection = GetCaseInsensetiveKVColl(logOptions);

			var configurationAccessor = new ConfigOptionsAccessor(caseInsensetiveLogOptionsCollection);
			configurationAccessor.EnableLogging(logger);

			var config = new LogConfiguration
							{
								TimeUsage = configurationAccessor.TimeConverting,
								Verbose = configurationAccessor.Verbose,
								MessageFile = configurationAccessor.LmsFileName
							};

			// Reassignment reads only the extended options, while targets come from the 'log'
			// options through the accessor.
			FillLevelsReassignmentMap(config, extOptions, logger);
			FormTargets(config, configurationAccessor, logger);
			return config;
		}

		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		private static KeyValueCollection GetCaseInsensetiveKVColl(KeyValueCollection source)
		{
			var res = new KeyValueCollection(StringComparer.OrdinalIgnoreCase);

			// A null source gives an empty collection instead of an exception; the public
			// overloads reject a null 'log' collection before this point.
			if (source == null)
			{
				return res;
			}

			res.Add(source);
			return res;
		}

		private static bool ElementHasSpecifiedAttributeValue(XElement element, string attribute, string value)
		{
			var xAttrib = element.Attribute(attribute);
			if (null == xAttrib)
			{
				return false;
			}

			// The match ignores case, so key="LOG" counts as the 'log' node.
			return string.Equals(value, xAttrib.Value, StringComparison.OrdinalIgnoreCase);
		}

		private static bool ElementHasSpecifiedAttribute(XElement element, string attribute)
		{
			var xAttrib = element.Attribute(attribute);
			return null != xAttrib;
		}

		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		private static KeyValueCollection CreateKVCollectionFromXElement(XElement xElement)
		{
			var kvCollection = new KeyValueCollection(StringComparer.OrdinalIgnoreCase);

			// Only str_pair children that have both a key and a value attribute are taken, and any
			// other child is skipped without a warning.
			var options =
				from element in xElement.Elements()
				where
					(element.Name.LocalName == "str_pair" &&
						ElementHasSpecifiedAttribute(element, "key") && ElementHasSpecifiedAttribute(element, "value"))
				select new { OptionName = element.Attribute("key").Value, OptionValue = element.Attribute("value").Value };
			foreach (var opt in options)
			{
				// An option with an empty key or an empty value is dropped, so it is treated as
				// absent rather than as an empty setting.
				if (string.IsNullOrEmpty(opt.OptionName) || string.IsNullOrEmpty(opt.OptionValue))
				{
					continue;
				}

				kvCollection.Set(opt.OptionName.ToLowerInvariant(), opt.OptionValue);
			}

			return kvCollection;
		}

		/// <summary>
		/// Creates a configuration object using XML node with configuration options structured as well standart configuration option XML representation.
		/// </summary>
		/// <param name="element">XML Node with configuration options.</param>
		/// <param name="logger">Logger.</param>
		/// <returns>Log configuration object.</returns>
		/// <exception cref="LoggerException">is thrown if the structure of the passed XML node is not appropriate for proper configuration object formatting.</exception>
		public static LogConfiguration Parse(XElement element, ILogger logger)
		{
			if (element == null)
			{
				throw (new ArgumentNullException("element"));
			}

			// The root name check ignores case, so 'cfgapplication' is accepted too.
			if (!string.Equals(element.Name.LocalName, "CfgApplication", StringComparison.OrdinalIgnoreCase))
			{
				throw (new LoggerException("Error: the passed element has incorrect structure: the root node should be 'CfgApplication'"));
			}

			logger = logger ?? new NullLogger();

			var optionsNodes = from item in element.Elements() where string.Equals(item.Name.LocalName, "options", StringComparison.OrdinalIgnoreCase) select item;

			// Both zero and two or more 'options' children throw; only exactly one passes.
			if (optionsNodes.Count() != 1)
			{
				throw (new LoggerException("Error: the passed element has incorrect structure: it has to contain strictly 1 'option' child node"));
			}

			var optionsNode = optionsNodes.First();

			var logOptionsNodes = from item in optionsNode.Elements() where (string.Equals(item.Name.LocalName, "list_pair", StringComparison.OrdinalIgnoreCase) && ElementHasSpecifiedAttributeValue(item, "key", "log")) select item;

			var optionsNodesCount = logOptionsNodes.Count();

			// More than one 'log' node is an error, but none at all is allowed and gives a default
			// configuration.
			if (optionsNodesCount > 1)
			{
				throw (new LoggerException("Error: the passed element has incorrect structure: it has to contain strictly 1 'log' child of 'options' node"));
			}

			KeyValueCollection kvCollection = null;
			if (optionsNodesCount == 0)
			{
				logger.Warn("not found 'log' node while parsing XElement - creating default config");
				// This collection is empty, so the accessor falls back to its defaults; Parse
				// copies it into a case-insensitive collection anyway.
				kvCollection = new KeyValueCollection();
			}
			else
			{
				kvCollection = CreateKVCollectionFromXElement(logOptionsNodes.First());
			}

			var extOptionsNodes = from item in optionsNode.Elements() where (string.Equals(item.Name.LocalName, "list_pair", StringComparison.OrdinalIgnoreCase) && ElementHasSpecifiedAttributeValue(item, "key", "log-extended")) select item;

			var extOptionsNodesCount = extOptionsNodes.Count();

			if (extOptionsNodesCount > 1)
			{
				throw (new LoggerException("Error: the passed element has incorrect structure: it has to contain strictly 1 'log-extended' child of 'options' node"));
			}

			KeyValueCollection extKvCollection = null;
			// A missing 'log-extended' node leaves this null, which FillLevelsReassignmentMap
			// treats as no extended options.
			if (extOptionsNodesCount != 0)
			{
				extKvCollection = CreateKVCollectionFromXElement(extOptionsNodes.First());
			}

			return Parse(kvCollection, extKvCollection, logger);
		}

		private static void FormTargets(LogConfiguration configuartion, ConfigOptionsAccessor cfgAccessor, ILogger logger)
		{
			logger = logger ?? new NullLogger();

			var outputDescriptors = cfgAccessor.GetOutputDescriptors();
			// With null or no descriptors, every target keeps its defaults and the Files
			// collection is left as it was.
			if (outputDescriptors == null)
			{
				return; //--- do nothing
			}

			if (outputDescriptors.Count == 0)
			{
				return; //--- do nothing
			}

			// Keys are full paths compared ignoring case, so two descriptors naming the same file
			// through different relative paths or casing merge into one entry.
			var accumulatedFileCfgs = new Dictionary<string, FileConfiguration>(StringComparer.OrdinalIgnoreCase);
			foreach (var descriptor in outputDescriptors)
			{
				switch (descriptor.TargetType)
				{
					case TargetType.Console:
						// Each of the four fixed targets is enabled and given the descriptor's
						// verbose value, so a repeated descriptor of the same kind overwrites the
						// earlier one. The delimiter is applied only when the target implements
						// ITargetConfigurationEx and the delimiter is non-empty. A
						// NotSupportedException from these setters is swallowed, so the target
						// stays enabled with its header settings unchanged.
						configuartion.Targets.Console.IsEnabled = true;
						configuartion.Targets.Console.Verbose = descriptor.SupportedVerboseLevel;
						try
						{
							var configEx = configuartion.Targets.Console as ITargetConfigurationEx;
							if (null != configEx && !string.IsNullOrEmpty(cfgAccessor.MsgHeaderDelimiter))
							{
								configEx.MessageHeaderDelimiter = cfgAccessor.MsgHeaderDelimiter;
							}
							configuartion.Targets.Console.MessageHeaderFormat = cfgAccessor.MsgHeaderFormat;
						}
						catch (NotSupportedException)
						{
						}

						break;

					case TargetType.MessageServer:
						configuartion.Targets.Network.IsEnabled = true;
						configuartion.Targets.Network.Verbose = descriptor.SupportedVerboseLevel;
						try
						{
							var configEx = configuartion.Targets.Network as ITargetConfigurationEx;
							if (null != configEx && !string.IsNullOrEmpty(cfgAccessor.MsgHeaderDelimiter))
							{
								configEx.MessageHeaderDelimiter = cfgAccessor.MsgHeaderDelimiter;
							}
							configuartion.Targets.Network.MessageHeaderFormat = cfgAccessor.MsgHeaderFormat;
						}
						catch (NotSupportedException)
						{
						}

						break;

					case TargetType.SysEventLog:
						configuartion.Targets.System.IsEnabled = true;
						configuartion.Targets.System.Verbose = descriptor.SupportedVerboseLevel;
						try
						{
							var configEx = configuartion.Targets.System as ITargetConfigurationEx;
							if (null != configEx && !string.IsNullOrEmpty(cfgAccessor.MsgHeaderDelimiter))
							{
								configEx.MessageHeaderDelimiter = cfgAccessor.MsgHeaderDelimiter;
							}
							configuartion.Targets.System.MessageHeaderFormat = cfgAccessor.MsgHeaderFormat;
						}
						catch (NotSupportedException)
						{
						}

						break;

					case TargetType.Trace:
						configuartion.Targets.Trace.IsEnabled = true;
						configuartion.Targets.Trace.Verbose = descriptor.SupportedVerboseLevel;
						try
						{
							var configEx = configuartion.Targets.Trace as ITargetConfigurationEx;
							if (null != configEx && !string.IsNullOrEmpty(cfgAccessor.MsgHeaderDelimiter))
							{
								configEx.MessageHeaderDelimiter = cfgAccessor.MsgHeaderDelimiter;
							}
							configuartion.Targets.Trace.MessageHeaderFormat = cfgAccessor.MsgHeaderFormat;
						}
						catch (NotSupportedException)
						{
						}

						break;

					default:
						// Every other descriptor type goes to AddFileTarget, which drops anything
						// that is not FileLogger.
						AddFileTarget(descriptor, cfgAccessor, accumulatedFileCfgs, logger);
						break;
				}
			}

			// Files is cleared first, so the result holds only the file targets built in this
			// pass.
			configuartion.Targets.Files.Clear();
			using (var it = accumulatedFileCfgs.Values.GetEnumerator())
			{
				// The encoding is read once and applied to every accumulated file target.
				var encoding = cfgAccessor.Encoding;
				while (it.MoveNext())
				{
					it.Current.Encoding = encoding;
					configuartion.Targets.Files.Add(it.Current);
				}
			}
		}

		private static void AddFileTarget(
			TargetDescriptor descriptor,
			ConfigOptionsAccessor cfgAccessor,
			IDictionary<string, FileConfiguration> accumulatedFileConfigurations,
			ILogger logger)
		{
			logger = logger ?? new NullLogger();
			if (null == descriptor)
			{
				return; //--- do nothing
			}

			if (descriptor.TargetType != TargetType.FileLogger)
			{
				return;  //--- do nothing
			}

			// The path is looked up in AdditionalInfo under the default value of the
			// FileLoggerPathOptionName description. A missing, empty or whitespace-only path drops
			// the descriptor without logging.
			if (!descriptor.AdditionalInfo.ContainsKey(OptionsDescriptions.FileLoggerPathOptionName.DefaultValue))
			{
				return;  //--- do nothing
			}

			string filePath = descriptor.AdditionalInfo[OptionsDescriptions.FileLoggerPathOptionName.DefaultValue];
			if (string.IsNullOrEmpty(filePath))
			{
				return;  //--- do nothing
			}

			filePath = filePath.Trim();
			if (string.IsNullOrEmpty(filePath))
			{
				return;  //--- do nothing
			}

			// These settings are read from the accessor for each file descriptor and are shared
			// across all file targets of one parse.
			var timeFormat = cfgAccessor.TimeFormatting;
			var msgHeaderFormat = cfgAccessor.MsgHeaderFormat;
			var sgmnt = cfgAccessor.Segment;
			var expire = cfgAccessor.Expire;
			var msgHeaderDelimiter = cfgAccessor.MsgHeaderDelimiter;

			try
			{
				// Path.GetFullPath resolves a relative path against the current directory, so
				// 'app.log' and '.\app.log' give the same key.
				var key = Path.GetFullPath(filePath);

				FileConfiguration fileStat;
				if (!accumulatedFileConfigurations.TryGetValue(key, out fileStat))
				{
					accumulatedFileConfigurations[key] = CreateNewFileTargetCfg(key, descriptor, timeFormat, msgHeaderFormat, sgmnt, expire, msgHeaderDelimiter);
				}
				else
				{
					// For a path that was already seen, only the verbose value can change: it is
					// lowered to the descriptor's level if that is smaller. The timing, header,
					// segmentation and expiration settings of the first descriptor stay.
					if (fileStat.Verbose > descriptor.SupportedVerboseLevel)
					{
						fileStat.Verbose = descriptor.SupportedVerboseLevel;
					}
				}
			}
			catch (ArgumentException e)
			{
				// Path errors are logged, not rethrown, so one bad file path drops only that
				// target and parsing goes on.
				string errorMessage = string.Format(CultureInfo.InvariantCulture, "Error deducing full path for file [{0}]: [{1}]", filePath, e);
				logger.Error(errorMessage);
			}
			catch (SecurityException e)
			{
				string errorMessage = string.Format(CultureInfo.InvariantCulture, "Error deducing full path for file [{0}]: [{1}]", filePath, e);
				logger.Error(errorMessage);
			}
			catch (NotSupportedException e)
			{
				string errorMessage = string.Format(CultureInfo.InvariantCulture, "Error deducing full path for file [{0}]: [{1}]", filePath, e);
				logger.Error(errorMessage);
			}
			catch (PathTooLongException e)
			{
				string errorMessage = string.Format(CultureInfo.InvariantCulture, "Error deducing full path for file [{0}]: [{1}]", filePath, e);
				logger.Error(errorMessage);
			}
		}

		private static FileConfiguration CreateNewFileTargetCfg(
			string path,
			TargetDescriptor descriptor,
			TimeFormat timeFormat,
			MessageHeaderFormat headerFormat,
			SegmentationConfiguration segment,
			ExpirationConfiguration expire,
			string delimiter)
		{
			// The new target is enabled with an empty filter. Segmentation and Expiration are
			// cloned so that each file target gets its own objects rather than the accessor's
			// instances.
			var cfg =
				new FileConfiguration(true, descriptor.SupportedVerboseLevel, path, string.Empty)
					{
						MessageHeaderFormat = headerFormat,
						TimeFormat = timeFormat,
						Segmentation = (SegmentationConfiguration)segment.Clone(),
						Expiration = (ExpirationConfiguration)expire.Clone(),
						MessageHeaderDelimiter = delimiter
					};
			return cfg;
		}

		/// <summary>
		/// Keys are lowercased before they are compared with these constants, so
		/// 'Level-Reassign-Disable' also matches.
		/// </summary>
		private const string LevelReassignDisableKey = "level-reassign-disable";
		private const string LevelReassignKey = "level-reassign-";
		private static void FillLevelsReassignmentMap(LogConfiguration resCfg, KeyValueCollection logExtOptions, ILogger logger)
		{
			// Null means the disable option was absent or never parsed as a bool, and it is stored
			// that way in the result.
			bool? levelReassignDisable = null;
			Dictionary<int, LogLevel> levelReassignements = null;

			if (logExtOptions != null)
			{
				foreach (DictionaryEntry kvPair in logExtOptions)
				{
					var key = kvPair.Key as string;
					// Entries whose key is not a string are skipped.
					if (key != null)
						key = key.ToLowerInvariant();

					if (key == null)
						continue;

					// This test must run before the prefix test, because 'level-reassign-disable'
					// also starts with 'level-reassign-' and would otherwise be warned about as an
					// unknown level 'disable'.
					if (key.Equals(LevelReassignDisableKey))
					{
						// A repeated disable option only logs a warning; the last value that
						// parses as a bool wins.
						if (levelReassignDisable.HasValue && logger != null && logger.IsWarnEnabled)
							logger.Warn("Extended logging option 'level-reassign-disable' duplication");

						bool val;
						// bool.TryParse accepts 'true' or 'false' in any case; any other value
						// leaves the earlier setting in place.
						if (bool.TryParse(kvPair.Value as string, out val))
							levelReassignDisable = val;
					}
					else if (key.StartsWith(LevelReassignKey))
					{
						try
						{
							// The suffix after the prefix is the source level number, for example
							// 'level-reassign-5000' gives 5000.
							var strOfInt = key.Substring(LevelReassignKey.Length);

							int intOfLevel;
							if (!int.TryParse(strOfInt, out intOfLevel))
							{
								if (logger != null && logger.IsWarnEnabled)
									logger.Warn(string.Format("Unknown reassignment level: '{0}'", strOfInt));

								continue;
							}

							// Names map to levels as follows: 'error' and 'standard' give
							// LL_STANDARD, 'warn' and 'interaction' give LL_INTERACTION, 'info'
							// and 'trace' give LL_TRACE, and 'none' and 'unknown' give LL_NONE.
							// Any other name only logs a warning and adds no entry.
							LogLevel? resLevel = null;
							string levelVal = kvPair.Value as string;
							if (levelVal != null)
								levelVal = levelVal.ToLowerInvariant();

							if (levelVal == null)
							{
								if (logger != null && logger.IsWarnEnabled)
									logger.Warn("Error extracting log level for reassignment on '" + kvPair.Key + "' - log level is not specified");
							}
							else if (levelVal.Equals("alarm"))
								resLevel = LogLevel.LL_ALARM;
							else if (levelVal.Equals("standard") || levelVal.Equals("error"))
								resLevel = LogLevel.LL_STANDARD;
							else if (levelVal.Equals("warn") || levelVal.Equals("interaction"))
								resLevel = LogLevel.LL_INTERACTION;
							else if (levelVal.Equals("trace") || levelVal.Equals("info"))
								resLevel = LogLevel.LL_TRACE;
							else if (levelVal.Equals("debug"))
								resLevel = LogLevel.LL_DEBUG;
							else if (levelVal.Equals("none") || levelVal.Equals("unknown"))
								resLevel = LogLevel.LL_NONE;
							else if (logger != null && logger.IsWarnEnabled)
								logger.Warn(string.Format("Exception extracting log level for reassignment on '{0}' - unknown log level '{1}'", kvPair.Key as string, kvPair.Value as string));

							if (resLevel.HasValue)
							{
								// The map is created only when the first valid entry appears, so
								// it stays null rather than empty when nothing valid is found.
								if (levelReassignements == null)
									levelReassignements = new Dictionary<int, LogLevel>();

								// Dictionary.Add throws for a repeated number: 'level-reassign-05'
								// and 'level-reassign-5' both parse to 5, so the second one
								// throws, is logged as a warning by the catch below, and the first
								// mapping is kept.
								levelReassignements.Add(intOfLevel, resLevel.Value);
							}
						}
						catch (Exception ex)
						{
							// Any exception for one key is logged as a warning and the loop moves
							// on to the next entry.
							if (logger != null && logger.IsWarnEnabled)
								logger.Warn(string.Format("Exception extracting log level for reassignment from '{0}'", kvPair.Key as string), ex);
						}
					}
				}
			}

			resCfg.LevelsReassignmentDisabled = levelReassignDisable;
			resCfg.LevelsReassignment = levelReassignements;
		}
	}
}
