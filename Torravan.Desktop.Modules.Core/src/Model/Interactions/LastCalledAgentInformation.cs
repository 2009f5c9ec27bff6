/*
 * Plain data holder with two employee ID and timestamp pairs, one of them for media, all stored as
 * strings and with no behavior.
 */
namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    public class LastCalledAgentInformation
    {
        public string EmployeeId { get; set; }
        public string Timestamp { get; set; }
        public string MediaEmployeeId { get; set; }
        public string MediaTimestamp { get; set; }
    }
}
