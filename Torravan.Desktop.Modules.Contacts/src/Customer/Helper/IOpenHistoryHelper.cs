using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
namespace Torravan.Desktop.Modules.Contacts.Customer.Helper
{
    /// <summary>
    /// Open history helper interface.
    /// </summary>
    public interface IOpenHistoryHelper
    {
        /// <summary>
        /// [Open History] Open history for case id.
        /// </summary>
        /// <param name="caseId">Case Id.</param>
        void OpenHistory(string caseId);

        /// <summary>
        /// [Open History] Open history for case id.
        /// </summary>
        /// <param name="caseId">Case Id.</param>
        /// <param name="containerType">Type of container.</param>
        void OpenHistory(string caseId, InteractionContainerType containerType);
    }
}
