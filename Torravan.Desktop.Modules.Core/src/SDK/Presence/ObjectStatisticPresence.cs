/*
 * Pairs a statistic's formatted display text with its presence status.
 */
namespace Torravan.Desktop.Modules.Core.SDK.Presence
{
    public class ObjectStatisticPresence
    {
        public string StatisticFormatedText { get; set; }

        public ObjectStatisticPresenceStatus StatisticStatus { get; set; }
    }
}
