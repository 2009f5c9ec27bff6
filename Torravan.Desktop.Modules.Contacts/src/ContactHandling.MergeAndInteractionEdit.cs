/*
 * Sends contact-server requests over ucsProtocol to merge or unmerge contacts and to delete,
 * insert, update or stop interactions, in blocking, fire-and-forget and asynchronous forms. Each
 * public method calls CheckConnectionToUCS before it builds its request. The blocking methods then
 * map the reply onto a response object resolved from the Unity container: an EventError sets
 * isError with a display message, the matching success event fills a summary contact or
 * interaction, and isFinished is set. The asynchronous update disables a WPF control, stores the
 * request under its ReferenceId in requestResponseTable, and uses a PropertyChanged listener to
 * re-enable the control and raise an alert once the response reports IsFinished.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Reflection;
using System.ComponentModel;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Events;

using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using Torravan.Platform.Contacts.Protocols.ContactServer.Requests;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;


using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Contacts.Requests;

using Torravan.Desktop.Modules.Contacts.ContactDirectory;
using Torravan.Desktop.Modules.Windows;

using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.IWContact;

using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Contacts.Search;


namespace Torravan.Desktop.Modules.Contacts
{
    internal partial class ContactHandling : IContactHandling, IContactRequests, INotifyPropertyChanged
    {
        #region IContactHandling specific

        /// <summary>
        /// Merges the source contact into the destination with a blocking request. It returns false
        /// for a null response object, a lost connection, a server error or an exception while
        /// reading the reply, and true otherwise. The agent and tenant ids sent with the request
        /// come from the logged-in agent's configuration person.
        /// </summary>
        public bool MergeContacts(string sourceContactId, string destinationContactId, string reason, string description, IContactHandlingResponse contactHandlingResponse)
        {
            log.Info("MergeContacts");
            // Without a response object there is nowhere to report a result, so nothing is sent
            // and false is returned at info level rather than as an error.
            if (contactHandlingResponse == null)
            {
                log.Info("MergeContact : Empty contactHandlingResponse, no merge contact !");
                return false;
            }

            String errorMessage = "";
            // On a lost connection the text from CheckConnectionToUCS is copied into the response,
            // and isFinished is set so a caller watching the response stops waiting.
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("MergeContacts not connected to UCS");
                contactHandlingResponse.ErrorMessage = errorMessage;
                contactHandlingResponse.isError = true;
                contactHandlingResponse.isFinished = true;
                return false;
            }

            RequestMergeContacts requestMergeContacts = new RequestMergeContacts();
            requestMergeContacts.SourceContactId = sourceContactId;
            requestMergeContacts.DestinationContactId = destinationContactId;
            requestMergeContacts.Description = description;
            requestMergeContacts.Reason = reason;
            requestMergeContacts.AgentId = agent.ConfPerson.DBID;
            requestMergeContacts.TenantId = (int)agent.ConfPerson.GetTenantDBID();

            // The start time is captured only when debug logging is on for the request logger;
            // otherwise LogContactResquest receives null and has no start time to work from.
            DateTime? logStartTime = null;
            if (logContactResquest.IsDebugEnabled)
            {
                logStartTime = DateTime.Now;
            }
            // Request blocks until the server replies. Because the call sits outside the try, an
            // exception thrown by the call itself reaches the caller, and only failures while
            // reading the reply are caught below.
            IMessage msgResult = ucsProtocol.Request(requestMergeContacts);
            try
            {
                LogContactResquest("RequestMergeContacts(syn)", logStartTime, msgResult);
                AbstractMessage resultMessage = msgResult as AbstractMessage;
                // The server reports failure with EventError. errorMessageToDisplay turns it into
                // the user-facing text, and the raw FaultString goes only to the log.
                EventError resultEventError = resultMessage as EventError;
                if (resultEventError != null)
                {
                    contactHandlingResponse.isError = true;
                    contactHandlingResponse.ErrorMessage = errorMessageToDisplay(resultEventError);
                    log.ErrorFormat("MergeContacts error:{0}", resultEventError.FaultString);
                    contactHandlingResponse.isFinished = true;
                    resultEventError = null;
                    resultMessage = null;
                    return false;
                }
                else
                {
                    EventMergeContacts resultEventMergeContacts = msgResult as EventMergeContacts;
                    if (resultEventMergeContacts != null)
                    {
                        // ReferenceId is nullable and is used here only for the log line, together
                        // with MergeId.
                        int? refId = resultEventMergeContacts.ReferenceId;
                        log.InfoFormat("MergeContacts event ReferenceID={0} MergeId={1}",
                            refId, resultEventMergeContacts.MergeId);

                        if (contactHandlingResponse != null)
                        {
                            // A fresh IIWContact from the container is filled as a summary. It
                            // carries the MergeId from the reply but takes the destination id
                            // passed in, not an id from the reply.
                            contactHandlingResponse.contact = container.Resolve<IIWContact>();
                            contactHandlingResponse.contact.MergeId = resultEventMergeContacts.MergeId;
                            contactHandlingResponse.contact.Id = destinationContactId;
                            contactHandlingResponse.contact.isSummary = true;
                            contactHandlingResponse.isFinished = true;
                        }
                        else
                        {
                            log.Error("No ContactId returned");
                            contactHandlingResponse.isError = true;
                            contactHandlingResponse.ErrorMessage = "No ContactId returned";
                            contactHandlingResponse.isFinished = true;
                        }

                        log.Debug("resultEventMergeContacts : " + resultEventMergeContacts.ToString());
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // An exception while reading the reply is logged and reported only through the
                // false return; this handler does not change the response fields.
                log.ErrorFormat("MergeContacts error while handling request result {0}", ex);
                return false;
            }
        }

        /// <summary>
        /// Reverses a merge for mergedContactId with a blocking request. It uses the same null,
        /// connection and error rules and return values as MergeContacts, but the request carries
        /// only the contact id, with no agent, tenant or reason, and no timing log is written.
        /// </summary>
        public bool UnMergeContacts(string mergedContactId, IContactHandlingResponse contactHandlingResponse)
        {
            log.Info("UnMergeContacts");
            if (contactHandlingResponse == null)
            {
                log.Info("UnMergeContact : Empty contactHandlingResponse, no unmerge contact !");
                return false;
            }
            String errorMessage = "";
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("UnMergeContacts not connected to UCS");
                contactHandlingResponse.ErrorMessage = errorMessage;
                contactHandlingResponse.isError = true;
                contactHandlingResponse.isFinished = true;
                return false;
            }

            RequestUnMergeContacts UnMergeContacts = new RequestUnMergeContacts();
            UnMergeContacts.ContactId = mergedContactId;

            // As in MergeContacts, the blocking Request call is outside the try, so an exception
            // from the call itself propagates to the caller.
            IMessage msgResult = ucsProtocol.Request(UnMergeContacts);
            AbstractMessage resultMessage = null;
            try
            {
                resultMessage = msgResult as AbstractMessage;
                EventError resultEventError = resultMessage as EventError;
                if (resultEventError != null)
                {
                    contactHandlingResponse.isError = true;
                    contactHandlingResponse.ErrorMessage = errorMessageToDisplay(resultEventError);
                    log.ErrorFormat("UnMergeContacts error:{0}", resultEventError.FaultString);
                    contactHandlingResponse.isFinished = true;
                    resultEventError = null;
                    resultMessage = null;
                    return false;
                }
                else
                {
                    EventUnMergeContacts resultEventUnMergeContacts = msgResult as EventUnMergeContacts;
                    if (resultEventUnMergeContacts != null)
                    {
                        int? refId = resultEventUnMergeContacts.ReferenceId;
                        log.InfoFormat("UnMergeContacts event ReferenceID={0} SourceId={1} DestinationId={2}",
                            refId, resultEventUnMergeContacts.SourceContactId, resultEventUnMergeContacts.DestinationContactId);

                        if (contactHandlingResponse != null)
                        {

                            // The summary contact takes SourceContactId from the reply, so its id
                            // comes from the server rather than from mergedContactId.
                            contactHandlingResponse.contact = container.Resolve<IIWContact>();
                            contactHandlingResponse.contact.Id = resultEventUnMergeContacts.SourceContactId;
                            contactHandlingResponse.contact.isSummary = true;
                            contactHandlingResponse.isFinished = true;
                        }
                        else
                        {
                            log.Error("No ContactId returned");
                            contactHandlingResponse.isError = true;
                            contactHandlingResponse.ErrorMessage = "No ContactId returned";
                            contactHandlingResponse.isFinished = true;
                        }
                        log.Debug("resultEventUnMergeContacts : " + resultEventUnMergeContacts.ToString());
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("UnMergeContacts error while handling request result {0}", ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes one interaction with a blocking request. It returns a response object from the
        /// container on every path except an exception while reading the reply, which returns null.
        /// </summary>
        public IInteractionHandlingResponse DeleteInteracion(string interactionId)
        {
            log.Info("DeleteInteracion");
            // The response is resolved before the connection check, so even the not-connected path
            // returns a filled object rather than null.
            IInteractionHandlingResponse response = container.Resolve<IInteractionHandlingResponse>();
            String errorMessage = "";
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("DeleteInteracion not connected to UCS");
                response.ErrorMessage = errorMessage;
                response.isError = true;
                response.isFinished = true;
                return response;
            }

            RequestDeleteInteraction request = new RequestDeleteInteraction();
            request.InteractionId = interactionId;


            DateTime? logStartTime = null;
            if (logContactResquest.IsDebugEnabled)
            {
                logStartTime = DateTime.Now;
            }
            IMessage msgResult = ucsProtocol.Request(request);
            AbstractMessage resultMessage = null;
            try
            {
                // The reply is logged before its type is checked, so error and success replies
                // both appear in the request log.
                LogContactResquest("RequestDeleteInteraction(syn)", logStartTime, msgResult);
                resultMessage = msgResult as AbstractMessage;
                EventError resultEventError = resultMessage as EventError;
                if (resultEventError != null)
                {
                    response.isError = true;
                    response.ErrorMessage = errorMessageToDisplay(resultEventError);
                    log.ErrorFormat("DeleteInteracion error:{0}", resultEventError.FaultString);
                    response.isFinished = true;
                    resultEventError = null;
                    resultMessage = null;
                }
                else
                {
                    // Any reply that is neither EventError nor EventDeleteInteraction is reported
                    // as an error on the response, with isFinished set.
                    EventDeleteInteraction resultEventDeleteInteraction = msgResult as EventDeleteInteraction;
                    if (resultEventDeleteInteraction != null)
                    {
                        int? refId = resultEventDeleteInteraction.ReferenceId;
                        log.InfoFormat("DeleteInteracion event ReferenceID={0}",
                            refId);

                        // The summary interaction reuses the caller's interactionId; the delete
                        // reply is read only for its ReferenceId.
                        response.interaction = container.Resolve<IIWInteraction>();
                        response.interaction.Id = interactionId;
                        response.interaction.isSummary = true;
                        response.isFinished = true;

                        log.Debug("resultEventDeleteInteraction : " + resultEventDeleteInteraction.ToString());
                    }
                    else
                    {
                        log.Error("No InteractionId returned");
                        response.isError = true;
                        response.ErrorMessage = "No Interaction delete";
                        response.isFinished = true;
                    }
                }
                return response;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("DeleteInteracion error while handling request result {0}", ex);
                // A null return here differs from the other failure paths, which return the
                // response with isError set, so callers must handle both outcomes.
                return null;
            }

        }

        /// <summary>
        /// Inserts a new interaction built from the three attribute sets, which are passed through
        /// to the request unchanged. It returns a response whose summary interaction carries the id
        /// from the reply, or null if reading the reply throws.
        /// </summary>
        public IInteractionHandlingResponse CreateInteraction(BaseEntityAttributes baseEntityAttributes, InteractionAttributes interactionAttributes, InteractionContent interactionContent)
        {
            log.Info("CreateInteraction");
            IInteractionHandlingResponse response = container.Resolve<IInteractionHandlingResponse>();
            String errorMessage = "";
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("CreateInteraction not connected to UCS");
                response.ErrorMessage = errorMessage;
                response.isError = true;
                response.isFinished = true;
                return response;
            }

            // Create the request
            RequestInsertInteraction request = new RequestInsertInteraction();
            if (request == null)
            {
                response.ErrorMessage = "Impossible to create request RequestInsertInteraction";
                response.isError = true;
                response.isFinished = true;
                return response;
            }
            // adding attributes
            request.EntityAttributes = baseEntityAttributes;
            request.InteractionAttributes = interactionAttributes;
            request.InteractionContent = interactionContent;

            DateTime? logStartTime = null;
            if (logContactResquest.IsDebugEnabled)
            {
                logStartTime = DateTime.Now;
            }
            IMessage msgResult = ucsProtocol.Request(request);
            AbstractMessage resultMessage = null;
            try
            {
                // As in the delete path, the reply is logged before any type check, so the log
                // covers every kind of reply.
                LogContactResquest("RequestInsertInteraction(syn)", logStartTime, msgResult);
                resultMessage = msgResult as AbstractMessage;
                EventError resultEventError = resultMessage as EventError;
                if (resultEventError != null)
                {
                    response.isError = true;
                    response.ErrorMessage = errorMessageToDisplay(resultEventError);
                    log.ErrorFormat("CreateInteraction error:{0}", resultEventError.FaultString);
                    response.isFinished = true;
                    resultEventError = null;
                    resultMessage = null;
                }
                else
                {
                    EventInsertInteraction resultEventInsertInteraction = msgResult as EventInsertInteraction;
                    if (resultEventInsertInteraction != null)
                    {
                        int? refId = resultEventInsertInteraction.ReferenceId;
                        log.InfoFormat("CreateInteraction event ReferenceID={0}",
                            refId);

                        response.interaction = container.Resolve<IIWInteraction>();
                        // The caller supplies no interaction id, so the summary interaction takes
                        // InteractionId from EventInsertInteraction.
                        response.interaction.Id = resultEventInsertInteraction.InteractionId;
                        response.interaction.isSummary = true;
                        response.isFinished = true;

                        log.Debug("resultEventInsertInteraction : " + resultEventInsertInteraction.ToString());
                    }
                    else
                    {
                        log.Error("No InteractionId returned");
                        response.isError = true;
                        response.ErrorMessage = "No InteractionId returned";
                        response.isFinished = true;
                    }
                }
                return response;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("CreateInteraction error while handling request result {0}", ex);
                return null;
            }

        }

        /// <summary>
        /// Updates an existing interaction with a blocking request. Unlike the merge, delete and
        /// insert paths, Request is inside the try, so a transport exception also ends in a null
        /// return instead of propagating.
        /// </summary>
        public IInteractionHandlingResponse UpdateInteraction(Torravan.Platform.Contacts.Protocols.ContactServer.BaseEntityAttributes baseEntityAttributes, Torravan.Platform.Contacts.Protocols.ContactServer.InteractionAttributes interactionAttributes, Torravan.Platform.Contacts.Protocols.ContactServer.InteractionContent interactionContent)
        {
            log.Info("UpdateInteraction");
            IInteractionHandlingResponse response = container.Resolve<IInteractionHandlingResponse>();
            String errorMessage = "";
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("UpdateInteraction not connected to UCS");
                response.ErrorMessage = errorMessage;
                response.isError = true;
                response.isFinished = true;
                return response;
            }

            // Create the request
            RequestUpdateInteraction request = new RequestUpdateInteraction();
            if (request == null)
            {
                response.ErrorMessage = "Impossible to create request RequestUpdateInteraction";
                response.isError = true;
                response.isFinished = true;
                return response;
            }
            // adding attributes
            request.EntityAttributes = baseEntityAttributes;
            request.InteractionAttributes = interactionAttributes;
            request.InteractionContent = interactionContent;

            DateTime? logStartTime = null;
            if (logContactResquest.IsDebugEnabled)
            {
                logStartTime = DateTime.Now;
            }
            IMessage msgResult = null;
            AbstractMessage resultMessage = null;
            try
            {
                msgResult = ucsProtocol.Request(request);
                LogContactResquest("RequestUpdateInteraction(syn)", logStartTime, msgResult);
                resultMessage = msgResult as AbstractMessage;
                EventError resultEventError = resultMessage as EventError;
                if (resultEventError != null)
                {
                    response.isError = true;
                    response.ErrorMessage = errorMessageToDisplay(resultEventError);
                    log.ErrorFormat("UpdateInteraction error:{0}", resultEventError.FaultString);
                    response.isFinished = true;
                    resultEventError = null;
                    resultMessage = null;
                }
                else
                {
                    EventUpdateInteraction resultEventUpdateInteraction = msgResult as EventUpdateInteraction;
                    if (resultEventUpdateInteraction != null)
                    {
                        int? refId = resultEventUpdateInteraction.ReferenceId;
                        log.InfoFormat("UpdateInteraction event ReferenceID={0}",
                            refId);

                        // The update reply is checked only for its type; the summary interaction
                        // is marked as a summary but gets no id from the reply here.
                        response.interaction = container.Resolve<IIWInteraction>();
                        response.interaction.isSummary = true;
                        response.isFinished = true;

                        log.Debug("resultEventUpdateInteraction : " + resultEventUpdateInteraction.ToString());
                    }
                    else
                    {
                        log.Error("No InteractionId returned");
                        response.isError = true;
                        response.ErrorMessage = "No InteractionId returned";
                        response.isFinished = true;
                    }
                }
                return response;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("UpdateInteraction error while handling request result {0}", ex);
                return null;
            }

        }

        /// <summary>
        /// Fire-and-forget update. Send puts the request on the wire without waiting for or reading
        /// any reply, so the caller gets no result and failures show only in the log.
        /// </summary>
        public void UpdateInteractionBySend(Torravan.Platform.Contacts.Protocols.ContactServer.BaseEntityAttributes baseEntityAttributes, Torravan.Platform.Contacts.Protocols.ContactServer.InteractionAttributes interactionAttributes, Torravan.Platform.Contacts.Protocols.ContactServer.InteractionContent interactionContent)
        {
            log.Info("UpdateInteractionBySend");

            String errorMessage = "";
            // There is no response object in this variant, so the connection error text goes into
            // the log message instead.
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.ErrorFormat("UpdateInteractionBySend not connected to UCS, Reason:'{0}'",errorMessage);
                return;
            }

            // Create the request
            RequestUpdateInteraction request = new RequestUpdateInteraction();
            if (request == null)
            {
                log.Error("UpdateInteractionBySend Impossible to create request RequestUpdateInteraction");
                return;
            }
            // adding attributes
            request.EntityAttributes = baseEntityAttributes;
            request.InteractionAttributes = interactionAttributes;
            request.InteractionContent = interactionContent;

            try
            {
                ucsProtocol.Send(request);
            }
            catch (Exception ex)
            {
                // Only exceptions raised by Send itself are caught; a server-side error for this
                // request is never seen by this method.
                log.Error("UpdateInteractionBySend Exception while handling request result", ex);
            }
        }

        /// <summary>
        /// Non-blocking update that returns true once the request is submitted, not when the server
        /// has answered, and false when it was never sent. The outcome arrives through the
        /// Handler.HandleUpdateInteraction callback and an IUpdateInteractionResponse, which is
        /// tied to the request by its ReferenceId.
        /// </summary>
        public bool UpdateInteractionByAsyncRequest(Torravan.Platform.Contacts.Protocols.ContactServer.BaseEntityAttributes baseEntityAttributes, Torravan.Platform.Contacts.Protocols.ContactServer.InteractionAttributes interactionAttributes, Torravan.Platform.Contacts.Protocols.ContactServer.InteractionContent interactionContent, UIElement control, string caseId)
        {
            log.Info("UpdateInteractionByAsyncRequest");

            String errorMessage = "";
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("UpdateInteractionByAsyncRequest not connected to UCS");
                return false;
            }

            // Create the request
            RequestUpdateInteraction request = new RequestUpdateInteraction();
            if (request == null)
            {
                log.Error("UpdateInteractionByAsyncRequest Impossible to create request RequestUpdateInteraction");
                return false;
            }
            // adding attributes
            request.EntityAttributes = baseEntityAttributes;
            request.InteractionAttributes = interactionAttributes;
            request.InteractionContent = interactionContent;

            // ContactAsyncResponse holds the start time and the response object, and it is the
            // entry stored in requestResponseTable under the request's ReferenceId below.
            ContactAsyncResponse contactAsyncResponse = new ContactAsyncResponse();
            contactAsyncResponse.requestStartTime = DateTime.Now;
            var response = container.Resolve<IUpdateInteractionResponse>();
            contactAsyncResponse.asyncResponse = response;
            response.Control = control;
            response.CaseId = caseId;
            // The control is disabled before the request goes out and stays disabled until the
            // response reports IsFinished, so it cannot trigger another update meanwhile. A null
            // control skips this step.
            disableControlEndExecuteAsynchRequest(control);
            // The listener is attached before BeginRequest, so it is in place before any reply can
            // set IsFinished on this response.
            response.PropertyChanged += new PropertyChangedEventHandler(updateInteractionResponse_PropertyChanged);

            // Send the request asynchronously
            IAsyncResult ar = ucsProtocol.BeginRequest(request, new AsyncCallback(Handler.HandleUpdateInteraction), null);

            // ReferenceId is read from the request after BeginRequest and is used both on the
            // response and as the requestResponseTable key, so the two always hold the same value.
            int? refId = request.ReferenceId;
            response.ReferenceId = refId;

            // Save the request information
            requestResponseTable.Add(refId, contactAsyncResponse);

            // The wait handle appears only in this log line; this method never waits on it.
            log.InfoFormat("UpdateInteractionByAsyncRequest request ReferenceID={0} handle={1}",
                            refId, ar.AsyncWaitHandle);
            return true;
        }

        /// <summary>
        /// Reacts only to the IsFinished change on an update response and ignores other property
        /// names. It detaches itself, re-enables the control if there is one and, on error,
        /// publishes a warning alert; on success it only writes a debug line.
        /// </summary>
        private void updateInteractionResponse_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsFinished")
            {
                IUpdateInteractionResponse response = sender as IUpdateInteractionResponse;
                if (response != null)
                {
                    // A new delegate for the same method and target compares equal to the one
                    // added earlier, so this removes that subscription and later IsFinished
                    // notifications no longer reach the listener.
                    response.PropertyChanged -= new PropertyChangedEventHandler(updateInteractionResponse_PropertyChanged);

                    if (response.Control != null)
                    {
                        enableControlEndExecuteAsynchRequest(response.Control);
                    }
                    if (response.IsError)
                    {
                        log.Error("UpdateInteractionByAsyncRequest failure : " + response.ErrorMessage);
                        // Example: a response with a null or empty CaseId posts the warning to
                        // AlertSection.Public, while one with CaseId "c1" posts it under "c1".
                        string caseId = AlertSection.Public;
                        if (!String.IsNullOrEmpty(response.CaseId))
                        {
                            caseId = response.CaseId;
                        }
                        AlertEvent evtAlert = container.Resolve<IEventAggregator>().GetEvent<AlertEvent>();
                        // The alert names its message by Id with Target "Text" and passes the
                        // server error as its only parameter. It is published through the
                        // IEventAggregator from the container.
                        AlertWarning evtAletMsg = new AlertWarning(caseId) { Id = "Contacts.ContactDirectoryView.FailContactRequestDescription", Target = "Text", Parameters = new object[] { response.ErrorMessage } };
                        evtAlert.Publish(evtAletMsg);
                    }
                    else
                    {
                        log.Debug("UpdateInteractionByAsyncRequest sucess");
                    }
                }
            }
        }

        /// <summary>
        /// Sets IsEnabled to false on the UI thread and can be called from any thread. Off the
        /// dispatcher thread, it queues itself at Send priority and returns, and the queued call
        /// then passes CheckAccess and does the work. With no control or no running Application it
        /// does nothing.
        /// </summary>
        void disableControlEndExecuteAsynchRequest(UIElement control)
        {
            if (control == null) return;
            if (Application.Current == null) return;
            // If there is no Dispatcher, the property is set directly on the calling thread.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                // BeginInvoke does not wait, so the control may still be enabled when the calling
                // method continues.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action<UIElement>(disableControlEndExecuteAsynchRequest), control);
                return;
            }

            // Disable the control
            control.IsEnabled = false;
        }

        /// <summary>
        /// Mirror of disableControlEndExecuteAsynchRequest that sets IsEnabled to true. It is
        /// called from the IsFinished listener, which may be invoked on any thread, so it makes the
        /// same hop to the dispatcher.
        /// </summary>
        void enableControlEndExecuteAsynchRequest(UIElement control)
        {
            if (control == null) return;
            if (Application.Current == null) return;
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action<UIElement>(enableControlEndExecuteAsynchRequest), control);
                return;
            }

            // Re-enable the control
            control.IsEnabled = true;
        }

        /// <summary>
        /// Stops an interaction with a blocking request scoped to the agent's tenant. It follows
        /// the same result rules as UpdateInteraction, including a null return when either Request
        /// or the reply handling throws.
        /// </summary>
        public IInteractionHandlingResponse StopInteraction(String interactionId)
        {
            log.Info("StopInteraction");
            IInteractionHandlingResponse response = container.Resolve<IInteractionHandlingResponse>();
            String errorMessage = "";
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.Error("StopInteraction not connected to UCS");
                response.ErrorMessage = errorMessage;
                response.isError = true;
                response.isFinished = true;
                return response;
            }

            // Create the request
            RequestStopInteraction request = new RequestStopInteraction();
            if (request == null)
            {
                response.ErrorMessage = "Impossible to create request RequestStopInteraction";
                response.isError = true;
                response.isFinished = true;
                return response;
            }
            request.InteractionId = interactionId;
            request.TenantId = (int)agent.ConfPerson.GetTenantDBID();

            DateTime? logStartTime = null;
            if (logContactResquest.IsDebugEnabled)
            {
                logStartTime = DateTime.Now;
            }
            IMessage msgResult = null;
            AbstractMessage resultMessage = null;
            try
            {
                // Request runs inside the try here, so a transport exception is logged and ends in
                // null rather than propagating.
                msgResult = ucsProtocol.Request(request);
                LogContactResquest("RequestStopInteraction(syn)", logStartTime, msgResult);
                resultMessage = msgResult as AbstractMessage;
                EventError resultEventError = resultMessage as EventError;
                if (resultEventError != null)
                {
                    response.isError = true;
                    response.ErrorMessage = errorMessageToDisplay(resultEventError);
                    log.ErrorFormat("StopInteraction error:{0}", resultEventError.FaultString);
                    response.isFinished = true;
                    resultEventError = null;
                    resultMessage = null;
                }
                else
                {
                    EventStopInteraction resultEventStopInteraction = msgResult as EventStopInteraction;
                    if (resultEventStopInteraction != null)
                    {
                        int? refId = resultEventStopInteraction.ReferenceId;
                        log.InfoFormat("StopInteraction event ReferenceID={0}",
                            refId);

                        // The stop reply is checked only for its type, and the summary interaction
                        // carries no id from it.
                        response.interaction = container.Resolve<IIWInteraction>();
                        response.interaction.isSummary = true;
                        response.isFinished = true;

                        log.Debug("resultEventStopInteraction : " + resultEventStopInteraction.ToString());
                    }
                    else
                    {
                        log.Error("No InteractionId returned");
                        response.isError = true;
                        response.ErrorMessage = "No InteractionId returned";
                        response.isFinished = true;
                    }
                }
                return response;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("StopInteraction error while handling request result {0}", ex);
                return null;
            }
        }

        /// <summary>
        /// Fire-and-forget stop that builds the same request as StopInteraction but never reads a
        /// reply, so problems are visible only in the log.
        /// </summary>
        public void StopInteractionBySend(String interactionId)
        {
            log.Info("StopInteractionBySend");

            String errorMessage = "";
            if (!CheckConnectionToUCS(ucsProtocol, out errorMessage))
            {
                log.ErrorFormat("StopInteractionBySend not connected to UCS, Reason:'{0}'", errorMessage);
                return;
            }

            // Create the request
            RequestStopInteraction request = new RequestStopInteraction();
            if (request == null)
            {
                log.Error("StopInteractionBySend Impossible to create request StopInteractionBySend");
                return;
            }
            request.InteractionId = interactionId;
            // The tenant is set as in StopInteraction, so both stop paths send matching requests.
            request.TenantId = (int)agent.ConfPerson.GetTenantDBID();

            try
            {
                ucsProtocol.Send(request);
            }
            catch (Exception ex)
            {
                // Only exceptions from Send itself are caught; a server-side refusal of the stop
                // is not seen here.
                log.Error("StopInteractionBySend Exception while handling request result", ex);
            }
        }

        #endregion
    }
}
