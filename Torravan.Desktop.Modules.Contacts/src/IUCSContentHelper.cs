/*
 * Declares three CheckAndUpdateIfNeededPrintingUIContent overloads on an id string, chosen by the
 * second argument: a NullableDataSourceType, an eTimePeriod, or nothing.
 */
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Desktop.Modules.Contacts.ContactHistory;

namespace Torravan.Desktop.Modules.Contacts
{
    public interface IUCSContentHelper
    {
        void CheckAndUpdateIfNeededPrintingUIContent(string id, NullableDataSourceType indataSource);
        void CheckAndUpdateIfNeededPrintingUIContent(string id, eTimePeriod indataSource);
        /// <summary>
        /// This overload reads the main data source.
        /// </summary>
        void CheckAndUpdateIfNeededPrintingUIContent(string id);
    }
}
