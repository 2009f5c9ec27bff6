using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// When an interaction is selected while its detail is not shown, its content (with the
    /// attachments) is still asked of the contact server, once per interaction, so that what is
    /// printed is the selected interaction.
    /// </summary>
    internal class UCSContentHelper : IUCSContentHelper
    {
        private readonly IUnityContainer container;
        private string lastId;

        public UCSContentHelper(IUnityContainer container)
        {
            this.container = container;
        }

        public void CheckAndUpdateIfNeededPrintingUIContent(string id, NullableDataSourceType indataSource)
        {
            if (string.IsNullOrEmpty(id) || id == lastId)
                return;
            lastId = id;
            container.Resolve<IContactHandling>().GetInteractionContent(id, indataSource, true, false, container.Resolve<IInteractionContentHandlingResponse>());
        }

        /// <summary>
        /// The archive period reads the archive data source, every other one the main.
        /// </summary>
        public void CheckAndUpdateIfNeededPrintingUIContent(string id, eTimePeriod indataSource)
        {
            CheckAndUpdateIfNeededPrintingUIContent(id, indataSource == eTimePeriod.Archive ? DataSourceType.Archive : DataSourceType.Main);
        }

        public void CheckAndUpdateIfNeededPrintingUIContent(string id)
        {
            CheckAndUpdateIfNeededPrintingUIContent(id, DataSourceType.Main);
        }
    }
}
