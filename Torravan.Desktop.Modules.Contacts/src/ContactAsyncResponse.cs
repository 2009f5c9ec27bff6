/*
 * Plain internal data holder that bundles an untyped asynchronous response with its version, an
 * optional start time and its data source type.
 */
using System;

using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Desktop.Modules.Contacts
{
    using Torravan.Desktop.Modules.Contacts.IWContact;

    class ContactAsyncResponse
    {
        public Version UCSVersion { get; set; }
        public DateTime? requestStartTime { get; set; }

        public Object asyncResponse { get; set; }
        public DataSourceType dataSourceType { get; set; }
    }
}
