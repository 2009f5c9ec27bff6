/*
 * Turns a binary statistic value into a typed status object. The buffer starts with a big-endian
 * header word and an object-type word. Header 41 picks the reason classes for agent groups and
 * agents, header 10 picks the current-state classes for every supported type, and anything else is
 * logged as an error and gives null. The chosen class reads the rest of the buffer from the
 * position just after those two words.
 */
using System.Text;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Reporting.Protocols.StatServer
{
	internal static class StatusConverter
	{
		public static IStatisticStatus Decode(KeyValueCollection metricCol, ILogger logger, Encoding encoding)
		{
			// The binary value comes from key "BV"; key "IV" is optional.
			byte[] array = (byte[])metricCol.Get("BV");
			// -1 is used when "IV" is missing or is neither a primitive nor a string.
			int num = -1;
			if (metricCol.Get("IV") != null)
			{
				object obj = metricCol.Get("IV");
				if (obj.GetType().IsPrimitive)
				{
					// Only a boxed int unboxes here; a primitive of another type throws
					// InvalidCastException.
					num = (int)obj;
				}
				if (obj is string)
				{
					// int.Parse throws FormatException for text that is not a number.
					num = int.Parse((string)obj);
				}
			}
			return Decode(num, array, logger, encoding);
		}

		internal static IStatisticStatus Decode(int iv, byte[] buf, ILogger logger, Encoding encoding)
		{
			return Decode(iv, buf, logger, null, encoding);
		}

		/// <summary>
		/// voidValueEx is used only for the DN object types and may be null.
		/// </summary>
		internal static IStatisticStatus Decode(int iv, byte[] buf, ILogger logger, byte[] voidValueEx, Encoding encoding)
		{
			int idx = 0;
			// Example: a buffer starting 00 0A reads header 10, the next word gives the type, and
			// idx is 4 when the chosen constructor starts.
			ushort header = BinaryParsingHelper.GetWord(buf, ref idx);
			if (header == 41)
			{
				ushort word = BinaryParsingHelper.GetWord(buf, ref idx);
				switch ((StatisticObjectType)word)
				{
				case StatisticObjectType.GroupAgents:
					return new AgentGroupReasons(buf, ref idx, iv, encoding);
				case StatisticObjectType.Agent:
					return new AgentReasons(buf, ref idx, iv, encoding);
				}
				// Types that have no reason class give null.
				if (logger.IsErrorEnabled)
				{
					logger.Error("Can't parse BV value: Unsupported StatisticObjectType=" + word);
				}
				return null;
			}
			if (header != 10)
			{
				logger.Error($"Can't parse BV value: expected CurrentState=10, but read={header}");
				return null;
			}
			ushort word2 = BinaryParsingHelper.GetWord(buf, ref idx);
			switch ((StatisticObjectType)word2)
			{
			case StatisticObjectType.GroupAgents:
				return new AgentGroup(buf, ref idx, iv, encoding);
			case StatisticObjectType.GroupPlaces:
				return new PlaceGroup(buf, ref idx, iv, encoding);
			case StatisticObjectType.GroupQueues:
				return new QueueGroup(buf, ref idx, encoding);
			case StatisticObjectType.Agent:
				return new AgentStatus(buf, ref idx, iv, encoding);
			case StatisticObjectType.AgentPlace:
				return new PlaceStatus(buf, ref idx, iv, inAgentStatus: false, encoding);
			case StatisticObjectType.RoutePoint:
			case StatisticObjectType.Queue:
			case StatisticObjectType.RegularDN:
				// Route points, queues and regular DNs share one class, which is told the actual
				// type.
				return new DnStatus(buf, ref idx, (StatisticObjectType)word2, voidValueEx, encoding);
			case StatisticObjectType.CampaignGroup:
				return new CampaignGroup(buf, ref idx, encoding);
			case StatisticObjectType.Campaign:
				return new Campaign(buf, ref idx, encoding);
			default:
				if (logger.IsErrorEnabled)
				{
					logger.Error("Can't parse BV value: Unsupported StatisticObjectType=" + word2);
				}
				return null;
			}
		}
	}
}
