namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    /// <summary>
    /// Pull preview adds a case-data flag for scheduled callbacks and formatting of the main party
    /// from a phone number.
    /// </summary>
    public interface IInteractionPullPreview
        : IInteractionPreview
    {
        #region properties

        /// <summary>
        /// Used for scheduled callback
        /// </summary>
        bool CaseDataOriginInitializedForScheduledCall { get; set; }
        #endregion properties

        /// <summary>
        /// Init the format of main party field
        /// </summary>
        void InitFormattedInteractionPullPreviewMainParty(string phoneNumber);
    }
}
