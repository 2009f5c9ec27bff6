using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView
{
    /// <summary>
    /// The reasons of an interaction update that concern its case data: the middle layer marks
    /// attached data with the Data reason; it gives no reason for recording.
    /// </summary>
    internal static class IUIDataReason
    {
        public const ReasonTypes AttachedDataChanged = ReasonTypes.Data;
        public const ReasonTypes AttachedDataReceived = ReasonTypes.Data;
        public const ReasonTypes IsRecording = ReasonTypes.None;
        public const ReasonTypes IsRecordingPaused = ReasonTypes.None;
    }
}
