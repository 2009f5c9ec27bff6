/*
 * Models an open-media interaction on the agent desktop by wrapping an enterprise open-media
 * interaction and sending attached-data reads, writes and removals through the "openmediaService"
 * resolved from the enterprise service provider. Each server event reaches Update, which runs
 * after base.Update and then, in order, applies correlator context data, manages the ringing
 * sound, keeps the contact id when the interaction is accepted, publishes server errors, refreshes
 * the formatted status and registers timeout or abandon follow-up actions. Those follow-up actions
 * are delegates stored in the context manager under this interaction's id with the key
 * "PostAction", and EvaluateContextCommand can wrap them with a close command. The static helpers
 * do the same attached-data, disposition-code, workbin and option lookups from a container and an
 * enterprise interaction, without a model instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using log4net;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Extensions;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.Sounds;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Core.Utils.Interaction;
using Microsoft.Practices.Unity;
using IInteraction = Torravan.Enterprise.Model.Interaction.IInteraction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// Most properties below share one setter pattern: return early when the new value equals the
    /// stored one, otherwise store it and raise OnPropertyChanged with the property name. Bindings
    /// are therefore notified only on real changes.
    /// </summary>
    public abstract class InteractionOpenMedia : Interaction, IInteractionOpenMedia
    {
        #region protected
        /// <summary>
        /// Resolved once in the constructor. Every instance attached-data method checks it for null
        /// and returns false or null when it is missing.
        /// </summary>
        protected IOpenMediaService openMediaService;
        /// <summary>
        /// Built from the contextual config manager in the constructor and set to null in Release.
        /// Update reads the ringing bell and auto-answer settings from it by MediaType.
        /// </summary>
        protected OpenMediaOptions openMediaOptions;
        /// <summary>
        /// Sound created while the interaction rings. A non-null value means the ringing sound has
        /// already been set up, so Update creates at most one per ringing phase. It is cleared when
        /// the state leaves Ringing and in Release.
        /// </summary>
        private ISong songRinging;
        private bool openedToSetMandatoryDispositionCode = false;
        /// <summary>
        /// Timeout in milliseconds, passed only to the two instance SetAttachedData calls.
        /// RemoveAttachedData passes no timeout.
        /// </summary>
        private int timeout = 10000; /*mS*/
        /// <summary>
        /// Becomes true once Media has been matched from the agent's place. After that, the
        /// EntrepriseInteractionCurrent setter stops searching.
        /// </summary>
        private bool firstInitialization = false;
        private bool isItPossibleToMarkDone = false;
        private bool isItPossibleToInsertStandardResponse = false;
        private bool isOnline;
        private bool isTransferring;
        private bool isItPossibleToConsult;
        private bool isItPossibleToOneStepTransfer;
        private bool isItPossibleToOneStepConference;
        private bool isItPossibleToMoveToWorkbin;
        private bool isItPossibleToPutBackInOriginalSource;
        private string fromWorkbinId;
        private string fromWorkbinParameter;
        /// <summary>
        /// One-shot guard, so the handling-timeout post action is registered at most once per
        /// instance. It also suppresses the abandon branch once set.
        /// </summary>
        private bool isAlreadyInteractionOpenMediaHandlingTimeout = false;
        /// <summary>
        /// Latched to true the first time Update sees State Accepted, and never reset here. The
        /// timeout post action is registered only when this is set.
        /// </summary>
        private bool isAccepted = false;
        /// <summary>
        /// One-shot guard, so the close-on-abandon post action is registered at most once.
        /// </summary>
        private bool isAlreadyAbandonned = false;
        #endregion
        #region public
        /// <summary>
        /// Starts the duration timer here; Release stops it. An instance should therefore be
        /// released once it is no longer used.
        /// </summary>
        public InteractionOpenMedia(IUnityContainer container, IInteractionManager interactionManager,
                                    IEnterpriseServiceProvider entrepriseService, IAgent agent,
                                    IConfigManager configManager, IConfigAttachedDataManager configAttachedDataManager)
            : base(
                  container, interactionManager, entrepriseService, agent, configManager, configAttachedDataManager)
        {
            // If this resolution yields null, SetAttachedData and RemoveAttachedData return false,
            // and the getters return null.
            openMediaService = entrepriseService.Resolve<IOpenMediaService>("openmediaService");
            openMediaOptions = OpenMediaOptions.CreateNewInstance(ContextualConfigManager);

            // An observable collection, so views bound to the parties see items added or removed
            // later.
            InteractionParties = new ObservableCollection<IInteractionParty>();

            StartDurationTimer();
        }
        /// <summary>
        /// MediaType is the key used with openMediaOptions to choose the ringing bell and the
        /// auto-answer setting in Update.
        /// </summary>
        virtual public string RegistrationName { get; set; }
        virtual public string MediaType { get; set; }

        public override IFormattedObject FormattedObject
        {
            get;
            protected set;
        }
        public override IList<IInteractionParty> InteractionParties
        {
            get;
            protected set;
        }
        virtual public bool OpenedToSetMandatoryDispositionCode
        {
            get
            {
                return openedToSetMandatoryDispositionCode;
            }
            protected set
            {
                if (openedToSetMandatoryDispositionCode == value) return;
                openedToSetMandatoryDispositionCode = value;
                OnPropertyChanged("OpenedToSetMandatoryDispositionCode");
            }
        }
        /// <summary>
        /// The setter also binds Media. On the first non-null assignment, it scans
        /// Agent.Place.ListOfMedia and takes the first media whose Channel equals the interaction's
        /// ActiveChannel and that supports its SubMediaType. If nothing matches,
        /// firstInitialization stays false, and the scan runs again on the next assignment.
        /// </summary>
        override public IInteraction EntrepriseInteractionCurrent
        {
            get
            {
                return entrepriseInteraction;
            }
            set
            {
                // Reference comparison, so reassigning the same instance neither rescans media nor
                // raises a notification.
                if (entrepriseInteraction == value) return;

                //Because is possible, the interaction is restored, but then the media service has not been initialised...
                if (!firstInitialization)
                {
                    if (value != null)
                    {
                        foreach (IMedia media in Agent.Place.ListOfMedia)
                        {
                            if (media.Channel == value.ActiveChannel && media.IsMediaCapacity(value.IdType.SubMediaType))
                            {
                                Media = media;
                                firstInitialization = true;
                                break;
                            }
                        }
                    }
                }
                entrepriseInteraction = value;
                OnPropertyChanged("EntrepriseInteraction");
            }
        }

        /// <summary>
        /// An as-cast, so this is null when the current enterprise interaction is not an open-media
        /// interaction.
        /// </summary>
        public IOpenMediaInteraction EntrepriseOpenMediaInteractionCurrent { get { return EntrepriseInteractionCurrent as IOpenMediaInteraction; } }

        /// <summary>
        /// Sets all of the AttachedData collection.
        /// </summary>
        /// <param name="attacheddata">A collection that has all AttachedData.</param>
        override public bool SetAttachedData(KeyValueCollection attacheddata)
        {
            // The return value reports only that the service and the interaction exist. When the
            // interaction is not in workflow, nothing is written and an error is logged, yet true
            // is still returned, so callers cannot read true as "data was written".
            if (openMediaService != null && EntrepriseInteractionCurrent != null)
            {
                if (EntrepriseOpenMediaInteractionCurrent.IsInWorkflow)
                {
                    openMediaService.SetAttachedData(EntrepriseOpenMediaInteractionCurrent, attacheddata, timeout);
                }
                else
                {
                    log.ErrorFormat("SetAttachedData impossible, the interaction is not in workflow '{0}'", this);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Single-key variant, with the same workflow rule and the same meaning of the return value
        /// as the collection overload.
        /// </summary>
        override public bool SetAttachedData(string key, object value)
        {
            if (openMediaService != null && EntrepriseInteractionCurrent != null)
            {
                if (EntrepriseOpenMediaInteractionCurrent.IsInWorkflow)
                {
                    openMediaService.SetAttachedData(EntrepriseOpenMediaInteractionCurrent, key, value, timeout);
                }
                else
                {
                    log.ErrorFormat("SetAttachedData impossible, the interaction is not in workflow '{0}'", this);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fetches the whole attached-data collection from the service and indexes it by key. The
        /// result is null when the service, the interaction or the collection is missing.
        /// Exceptions from the service are not caught here, unlike in GetAllAttachedData.
        /// </summary>
        override public object GetAttachedData(string key)
        {
            if (openMediaService != null && EntrepriseInteractionCurrent != null)
            {
                KeyValueCollection keyvalue = openMediaService.GetAttachedData(EntrepriseOpenMediaInteractionCurrent);
                if (keyvalue == null) return null; //SWI-64418
                return keyvalue[key];
            }
            return null;
        }

        /// <summary>
        /// Service exceptions are logged and turned into null. Callers therefore see null both for
        /// a failure and for an absent collection.
        /// </summary>
        override public KeyValueCollection GetAllAttachedData()
        {
            if (openMediaService != null && EntrepriseInteractionCurrent != null)
            {
                try
                {
                    return openMediaService.GetAttachedData(EntrepriseOpenMediaInteractionCurrent);
                }
                catch (Exception e)
                {
                    log.Error("Cannot get the AttachedData", e);
                }
            }
            return null;
        }
        /// <summary>
        /// Same workflow rule and return meaning as SetAttachedData. The removal is requested
        /// without a timeout argument.
        /// </summary>
        override public bool RemoveAttachedData(string key)
        {
            if (openMediaService != null && EntrepriseInteractionCurrent != null)
            {
                if (EntrepriseOpenMediaInteractionCurrent.IsInWorkflow)
                {
                    openMediaService.RemoveAttachedData(EntrepriseOpenMediaInteractionCurrent, key);
                }
                else
                {
                    log.ErrorFormat("RemoveAttachedData impossible, the interaction is not in workflow '{0}'", this);
                }
                return true;
            }
            return false;
        }

        public override bool IsItPossibleToMarkDone
        {
            get
            {
                return isItPossibleToMarkDone;
            }
            set
            {
                if (isItPossibleToMarkDone == value) return;
                isItPossibleToMarkDone = value;
                OnPropertyChanged("IsItPossibleToMarkDone");
            }
        }


        public override bool IsItPossibleToInsertStandardResponse
        {
            get
            {
                return isItPossibleToInsertStandardResponse;
            }
            set
            {
                if (isItPossibleToInsertStandardResponse == value) return;
                isItPossibleToInsertStandardResponse = value;
                OnPropertyChanged("IsItPossibleToInsertStandardResponse");
            }
        }

        // IM Status : I'm online ?
        virtual public bool IsOnline
        {
            get
            {
                return isOnline;
            }
            protected set
            {
                if (value == isOnline) return;
                isOnline = value;
                OnPropertyChanged("IsOnline");
            }
        }

        /// <summary>
        /// Also raises "State", so bindings on State are re-evaluated whenever the transferring
        /// flag changes.
        /// </summary>
        virtual public bool IsTransferring
        {
            get
            {
                return isTransferring;
            }
            set
            {
                if (value == isTransferring) return;
                isTransferring = value;
                OnPropertyChanged("IsTransferring");
                OnPropertyChanged("State");
            }
        }

        override public bool IsItPossibleToConsult
        {
            get
            {
                return isItPossibleToConsult;
            }
            set
            {
                if (isItPossibleToConsult == value) return;

                isItPossibleToConsult = value;
                OnPropertyChanged("IsItPossibleToConsult");
            }
        }

        virtual public bool IsItPossibleToOneStepTransfer
        {
            get
            {
                return isItPossibleToOneStepTransfer;
            }
            set
            {
                if (isItPossibleToOneStepTransfer == value) return;

                isItPossibleToOneStepTransfer = value;
                OnPropertyChanged("IsItPossibleToOneStepTransfer");
            }
        }

        virtual public bool IsItPossibleToOneStepConference
        {
            get
            {
                return isItPossibleToOneStepConference;
            }
            set
            {
                if (isItPossibleToOneStepConference == value) return;

                isItPossibleToOneStepConference = value;
                OnPropertyChanged("IsItPossibleToOneStepConference");
            }
        }

        virtual public bool IsItPossibleToMoveToWorkbin
        {
            get
            {
                return isItPossibleToMoveToWorkbin;
            }
            set
            {
                if (isItPossibleToMoveToWorkbin == value) return;

                isItPossibleToMoveToWorkbin = value;
                OnPropertyChanged("IsItPossibleToMoveToWorkbin");
            }
        }
        virtual public bool IsItPossibleToPutBackInOriginalSource
        {
            get
            {
                return isItPossibleToPutBackInOriginalSource;
            }
            set
            {
                if (isItPossibleToPutBackInOriginalSource == value) return;

                isItPossibleToPutBackInOriginalSource = value;
                OnPropertyChanged("IsItPossibleToPutBackInOriginalSource");
            }
        }

        /// <summary>
        /// Uses string value equality, so assigning an equal string raises no notification.
        /// </summary>
        virtual public string FromWorkbinId
        {
            get
            {
                return fromWorkbinId;
            }
            set
            {
                if (fromWorkbinId == value) return;

                fromWorkbinId = value;
                OnPropertyChanged("FromWorkbinId");
            }
        }
        virtual public string FromWorkbinParameter
        {
            get
            {
                return fromWorkbinParameter;
            }
            set
            {
                if (fromWorkbinParameter == value) return;

                fromWorkbinParameter = value;
                OnPropertyChanged("FromWorkbinParameter");
            }
        }        

        /// <summary>
        /// Delegates to the static overload with the current enterprise interaction. optionName
        /// receives the configuration option the id was read from.
        /// </summary>
        public string GetDefaultStorageWorkbinId(out string optionName)
        {
            return GetDefaultStorageWorkbinId(EntrepriseInteractionCurrent, out optionName);
        }

        /// <summary>
        /// Returns null when there is no open-media interaction. Otherwise it starts from the
        /// interaction's SuggestedCategories, or from an empty dictionary, and adds the
        /// interaction's own CategoryId with its CategoryRelevancy if that key is absent. Example:
        /// suggested {A:0.8}, CategoryId B with relevancy 0.5 gives {A:0.8, B:0.5}. With CategoryId
        /// A the result is unchanged.
        /// </summary>
        virtual public IDictionary<string,string> GetSuggestedCategories()
        {
            if (EntrepriseOpenMediaInteractionCurrent == null) return null;
            IDictionary<string,string> suggestedCategories=new Dictionary<string,string>();
            if (EntrepriseOpenMediaInteractionCurrent.SuggestedCategories != null)
            {
                suggestedCategories = EntrepriseOpenMediaInteractionCurrent.SuggestedCategories;
            }
            if (EntrepriseOpenMediaInteractionCurrent.CategoryId != null && !suggestedCategories.ContainsKey(EntrepriseOpenMediaInteractionCurrent.CategoryId))
            {
                suggestedCategories.Add(EntrepriseOpenMediaInteractionCurrent.CategoryId, EntrepriseOpenMediaInteractionCurrent.CategoryRelevancy);
            }
            return suggestedCategories;
        }

        /// <summary>
        /// base.Update runs first, so EntrepriseInteractionCurrent and State already reflect this
        /// event before the steps below read them.
        /// </summary>
        override public void Update(IEnvelope<IInteraction> tsp)
        {
            base.Update(tsp);
            // The correlator data keys the context entries for this interaction. Case and bundle
            // ids found there are copied into attached data under the IW_ keys.
            if (tsp.Header != null && !String.IsNullOrEmpty(tsp.Header.CorrelatorData))
            {
                IContextManager contextManager = container.Resolve<IContextManager>();
                // Manage IW Context CaseUid
                string caseUid = contextManager.GetContext(tsp.Header.CorrelatorData, "CaseUid") as string;
                if (caseUid != null)
                {
                    log.Debug("[.OpenMedia.] Opened from following case id and setting the case id: " + caseUid);
                    SetAttachedData("IW_CaseUid", caseUid);
                }

                // Manage IW Context BundleUid
                string bundleUid = contextManager.GetContext(tsp.Header.CorrelatorData, "BundleUid") as string;
                if (bundleUid != null)
                {
                    log.Debug("[.OpenMedia.] Opened from following bundle id and setting the bundle id: " + bundleUid);
                    SetAttachedData("IW_BundleUid", bundleUid);
                }

                string isInteractionPulled = contextManager.GetContext(tsp.Header.CorrelatorData, "IsInteractionPulled") as string;
                // Only the exact lowercase string "true" marks the interaction as pulled.
                if (!String.IsNullOrEmpty(isInteractionPulled) && isInteractionPulled.Equals("true"))
                {
                    log.Debug("[.OpenMedia.] Interaction was pulled.");

                    // Allow the interaction to be put back
                    IsItPossibleToPutBackInOriginalSource = true;

                    // Update the view of interaction in search get
                    IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                    // Asks the ContactHistory view, addressed by this interaction's id, to refresh
                    // its contact detail view for the enterprise interaction id. The
                    // "IsInteractionPulled" entry is then removed, so a later Update with the same
                    // correlator does not repeat this.
                    eventAggregator.GetEvent<GenericViewEvent>().Publish(
                        new GenericEvent
                        {
                            SourceId = null,
                            Target = "ContactHistory",
                            TargetId = InteractionId,
                            Action = new GenericAction[]{ new GenericAction{ 
                                    Action = "UpdateContactDetailView", 
                                    Parameters = new object[]{ EntrepriseInteractionCurrent.Id }
                            }}
                        }
                    );

                    // Remove context data
                    contextManager.RemoveContext(tsp.Header.CorrelatorData, "IsInteractionPulled");
                }
            }

            // Play rule example: with auto-answer on, an auto-answer timer of 0 and a song
            // Duration of -1, no sound plays. With any one of auto-answer off, a timer above 0, or
            // a Duration other than -1, the song plays.
            if (EntrepriseInteractionCurrent.State == InteractionStateType.Ringing)
            {
                if (songRinging == null)
                {
                    IJukebox jukebox = this.container.Resolve<IJukebox>();
                    if (jukebox.HasAudioRenderers)
                    {
                        songRinging = jukebox.CreateSong(openMediaOptions.WorkItemRingingBell(MediaType), true);

                        // Play the sound if the song have been found AND
                        // ( manual answer OR auto answer on call X secondes OR auto answer on accepted OR ringing until stopped )
                        if (songRinging != null
                            && (
                                !openMediaOptions.WorkItemAutoAnswer(MediaType)
                                || coreOptions.MediaTypeAutoAnswerTimer(HelperOptionMediaType.GetMediaType(this)) > 0
                                || songRinging.Duration != -1))
                        {
                            jukebox.PlaySong(songRinging);
                        }
                    }
                }
            }
            else
            {
                // On any non-ringing update, the song is stopped explicitly only when its Duration
                // is -1, then forgotten, so a later Ringing state creates a new one.
                if (songRinging != null)
                {
                    if (songRinging.Duration == -1)
                        songRinging.Stop();
                    songRinging = null;
                }
                // Runs on every Update whose enterprise state is not Ringing, not only on the
                // transition out of ringing.
                this.container.Resolve<IJukebox>().PlaySong(coreOptions.AccessibilityInteractionStateChangeBell, true);
            }
            // Tests the model's State, while the ringing test above uses the enterprise
            // interaction's State.
            if (State == InteractionStateType.Accepted)
            {
                isAccepted = true;
                //Allow to guarranty to keep the ContactId even if it do not exist (and no eServices session)...
                string contactId = this.GetAttachedData("ContactId") as string;
                // When attached data has no ContactId but UserData holds "Contact.Id", that value
                // is written back as ContactId, so later reads of attached data find it.
                if (string.IsNullOrEmpty(contactId) && UserData.ContainsKey("Contact.Id"))
                {
                    contactId = UserData["Contact.Id"] as string;
                    if (!string.IsNullOrEmpty(contactId))
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("Post Set ContactId '{0}', {1}", contactId, this);
                        }
                        SetAttachedData("ContactId", contactId);
                    }
                }
            }

            // The context message name selects the handling. Only EventError and
            // EventPulledInteractions have any effect here.
            if (tsp.Header != null && tsp.Header.CurrentContext != null)
            {
                IMessage message = tsp.Header.CurrentContext.msg;
                switch (message.Name)
                {
                    case "EventError" :
                        if (message["ErrorCode"] != null)
                        {
                            // Errors raised for a raw request whose Id is 130 are skipped. All
                            // other EventError messages that carry an ErrorCode are logged and
                            // published through IErrorCodeManager with this interaction's CaseId.
                            if (tsp.Header.CurrentContext.RawRequest == null || tsp.Header.CurrentContext.RawRequest.Id != 130)
                            {
                                string errorCode = message["ErrorCode"].ToString();
                                // The description defaults to an empty string when the message
                                // carries none.
                                string errorDescription = "";
                                if (message["ErrorDescription"] != null)
                                    errorDescription = message["ErrorDescription"].ToString();
                                log.ErrorFormat("[ESDKInteractionEvent][OpenMedia] ReferenceId:{0} ErrorCode:{1} ErrorDescription:{2}", message["ReferenceId"], errorCode, errorDescription);
                                IErrorCodeManager errorCodeManager = container.Resolve<IErrorCodeManager>();
                                errorCodeManager.PublishError("Channel.OpenMediaInteractionErrorEvent", errorCode, errorDescription, CaseId);
                            }
                        }
                        break;
                    case "EventPulledInteractions":
                        // A pulled-interactions event ends restoring mode.
                        if (IsRestoring)
                        {
                            IsRestoring = false;
                        }
                        break;
                    default :
                        break;
                }
            }
            // Refreshes the formatted status after all state changes above, so the view shows this
            // event's final state.
            SetInteractionStatus();

            // if interaction has already been answered, not to call TimedOut method
            if (EntrepriseInteractionCurrent != null && EntrepriseInteractionCurrent.State == InteractionStateType.TimedOut)
            {
                // if the interaction has been accepted, but is it possible to to retried?
                // E.G. : Lauching the interaction with manual ringing, the user does not make a release, but close with the closing button of the interfaces :)
                if (!isAlreadyInteractionOpenMediaHandlingTimeout && isAccepted)
                {
                    // The action is not run here. It is stored as the "PostAction" context entry
                    // under this InteractionId, for whatever later consumes that entry.
                    isAlreadyInteractionOpenMediaHandlingTimeout = true;
                    IContextManager contextManager = container.Resolve<IContextManager>();

                    // By Context, generates a command when the system passes to OnUpdate normally : System account for the expiration of all the commands
                    System.Action postAction = delegate
                    {
                        log.WarnFormat("Execute InteractionOpenMediaHandlingTimeout {0}", this);
                        IChainOfCommand interactionOpenMediaHandlingTimeoutCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionOpenMediaHandlingTimeout");
                        if (interactionOpenMediaHandlingTimeoutCommand != null)
                        {
                            // Started asynchronously, with EndExecute completing it in the
                            // callback. The info alert is published right after the start, and
                            // only when the command exists.
                            interactionOpenMediaHandlingTimeoutCommand.BeginExecute(new Dictionary<string, object> { { "CommandParameter", this } }, ar => { interactionOpenMediaHandlingTimeoutCommand.EndExecute(ar); }, null);
                            IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                            eventAggregator.GetEvent<AlertEvent>().Publish(new Alert
                            {
                                Section = AlertSection.Public,
                                Severity = SeverityType.Info,
                                Id = "InteractionServer.HandlingTimeout",
                                Target = "Text",
                            });
                        }
                    };
                    contextManager.AddContext(InteractionId, "PostAction", postAction as Object);
                }

                // if Interaction not already answered, not to call closed method
                if (!isAlreadyAbandonned && !isAlreadyInteractionOpenMediaHandlingTimeout)
                {
                    // PlacementProxy Voice Channel event : Revoked & Declined => Close Interaction
                    if (State == InteractionStateType.Revoked || State == InteractionStateType.Declined)
                    {
                        // Set before the action is stored, so repeated TimedOut updates do not
                        // register it again.
                        isAlreadyAbandonned = true;
                        IContextManager contextManager = container.Resolve<IContextManager>();
                        System.Action postAction = delegate
                        {
                            log.InfoFormat("On Abandonned, Close Interaction {0} (Cause: Revoked or Decline)", this);
                            IChainOfCommand InteractionOpenMediaClose = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionOpenMediaClose");
                            if (InteractionOpenMediaClose != null)
                                InteractionOpenMediaClose.BeginExecute(new Dictionary<string, object> { { "CommandParameter", this } }, ar => { InteractionOpenMediaClose.EndExecute(ar); }, null);
                        };
                        contextManager.AddContext(InteractionId, "PostAction", postAction as Object);
                    }
                }
            }
        }

        /// <summary>
        /// Fills Id and CaseId on the formatted interaction only when they are empty, so existing
        /// values are kept. It then pushes the enterprise type, state and profile and the
        /// consultation mark. Without a formatted interaction it does nothing.
        /// </summary>
        protected virtual void SetInteractionStatus()
        {
            if (FormattedInteraction != null)
            {
                if (string.IsNullOrEmpty(FormattedInteraction.Id))
                    FormattedInteraction.Id = InteractionId;

                if (string.IsNullOrEmpty(FormattedInteraction.CaseId))
                    FormattedInteraction.CaseId = CaseId;
                
                if (EntrepriseInteractionCurrent != null)
                {
                    FormattedInteraction.SetInteractionStatus(
                        EntrepriseInteractionCurrent.IdType,
                        EntrepriseInteractionCurrent.State,
                        EntrepriseInteractionCurrent.Profile,
                        IsMarkedConsultation);
                }
            }
        }
        
        /// <summary>
        /// An as-cast of FormattedObject. It is null when the formatted object is not an
        /// IFormattedInteraction, which skips status updates and formatted releases.
        /// </summary>
        protected virtual IFormattedInteraction FormattedInteraction
        {
            get
            {
                return FormattedObject as IFormattedInteraction;
            }
        }

        /// <summary>
        /// Stops the ringing sound and the duration timer before base.Release. The formatted main
        /// party is released before the formatted interaction that holds it.
        /// </summary>
        override public void Release()
        {
            openMediaOptions = null;

            if (songRinging != null)
            {
                songRinging.Stop();
                songRinging = null;
            }
            StopDurationTimer();
            base.Release();
            if (FormattedInteraction != null)
            {
                if (FormattedInteraction.MainPartyFormattedObject != null)
                    FormattedInteraction.MainPartyFormattedObject.Release();
                FormattedInteraction.Release();
            }
        }

        /// <summary>
        /// Looks up a command context stored under the correlator data and evaluates it against
        /// this interaction. The entry is removed once Redundancy reaches 0. Example: Redundancy 2
        /// becomes 1 after the first call and the entry is kept; it becomes 0 after the second call
        /// and the entry is removed. An entry that starts at 0 is removed after its first
        /// evaluation.
        /// </summary>
        protected virtual void InteractionOpenMediaCorrelatorDataCommand(string correlatorData)
        {
            if (string.IsNullOrEmpty(correlatorData))
            {
                return;
            }

            IContextManager contextManager = container.Resolve<IContextManager>();
            CommandInteractionOpenMediaContext context;
            context = contextManager.GetContext(correlatorData, "CommandInteractionOpenMediaContext") as CommandInteractionOpenMediaContext;
            if (context != null)
            {
                EvaluateContextCommand(context, this);
                if (context.Redundancy == 0)
                {
                    contextManager.RemoveContext(correlatorData, "CommandInteractionOpenMediaContext");
                }
            }
        }

        /// <summary>
        /// Redundancy is decremented before the command is checked, so an evaluation counts even
        /// when the state does not match. It never goes below 0.
        /// </summary>
        protected virtual void EvaluateContextCommand(CommandInteractionOpenMediaContext context, Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction interaction)
        {
            if (context == null) return;
            if (context.Redundancy > 0)
            {
                context.Redundancy--;
            }
            switch (context.Command)
            {
                case CommandInteractionOpenMediaContextCommand.CloseInteraction:
                    // CloseInteraction fires only while the current State equals the state
                    // recorded in the context.
                    if (context.State == State)
                    {
                        IMessage eSdkLastResponse = EntrepriseLastInteractionEvent;
                        // If the last enterprise event was an EventError, the close is abandoned
                        // for this evaluation, though Redundancy has already been consumed.
                        if (eSdkLastResponse != null && eSdkLastResponse.Name == "EventError")
                        {
                            log.DebugFormat("The InteractionOpenMediaClose Command is aborted (EventError),  {0}", interaction);
                            return;
                        }
                        IChainOfCommand command = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionOpenMediaClose");
                        if (command != null)
                        {
                            log.DebugFormat("Launch InteractionOpenMediaClose Command {0}", interaction);
                            IContextManager contextManager = container.Resolve<IContextManager>();
                            // Any post action already registered, such as the timeout handler, is
                            // wrapped so it runs before the synchronous close. The entry is read
                            // under the parameter's InteractionId and stored under this
                            // instance's; the shown caller passes this, so both ids match.
                            System.Action postAction = contextManager.GetContext(interaction.InteractionId, "PostAction") as System.Action;
                            if (postAction != null)
                            {
                                System.Action action = delegate
                                {
                                    postAction();
                                    command.Execute(new Dictionary<string, object> { { "CommandParameter", interaction } });
                                };
                                contextManager.AddContext(InteractionId, "PostAction", action as Object);
                            }
                            else
                            {
                                System.Action action = delegate
                                {
                                    command.Execute(new Dictionary<string, object> { { "CommandParameter", interaction } });
                                };
                                contextManager.AddContext(InteractionId, "PostAction", action as Object);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns null for a null or empty key. Any exception, including one raised when there is
        /// no open-media interaction, is logged at debug level and also yields null.
        /// </summary>
        public override object GetAttributeInteraction(string key)
        {
            object returnValue = null;
            if (!string.IsNullOrEmpty(key))
            {
                try
                {
                    returnValue = EntrepriseOpenMediaInteractionCurrent.GetAttributeInteraction(key);
                }
                catch (Exception e)
                {
                    log.Debug("GetAttributeInteraction key:'" + key + "' for " + this + ", Exception", e);
                }
            }
            return returnValue;
        }
        #endregion

        #region Public static
        // ----------------------------------------
        public static string GetDefaultStorageWorkbinId(IInteraction eSdkInteraction, out string optionName)
        {
            // optionName is assigned first so the out value is defined on the early returns.
            // Outbound interactions map to the draft workbin of their submedia type; every other
            // direction maps to the in-progress workbin. The result is null when the interaction,
            // its IdType or its submedia type is missing.
            optionName = null;
            if (eSdkInteraction == null || eSdkInteraction.IdType == null) return null;
            string mediaType = eSdkInteraction.IdType.SubMediaType;

            if (string.IsNullOrEmpty(mediaType)) return null;
            if (eSdkInteraction.IdType.Direction == MediaDirectionType.Outbound)
            {
                optionName = WorkbinsOptions.Default.GetDraftWorkbinOptionName(mediaType);
                return WorkbinsOptions.Default.GetDraftWorkbinId(mediaType);
            }
            else
            {
                optionName = WorkbinsOptions.Default.GetInProgressWorkbinOptionName(mediaType);
                return WorkbinsOptions.Default.GetInProgressWorkbinId(mediaType);
            }
        }

        /// <summary>
        /// Returns true only when a disposition code is configured, is mandatory and has no
        /// selected value; its label is then passed out. The value list is released and cleared
        /// afterwards, because this code object was built only for the check.
        /// </summary>
        public static bool IsDispositionCodeMissingToStopInteraction(IObjectContainer container, IOpenMediaInteraction eSdkOpenMediaInteraction, out string dispositionLabel)
        {
            IDispositionCode dispositionCode = GetDispositionCode(container, eSdkOpenMediaInteraction);
            dispositionLabel = null;
            if (dispositionCode != null)
            {
                bool dispositionCodeMissing = false;
                if (dispositionCode.IsMandatory && dispositionCode.SelectedDispositionCodeValue == null)
                {
                    dispositionLabel = dispositionCode.Label;
                    dispositionCodeMissing = true;
                }
                //SWI-75913 Release Disposition code values if created for getting informations only.
                if (dispositionCode.ListOfDispositionCodeValue != null)
                {
                    foreach (IDispositionCodeValue codeValue in dispositionCode.ListOfDispositionCodeValue)
                        codeValue.Release();
                    dispositionCode.ListOfDispositionCodeValue.Clear();
                }
                return dispositionCodeMissing;
            }
            return false;
        }
        /// <summary>
        /// Builds a contextual config manager from the interaction's attached data, derives core
        /// options from it, and then the disposition code, releasing the config manager afterwards.
        /// Exceptions are written to the console and give null.
        /// </summary>
        protected static IDispositionCode GetDispositionCode(IObjectContainer container, IOpenMediaInteraction eSdkOpenMediaInteraction)
        {
            IDispositionCode dispositionCode=null;
            try
            {
                IUnityContainer unityContainer = container.Resolve<IUnityContainer>();
                KeyValueCollection attachedData = GetAllAttachedData(container, eSdkOpenMediaInteraction);
                IConfigManager contextualConfigManager = ModelHelper.GetContextualConfigManager(unityContainer, attachedData);
                Torravan.Desktop.Modules.Core.CoreOptions coreOptions = ModelHelper.GetCoreOptions(unityContainer, contextualConfigManager);
                dispositionCode = ModelHelper.GetDispositionCode(unityContainer, attachedData, coreOptions);
                contextualConfigManager.Release();

            }
            catch (Exception e)
            {
                Console.WriteLine("GetDispositionCode , Exception {0}", e);
            }
            return dispositionCode;
        }
        /// <summary>
        /// Set value for disposition code
        /// </summary>
        /// <param name="eSdkOpenMediaInteraction"></param>
        /// <param name="dispositionCode"></param>
        /// <param name="dispositionCodeToSet"></param>
        /// <returns></returns>
        public static bool UpdateAttachedDataForDispositionCode(IObjectContainer container, IOpenMediaInteraction eSdkOpenMediaInteraction, IDispositionCode dispositionCode, string dispositionCodeToSet)
        {
            // A non-null value is written under the code's key name and returns true. A null value
            // removes that key and returns false. Either way the attached data is then saved.
            // Nothing is saved when the service, interaction, code or key name is missing. Unlike
            // the instance setters, this does not check the workflow flag.
            bool result = false;
            IEnterpriseServiceProvider eSdkEntrepriseService = container.Resolve<IEnterpriseServiceProvider>();
            IOpenMediaService openMediaService = eSdkEntrepriseService.Resolve<IOpenMediaService>("openmediaService");
            if (openMediaService != null  && eSdkOpenMediaInteraction != null && dispositionCode != null && dispositionCode.CodeKeyName != null)
            {
                if (dispositionCodeToSet != null)
                {
                    openMediaService.SetAttachedData(eSdkOpenMediaInteraction, dispositionCode.CodeKeyName, dispositionCodeToSet);
                    result = true;
                }
                else
                {
                    openMediaService.RemoveAttachedData(eSdkOpenMediaInteraction, dispositionCode.CodeKeyName);
                } 
                openMediaService.SaveAttachedData(eSdkOpenMediaInteraction);
            }
            return result;
        }
        /// <summary>
        /// Static counterpart of the instance GetAttachedData. It resolves the service from the
        /// container on every call and returns null when the service, interaction or collection is
        /// missing.
        /// </summary>
        public static object GetAttachedData(IObjectContainer container, IOpenMediaInteraction eSdkOpenMediaInteraction, string key)
        {
            IEnterpriseServiceProvider eSdkEntrepriseService = container.Resolve<IEnterpriseServiceProvider>();
            IOpenMediaService openMediaService = eSdkEntrepriseService.Resolve<IOpenMediaService>("openmediaService");
            if (openMediaService != null && eSdkOpenMediaInteraction != null)
            {
                KeyValueCollection keyvalue = openMediaService.GetAttachedData(eSdkOpenMediaInteraction);
                if (keyvalue == null) return null; //SWI-64418
                return keyvalue[key];
            }
            return null;
        }
        /// <summary>
        /// Unlike the instance GetAllAttachedData, service exceptions propagate to the caller.
        /// </summary>
        public static KeyValueCollection GetAllAttachedData(IObjectContainer container, IOpenMediaInteraction eSdkOpenMediaInteraction)
        {
            IEnterpriseServiceProvider eSdkEntrepriseService = container.Resolve<IEnterpriseServiceProvider>();
            IOpenMediaService openMediaService = eSdkEntrepriseService.Resolve<IOpenMediaService>("openmediaService");
            if (openMediaService != null && eSdkOpenMediaInteraction != null)
            {
                return openMediaService.GetAttachedData(eSdkOpenMediaInteraction);
            }
            return null;
        }

        /// <summary>
        /// The attached data selects the contextual configuration. A null collection is passed on
        /// to ModelHelper as it is.
        /// </summary>
        public static IConfigManager GetContextualConfigManager(IObjectContainer container, IOpenMediaInteraction eSdkOpenMediaInteraction)
        {
            KeyValueCollection kvc = InteractionOpenMedia.GetAllAttachedData(container, eSdkOpenMediaInteraction);
            IUnityContainer unityContainer = container.Resolve<IUnityContainer>();
            return ModelHelper.GetContextualConfigManager(unityContainer, kvc);
        }

        /// <summary>
        /// Returns the shared default options when there is no interaction. Otherwise it builds a
        /// new instance from the interaction's contextual configuration and marks it temporary.
        /// </summary>
        public static OpenMediaOptions GetOpenMediaOptions(IObjectContainer container, IOpenMediaInteraction eSdkOpenMediaInteraction)
        {
            OpenMediaOptions openMediaOptions = OpenMediaOptions.Default;

            if (eSdkOpenMediaInteraction != null)
            {
                IConfigManager configManager = GetContextualConfigManager(container, eSdkOpenMediaInteraction);
                openMediaOptions = OpenMediaOptions.CreateNewInstance(configManager);
                openMediaOptions.IsTemporary = true;
            }
            return openMediaOptions;
        }
        #endregion
        /// <summary>
        /// EvaluateContextCommand acts only on CloseInteraction; None does nothing.
        /// </summary>
        public enum CommandInteractionOpenMediaContextCommand
        {
            None = 0,
            CloseInteraction = 1
        }
        /// <summary>
        /// State is the model state required for the command to fire. Redundancy is the number of
        /// extra evaluations allowed before the correlator entry is removed.
        /// </summary>
        public class CommandInteractionOpenMediaContext
        {
            public InteractionStateType State { get; set; }
            public CommandInteractionOpenMediaContextCommand Command { get; set; }
            public int Redundancy { get; set; }
        }
    }
}
