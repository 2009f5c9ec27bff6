/*
 * Queries the UCS server for which search indexes (contact, interaction, srl) are available and
 * copies the result onto both the contact service and this object's three notifying index
 * properties. GetIndexProperties sends the request asynchronously, stores the response holder in
 * requestResponseTable under its reference id, and subscribes to its PropertyChanged.
 * indexPropertiesResponse_PropertyChanged then does the real work once IsFinished is raised.
 * GetVersion fetches the server version synchronously, but only when the service has none cached.
 * LogContactResquest, with GetReferenceId, times such synchronous calls at debug level. Changing
 * IndexInteractionProperty to False can raise a user alert.
 */
using System;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Desktop.Modules.Core.SDK;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.Events;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Contacts.Search;
using Microsoft.Practices.Composite.Events;

using System.Windows;
using System.Xml.Serialization;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.Contacts.Protocols.ContactServer;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts
{
    internal partial class ContactHandling : IContactHandling, Requests.IContactRequests, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns true as soon as the asynchronous request is handed to the protocol, not when the
        /// reply arrives; the index flags change later, in indexPropertiesResponse_PropertyChanged.
        /// </summary>
        private bool GetIndexProperties()
        {
            log.Info("GetIndexProperties");

            string faultString = "";
            // Without a UCS connection nothing is sent, no response is registered, and the index
            // properties keep their current values.
            if (!CheckConnectionToUCS(ucsProtocol, out faultString))
            {
                // Not connected on UCS
                log.Error("GetIndexProperties not connected to UCS");
                return false;
            }

            RequestGetIndexProperties request = new RequestGetIndexProperties();

            //  Creer une response avec la base IndexPropertiesReponse
            ContactAsyncResponse helpRequestResponse = new ContactAsyncResponse();
            helpRequestResponse.requestStartTime = DateTime.Now;
            // The response object comes from the Unity container, so its concrete type is whatever
            // is registered for IIndexPropertiesResponse.
            IIndexPropertiesResponse response = container.Resolve<IIndexPropertiesResponse>();
            helpRequestResponse.asyncResponse = response;
            // The handler is attached before the request goes out, so an IsFinished change raised
            // at any later point reaches it.
            response.PropertyChanged += indexPropertiesResponse_PropertyChanged;

            //  Envoyer de la requete Async
            IAsyncResult asyncResult = ucsProtocol.BeginRequest(request, new AsyncCallback(Handler.HandleIndexProperties), null);

            // The reference id is read from the request after BeginRequest returns and is copied
            // onto the response so the two can be matched; it is nullable and is used as it is as
            // the table key.
            int? referenceId = request.ReferenceId;
            response.ReferenceId = referenceId;
            // requestResponseTable links the reference id to the pending response, and
            // requestStartTime set above records when the wait began.
            requestResponseTable.Add(referenceId, helpRequestResponse);

            log.InfoFormat("GetIndexProperties request ReferenceID={0} handle={1}",
                referenceId,
                asyncResult.AsyncWaitHandle);

            return true;
        }

        /// <summary>
        /// Acts at most once per response, because it detaches itself before doing anything else.
        /// </summary>
        void indexPropertiesResponse_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other notifications are ignored; for example, setting ReferenceId in
            // GetIndexProperties already raises one for "ReferenceId", and it passes through here
            // without effect.
            if (e.PropertyName == "IsFinished")
            {
                IIndexPropertiesResponse resp = sender as IIndexPropertiesResponse;
                if (resp != null)
                {
                    // Unregister from IIndexPropertiesResponse (selector)
                    resp.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(indexPropertiesResponse_PropertyChanged);

                    // On an error reply, indexing is disabled on the service and all three index
                    // properties go to False on both the service and this object; assigning False
                    // to IndexInteractionProperty here may publish the alert.
                    if (resp.IsError)
                    {
                        GetContactService().SetIndexEnabled(false);

                        GetContactService().IsIndexContactEnabled = false;
                        GetContactService().IsIndexInteractionEnabled = false;
                        GetContactService().IsIndexSrlEnabled = false;

                        GetContactService().IndexContactProperty = IndexPropertyValue.False;
                        GetContactService().IndexInteractionProperty = IndexPropertyValue.False;
                        GetContactService().IndexSRLProperty = IndexPropertyValue.False;

                        IndexContactProperty = IndexPropertyValue.False;
                        IndexInteractionProperty = IndexPropertyValue.False;
                        IndexSRLProperty = IndexPropertyValue.False;

                        return;
                    }
                    // The enabled flags are cleared first so that only the indexes listed in this
                    // reply end up enabled.
                    GetContactService().IsIndexContactEnabled = false;
                    GetContactService().IsIndexInteractionEnabled = false;
                    GetContactService().IsIndexSrlEnabled = false;

                    GetContactService().SetIndexEnabled(true);

                    //  For each list of index 
                    IndexList indexList = resp.Indexes as IndexList;

                    // If Indexes is not an IndexList, for example null, the loop is skipped and
                    // only the checks after it run.
                    if (indexList != null)
                    {
                        foreach (IndexData indexData in indexList)
                        {
                            // Names are compared ignoring case, so "Contact" or "CONTACT" match.
                            // Names other than these three are ignored, and a repeated name just
                            // repeats the same assignments.
                            if (String.Compare(indexData.IndexName, "contact", true) == 0)
                            {
                                GetContactService().IsIndexContactEnabled = true;
                                GetContactService().IndexContactProperty = IndexPropertyValue.True;

                                IndexContactProperty = IndexPropertyValue.True;
                            }
                            if (String.Compare(indexData.IndexName, "interaction", true) == 0)
                            {
                                GetContactService().IsIndexInteractionEnabled = true;
                                // Strock the property
                                IndexInteractionProperty = IndexPropertyValue.True;
                                // The interaction index also passes its field list on to
                                // SetListOfUCSInteractionFields.
                                SetListOfUCSInteractionFields(indexData.Fields);

                            }
                            if (String.Compare(indexData.IndexName, "srl", true) == 0)
                            {
                                GetContactService().IsIndexSrlEnabled =  true;
                                // Strock the property
                                GetContactService().IndexSRLProperty = IndexPropertyValue.True;
                                IndexSRLProperty = IndexPropertyValue.True;
                            }
                        }
                    }

                    // Each property the loop did not set to True is forced to False on both the
                    // service and this object. For a reply that lists only "contact", contact ends
                    // True while interaction and srl end False.
                    if (IndexContactProperty != IndexPropertyValue.True)
                    {
                        GetContactService().IndexContactProperty = IndexPropertyValue.False;
                        IndexContactProperty = IndexPropertyValue.False;
                    }
                    if (IndexInteractionProperty != IndexPropertyValue.True)
                    {
                        GetContactService().IndexInteractionProperty = IndexPropertyValue.False;
                        IndexInteractionProperty = IndexPropertyValue.False;
                    }
                    if (IndexSRLProperty != IndexPropertyValue.True)
                    {
                        GetContactService().IndexSRLProperty = IndexPropertyValue.False;
                        IndexSRLProperty = IndexPropertyValue.False;
                    }
                }
            }
        }

        /// <summary>
        /// Sends a blocking RequestGetVersion only when a contact service exists and has no version
        /// cached; a reply of another type leaves the version unset, so a later call asks again.
        /// </summary>
        private void GetVersion()
        {
            if (contactService != null)
            {
                Version version = contactService.GetVersion();
                if (version == null)
                {
                    try
                    {
                        //  Perform request to UCS
                        DateTime? startDate = null;
                        // The start time is taken only when debug logging is on; otherwise it
                        // stays null and LogContactResquest writes nothing.
                        if (logContactResquest.IsDebugEnabled) startDate = DateTime.Now;
                        IMessage message = ucsProtocol.Request(new RequestGetVersion());
                        LogContactResquest("RequestGetVersion(syn)", startDate, message);

                        // Any other reply, such as an EventError, is not stored.
                        EventGetVersion response = message as EventGetVersion;
                        if (response != null)
                        {
                            contactService.SetVersion(response.Version);
                        }
                    }
                    catch (Exception e)
                    {
                        // Exceptions from the request are logged and swallowed, so callers carry
                        // on without a version.
                        log.Error("GetVersion, Exception", e);
                    }
            	}
            }
        }
        /// <summary>
        /// Writes one debug line with the request name, the reply's reference id and the time
        /// elapsed since startDate.
        /// </summary>
        private void LogContactResquest(
                string request, 
                DateTime? startDate,
                IMessage result)
        {
            if (logContactResquest.IsDebugEnabled && startDate != null)
            {
                TimeSpan diffResult = DateTime.Now - startDate.Value;
                
                // The reference id shows as "?" when the reply is not one of the event types
                // GetReferenceId recognises.
                int? reference = GetReferenceId(result);
                string referenceString = "?";
                if (reference.HasValue && reference != null)
                {
                    referenceString = reference.ToString();
                }

                // The name is right-aligned in 30 characters and the time is printed with three
                // decimals in 8 characters, so 12.3456 ms prints as "  12.346".
                logContactResquest.DebugFormat(
                        "Request:{0,30} referenceId {1:D5} in {2,8:F3} ms", 
                        request,
                        referenceString,
                        diffResult.TotalMilliseconds);
            }
        }

        /// <summary>
        /// Tries each known reply type in turn and returns the ReferenceId of the first match; null
        /// input or any other type gives null.
        /// </summary>
        private int? GetReferenceId(IMessage result)
        {
            EventGetAttributes resultGA = result as EventGetAttributes;
            if (resultGA != null) return resultGA.ReferenceId;

            EventIdentifyContact resultIC = result as EventIdentifyContact;
            if (resultIC != null) return resultIC.ReferenceId;

            EventInsert resultI = result as EventInsert;
            if (resultI != null) return resultI.ReferenceId;

            EventUpdateAttributes resultUA = result as EventUpdateAttributes;
            if (resultUA != null) return resultUA.ReferenceId;

            EventDelete resultD = result as EventDelete;
            if (resultD != null) return resultD.ReferenceId;

            EventMergeContacts resultMC = result as EventMergeContacts;
            if (resultMC != null) return resultMC.ReferenceId;

            EventDeleteInteraction resultDI = result as EventDeleteInteraction;
            if (resultDI != null) return resultDI.ReferenceId;

            EventInsertInteraction resultII = result as EventInsertInteraction;
            if (resultII != null) return resultII.ReferenceId;

            EventUpdateInteraction resultUI = result as EventUpdateInteraction;
            if (resultUI != null) return resultUI.ReferenceId;

            EventAssignInteractionToContact resultAI = result as EventAssignInteractionToContact;
            if (resultAI != null) return resultAI.ReferenceId;

            EventInteractionListGet resultDG = result as EventInteractionListGet;
            if (resultDG != null) return resultDG.ReferenceId;

            //  Private message
            EventGetVersion resultGV = result as EventGetVersion;
            if (resultGV != null) return resultGV.ReferenceId;

            //  Error
            EventError resultE = result as EventError;
            if (resultE != null) return resultE.ReferenceId;

            return null;
        }



        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for this object's own listeners, separate from the events on the
        /// response holders.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Like the other two index properties, the setter notifies only on a real change, so
        /// assigning the same value again raises nothing.
        /// </summary>
        public IndexPropertyValue IndexContactProperty
        {
            get
            {
                return indexContactProperty;
            }
            set
            {
                if (value != indexContactProperty)
                {
                    indexContactProperty = value;
                    OnPropertyChanged("IndexContactProperty");
                }
            }
        }

        public IndexPropertyValue IndexInteractionProperty
        {
            get
            {
                return indexInteractionProperty;
            }
            set
            {
                if (value != indexInteractionProperty)
                {
                    indexInteractionProperty = value;
                    OnPropertyChanged("IndexInteractionProperty");

                    // Only a change to False logs and, unless SuppressIndexAlert is set in
                    // CoreOptions, publishes a public warning alert carrying ucsAppName. Going
                    // from False to False does nothing, because the outer check fails.
                    if (value == IndexPropertyValue.False)
                    {
                        log.InfoFormat("Interaction search impossible ");

                        if (!CoreOptions.Default.SuppressIndexAlert)
                        {
                            container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
                                new AlertWarning(AlertSection.Public)
                                {
                                    Id = "Contacts.ContactHandling.UCSNoInteractionIndex",
                                    Target = "Text",
                                    Parameters = new object[]
                                    {
                                        this.ucsAppName
                                    }
                                });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Notifies only when the value changes; it is set from the index reply handler in this
        /// class.
        /// </summary>
        public IndexPropertyValue IndexSRLProperty
        {
            get
            {
                return indexSRLProperty;
            }
            set
            {
                if (value != indexSRLProperty)
                {
                    indexSRLProperty = value;
                    OnPropertyChanged("IndexSRLProperty");
                }
            }
        }

        #endregion
    }
}
