/*
 * Holds the parts of one interaction as independent auto-properties with no checks, so callers may
 * fill in whichever parts they have, in any order. The constructor only stores the Unity container
 * it is given.
 */
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Microsoft.Practices.Unity;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.IWInteraction
{
    /// <summary>
    /// Bundles an interaction's attributes, content, attachments and linked contact. Every part
    /// starts null, and DataSourceType starts at its default, until a caller sets it. The setters
    /// raise no PropertyChanged.
    /// </summary>
    public class IWInteractionContent : IIWInteractionContent, INotifyPropertyChanged
    {
        private IUnityContainer container;

        #region IIWInteractionContent Members

        public AttachmentList Attachments
        {
            get;
            set;
        }

        public DataSourceType DataSourceType
        {
            get;
            set;
        }

        public BaseEntityAttributes EntityAttributes
        {
            get;
            set;
        }

        public InteractionAttributes InteractionAttributes
        {
            get;
            set;
        }

        public InteractionContent InteractionContent
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the contact reference that the caller assigns. The contact object itself is not
        /// copied.
        /// </summary>
        public IWContact.IIWContact IWContact
        {
            get;
            set;
        }

        /// <summary>
        /// Typed as object, so any payload fits. Readers must cast it to whatever type they expect.
        /// </summary>
        public object RawContent
        {
            get;
            set;
        }

        public IWInteractionContent(IUnityContainer container)
        {
            this.container = container;
        }
       #region INotifyPropertyChanged Members

       public event PropertyChangedEventHandler PropertyChanged;

       /// <summary>
       /// Raises PropertyChanged only when a handler is attached. With no subscribers the call does
       /// nothing.
       /// </summary>
       protected void OnPropertyChanged(string name)
       {
           if (this.PropertyChanged != null)
           {
              this.PropertyChanged(this, new PropertyChangedEventArgs(name));
           }
        }
        #endregion
        #endregion
    }
}
