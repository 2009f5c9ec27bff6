/*
 * Gives the current time as UTC when built with TimeUsage.Utc, and as local time for any other
 * value. Format only relabels a timestamp's Kind through SpecifyKind and does not shift its clock
 * value.
 */
using System;
using Torravan.Platform.Logging.Configuration;

namespace Torravan.Platform.Logging.Internal
{
	internal class DateTimeProvider
	{
		private readonly DateTimeKind tmconvert;

		public DateTimeProvider(TimeUsage tmconvert)
		{
			this.tmconvert = (tmconvert == TimeUsage.Utc) ? DateTimeKind.Utc : DateTimeKind.Local;
		}

		public DateTime Now
		{
			get
			{ 
				if (tmconvert == DateTimeKind.Utc)
				{
					return DateTime.UtcNow;
				}

				return DateTime.Now;
			}
		}

		public DateTime Format(DateTime arg)
		{
			return DateTime.SpecifyKind(arg, tmconvert);
		}
	}
}
