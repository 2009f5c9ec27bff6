/*
 * Builds one presence settings record from a key-value configuration section. The constructor
 * reads the statistic name, text and warning and error levels, then pairs each comma-separated
 * object id with the associated id at the same position. Missing options read as empty strings and
 * unparsable levels become 0. AssociatedObjectId later looks ids up in that map.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Reporting.Protocols.StatServer;

using Torravan.Desktop.Modules.Core.SDK.StatServers;

namespace Torravan.Desktop.Modules.Core.SDK.Presence
{
	internal class PresenceSection
	{
		internal StatisticObjectType AssociatedObjectType;
		internal string StatisticName { get; set; }
		internal string StatisticText { get; set; }

		internal double WarningLevel { get; set; }

		internal double ErrorLevel { get; set; }

		internal Dictionary<string, string> ObjectIds { get; set; }

		/// <summary>
		/// Returns empty both for an id that was never listed and for a listed id that had no
		/// associated id at its position.
		/// </summary>
		internal string AssociatedObjectId(string objectId)
		{
			if (!ObjectIds.ContainsKey(objectId))
			{
				return String.Empty;
			}
			return ObjectIds[objectId];
		}

		/// <summary>
		/// Null, non-numeric or out-of-range text all yield 0, so a missing level reads as 0
		/// instead of throwing.
		/// </summary>
		public double DoubleValue(string str)
		{
			try
			{
				// Parsed with the invariant culture, so "2.5" reads as 2.5 whatever the desktop
				// locale.
				return Double.Parse(str, CultureInfo.InvariantCulture);
			}
			catch (ArgumentNullException)
			{
				return 0;
			}
			catch (FormatException)
			{
				return 0;
			}
			catch (OverflowException)
			{
				return 0;
			}
		}

		public string ReadOption(KeyValueCollection section, string optionName)
		{
			if (section.ContainsKey(optionName))
			{
				return section[optionName] as string;
			}

			return "";
		}

		public PresenceSection(KeyValueCollection kvc, ILogger logger)
		{
			if (logger.IsDebugEnabled)
			{
				logger.Debug("PresenceSection(KeyValueCollection kvc, ILogger logger) in");
			}

			StatisticName = ReadOption(kvc, "statistic-name");
			StatisticText = ReadOption(kvc, "statistic-text");
			WarningLevel = DoubleValue(ReadOption(kvc, "warning-level"));
			ErrorLevel = DoubleValue(ReadOption(kvc, "error-level"));
			ObjectIds = new Dictionary<string, string>();
			string objectIds = ReadOption(kvc, "object-ids");
			if (!String.IsNullOrEmpty(objectIds))
			{
				string[] ids = objectIds.Split(',');
				string associatedStatisticObjectTypeString = ReadOption(kvc, "associated-statistic-type");
				string associatedObjectIds = ReadOption(kvc, "associated-object-ids");
				string[] asos = null;
				// Associated ids are used only when the list and its object type are both set;
				// otherwise every id maps to empty.
				if (!String.IsNullOrEmpty(associatedObjectIds) && !String.IsNullOrEmpty(associatedStatisticObjectTypeString))
				{
					try
					{
						AssociatedObjectType = StatServerObjectConversion.GetAssociatedStatObjectType(associatedStatisticObjectTypeString);
						asos = associatedObjectIds.Split(',');
					}
					catch (Exception e)
					{
						// A failed type conversion leaves asos null, so every id maps to empty.
						if (logger.IsWarnEnabled)
						{
							logger.Warn("PresenceSection Exception: " + e.Message);
						}
					}
					if (asos != null && asos.Length != ids.Length && logger.IsWarnEnabled)
					{
						logger.WarnFormat("PresenceSection: associated-object-ids length = {0}. Should be same object-ids length = {1}", asos.Length, ids.Length);
					}
				}
				for (int i = 0; i < ids.Length; i++)
				{
					// Example: object-ids "a,b,c" with associated "x,y" gives a→x, b→y, c→empty. A
					// repeated id makes Add throw.
					ObjectIds.Add(ids[i], (asos != null && asos.Length > i) ? asos[i] : "");
				}
			}
			if (logger.IsDebugEnabled)
			{
				logger.Debug("PresenceSection(KeyValueCollection kvc, ILogger logger) out");
			}
		}
	}
}
