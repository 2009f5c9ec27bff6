/*
 * A plain settable record of one data-center configuration server: its location, URL and
 * availability flag.
 */
namespace Torravan.Desktop.Modules.Core.SDK.Configurations.DataCenter
{
    internal class DataCenterConfigurationServer : IDataCenterConfigurationServer
    {
        public string Location { get; set; }
        public string URL { get; set; }
        public bool IsAvailable { get; set; }
    }
}
