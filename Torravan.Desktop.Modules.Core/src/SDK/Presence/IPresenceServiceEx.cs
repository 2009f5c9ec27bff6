/*
 * Adds a lookup of the presence statistic text for any named object of a given StatServer object
 * type.
 */
using Torravan.Platform.Reporting.Protocols.StatServer;

namespace Torravan.Desktop.Modules.Core.SDK.Presence
{
    public interface IPresenceServiceEx : IPresenceService
    {
        string ObjectPresenceStatisticText(string objName, StatisticObjectType objType);
    }
}
