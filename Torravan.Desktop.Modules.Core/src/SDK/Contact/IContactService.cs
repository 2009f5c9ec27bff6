/*
 * Contract for the contact service connection: its application and name, connection state with
 * property-change notification, the server version, and the indexing settings for contacts,
 * interactions and SRL.
 */
using System;
using System.ComponentModel;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Core.SDK.Contact
{
    public interface IContactService : INotifyPropertyChanged
    {
        string UCSName { get; }
        CfgApplication UCSApp { get; }
        bool IsConnected { get; }
        [Obsolete("Since 8.1.2")]
        bool IsIndexEnabled { get; }
        void SetIndexEnabled(bool enabled);
        [Obsolete("Since 8.1.2, use IndexContactProperty")]
        bool IsIndexContactEnabled { get; set; }
        [Obsolete("Since 8.1.2, use IndexInteractionProperty")]
        bool IsIndexInteractionEnabled { get; set; }
        [Obsolete("Since 8.1.2, use IndexSRLProperty")]
        bool IsIndexSrlEnabled { get; set; }
        Version GetVersion();
        /// <summary>
        /// Takes the version as text, while GetVersion hands it back as a System.Version.
        /// </summary>
        void SetVersion(string version);

        /// <summary>
        /// These three IndexPropertyValue properties are the replacements named by the obsolete
        /// boolean index flags above.
        /// </summary>
        IndexPropertyValue IndexContactProperty { get; set; }
        IndexPropertyValue IndexInteractionProperty { get; set; }
        IndexPropertyValue IndexSRLProperty { get; set; }
    }
}
