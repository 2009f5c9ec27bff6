/*
 * Holds one shared static string, CorporateUnknownCategory, for use across this module.
 */
namespace Torravan.Desktop.Modules.TeamCommunicator
{
    internal static class TeamComConst
    {
        public static string CorporateUnknownCategory = "<IWUnknownCategory>";
    }
}
