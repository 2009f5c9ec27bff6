/*
 * Plain data holder for one callback time slot: its start, interval end, availability and enabled
 * flags, tooltip text and a most-available hour, with no logic of its own.
 */
using System;

namespace Torravan.Desktop.Modules.GMECallback.Windows.NewCallback
{
    public class SpotItem
    {
        public SpotItem() { }

        public DateTime SpotTimeH { get; set; }

        public DateTime IntervalEnd { get; set; }

        public bool IsSpotAvailable { get; set; }

        public string SpotTooltip { get; set; }

        public bool IsSpotEnabled { get; set; }

        public DateTime MostAvailableHour { get; set; }
    }
}
