namespace Torravan.Desktop.Modules.Core.SDK.StatServers
{
    /// <summary>
    /// To differenciate SS in SWITCH-OVER, we need a common interface for PAM to tell StatSserv he is in a SWICTH-OVER process
    /// </summary>
    public interface IStatServerDataCenterExtension
    {
        /// <summary>
        /// Data-center role of a StatServer during switchover, as described above.
        /// </summary>
        string CurrentLocation { get; set; }

        string[] PossibleDataCenterLocations { get; set; }

        bool IsStatServerDataCenter { get; set; }

        /// <summary>
        /// Close and open are a pair; this contract does not say whether they nest.
        /// </summary>
        void CloseDataCenter();

        void OpenDataCenter();

        /// <summary>
        /// Settable from outside, like the other flags here.
        /// </summary>
        bool IsSlave { get; set; }
    }
}
