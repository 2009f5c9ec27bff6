/*
 * Loads one interaction's content from the UCS contact server and reports completion through
 * EventNotifyPropChanged, with an isFinished argument carrying the response. The caller sets
 * RawContent and subscribes, then calls Get, which builds a new content object and response,
 * listens to the response's property changes and starts the request through IContactHandling.
 * Completion is reported at once when the connection is closed or the request finished during the
 * call; otherwise it is reported when the response later signals isFinished. GetInteractionContent
 * returns the content object from the latest Get, and null before the first one.
 */
using System;
using Torravan.Desktop.Modules.Contacts;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using System.ComponentModel;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Desktop.Modules.OpenMedia.Model.WBInteraction
{
    class UCSInteraction : IUCSInteraction
    {
        IUnityContainer container;
        ILogger log;
        IIWInteractionContent iInteractionContent;
        IContactHandling contactHandling;
        public event InfoEventHandler EventNotifyPropChanged;
        public UCSInteraction(String Id, IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.Id = Id;
            this.log = log;
            // Resolved once here and used for both the connection check and the content request.
            this.contactHandling = container.Resolve<IContactHandling>();
        }


        public string Id { get; set; }
        public object RawContent { get; set; }

        public IIWInteractionContent GetInteractionContent()
        {
            return iInteractionContent;
        }

        public bool checkUCSConnection()
        {
            if (!contactHandling.isUCSConnectionOpened())
            {
                log.Warn("UCS connection is closed Impossible to get InteractionContent");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Only an isFinished change is forwarded, with the response as value; other property
        /// changes are ignored.
        /// </summary>
        private void interactionContentHandlingResponse_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IInteractionContentHandlingResponse ithr = sender as IInteractionContentHandlingResponse;

            switch (e.PropertyName)
            {
                case "isFinished":
                    {
                        InfoPropEventArgs ipe = new InfoPropEventArgs("isFinished", ithr);
                        if (EventNotifyPropChanged != null)
                        {
                            EventNotifyPropChanged(this, ipe);
                        }
                        break;
                    }
                default:
                    return;
            }
        }
        public void Get()
        {
            log.Info("GetInteractionContent");
            // Each call replaces the previous content object, so GetInteractionContent reflects
            // the latest request.
            iInteractionContent = container.Resolve<IIWInteractionContent>();
            iInteractionContent.RawContent = RawContent;


            // Create a response object to be passed to GetInteractionContent, with call back
            IInteractionContentHandlingResponse ithr = container.Resolve<IInteractionContentHandlingResponse>();
            ithr.interactionContent = iInteractionContent;
            ithr.isError = false;
            ithr.isFinished = false;
            // Subscribing to the response lets a completion signalled after Get returns still
            // reach EventNotifyPropChanged.
            ithr.PropertyChanged += interactionContentHandlingResponse_PropertyChanged;

            NullableDataSourceType sourceType = null;
            sourceType = DataSourceType.PlatformUCS;
            // With the connection closed, the finish event is raised right away with isError set.
            if (!checkUCSConnection())
            {
                ithr.isError = true;
                InfoPropEventArgs ipe = new InfoPropEventArgs("isFinished", ithr);
                if (EventNotifyPropChanged != null)
                {
                    EventNotifyPropChanged(this, ipe);
                }
                return;
            }

            bool requestToDo = contactHandling.GetInteractionContent(Id, sourceType, true, false, ithr);
            // Covers a request that was already finished when GetInteractionContent returned.
            if (ithr.isFinished)
            {
                InfoPropEventArgs ipe = new InfoPropEventArgs("isFinished", ithr);
                if (EventNotifyPropChanged != null)
                {
                    EventNotifyPropChanged(this, ipe);
                }
            }
            // A false return is only logged; no event is raised unless the response already
            // finished.
            if (!requestToDo)
            {
                log.Error("Error Call GetInteractionContent");
            }


        }
    }

    /// <summary>
    /// Carries a property name and value; UCSInteraction always sends isFinished with the response
    /// object.
    /// </summary>
    class InfoPropEventArgs : EventArgs
    {
        public String PropertyName { get; set; }
        public Object PropertyValue { get; set; }

        public InfoPropEventArgs(String propertyName, Object propertyValue)
        {
            PropertyName = propertyName;
            PropertyValue = propertyValue;
        }
    }
}
