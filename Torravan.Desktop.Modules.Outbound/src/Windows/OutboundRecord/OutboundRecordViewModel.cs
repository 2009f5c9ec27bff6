/*
 * Shows one outbound calling record as editable case data and drives the record actions for the
 * interaction it belongs to. Setting Interaction subscribes to that interaction's events, finds
 * its bundle and obtains the chain record. OutboundChainRecord then decides read-only state and
 * shows the first record in the chain, and OutboundRecord rebuilds the field list through
 * DisplayRecord. The list of CaseData is stored in the interaction's ViewData rather than in this
 * object, so it follows the interaction. Edits flow back through saveUpdateCaseData into the
 * record's system or custom fields and the attached data, while the event handlers copy incoming
 * attached-data changes into the list. Call Initialize after construction and Release before
 * dropping the instance so the event subscriptions are removed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Linq;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.Campaign;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;

using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Outbound.Windows.OutboundRecord
{
    /// <summary>
    /// Serves both the outbound record view and the generic case-data view contract; each instance
    /// gets its own Id from a static counter, and that Id appears in the debug lines of
    /// ListOfCaseData and SetEditableCurrentValue.
    /// </summary>
    public class OutboundRecordViewModel : IOutboundRecordViewModel, Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView.IGenericDataViewModel, INotifyPropertyChanged
    {
        #region Private members

        /// <summary>
        /// Prefix joined to a case-data key to build the ViewData key under which an edited value
        /// is mirrored; for example the key "phone" gives "OutboundRecordView_RecordInfo_phone".
        /// </summary>
        private const string ViewDataKey_RecordInfoPefix = "OutboundRecordView_RecordInfo_";
        /// <summary>
        /// Key in the interaction's UserData that holds the record currently on screen; the
        /// OutboundRecord setter compares against it so the same record is not rebuilt twice for
        /// one interaction.
        /// </summary>
        private const string ViewDataKey_CurrentOutboundRecord = "OutboundRecordView_CurrentOutboundRecord";
        /// <summary>
        /// Key in the interaction's ViewData holding the ObservableCollection behind
        /// ListOfCaseData; keeping it on the interaction lets the Interaction setter hand the list
        /// from an old interaction to a new one.
        /// </summary>
        private const string ViewDataKey_ListOfRecordCaseData = "OutboundRecordView_ListOfRecordCaseData";

        /// <summary>
        /// Resolved once in the constructor from the enterprise service provider and left null when
        /// no provider is registered, which is why each method that calls the service checks it
        /// first.
        /// </summary>
        private readonly IOutboundService outboundService;
        private readonly ILogger log;
        private readonly IViewManager viewManager;
        private readonly ICommandManager commandManager;
        private readonly IUnityContainer container;
        private readonly IInteractionManager interactionManager;
        private readonly IOutboundFields outboundFields;
        /// <summary>
        /// Converts raw record values into the objects the case-data view displays, driven by the
        /// "display-type" and other entries in a field's AdvancedConfig.
        /// </summary>
        private readonly CfgToCaseData cfgToCaseData;
        private readonly ICampaignManager campaignManager;
        private readonly IEventAggregator eventAggregator;
        private readonly ICaseDataHelper caseDataHelper;

        /// <summary>
        /// Bundle of the current interaction, refreshed each time Interaction changes;
        /// attached-data writes go to its main interaction when there is one, and
        /// MarkProcessedOutboundChain scans its interactions for a preview.
        /// </summary>
        private IInteractionsBundle bundle;
        /// <summary>
        /// Options built in Initialize from configManagerSharedInformation; the record logic below
        /// reads OutboundOptions.Default or the contextual instance instead.
        /// </summary>
        private OutboundOptions sharedOptions;
        private IConfigManager configManagerSharedInformation;
        /// <summary>
        /// Chain returned by the outbound service; only its first record is shown, and its Device
        /// and CampaignName feed the service calls and the read-only decision.
        /// </summary>
        private IChainRecord outboundChainRecord;
        /// <summary>
        /// The record on screen; the event handlers, saveUpdateCaseData and the action methods read
        /// and write its SystemFields, CustomFields and UserData.
        /// </summary>
        private IRecord outboundRecord;
        private IInteraction interaction;
        private bool hasOutboundRecord;
        private bool hasOutboundRecordData;
        private bool outboundFieldsLoading;
        private bool isContainingVisibleInformation;
        private bool isPreviewRecord;
        private bool isPushPreviewRecord;
        private bool isPullPreviewRecord;
        /// <summary>
        /// Stored read-only flag; the ReadOnly property can report true on top of it while the
        /// interaction is restoring, but UpdateRecord and MarkProcessedOutboundChain read this raw
        /// field.
        /// </summary>
        private bool isReadOnly;
        /// <summary>
        /// Records keyed by phone number; Dictionary.Add throws on a second record with the same
        /// number, and the OutboundChainRecord setter catches that.
        /// </summary>
        private Dictionary<string, IRecord> outboundRecordsDictionary = new Dictionary<string, IRecord>();
        /// <summary>
        /// Scratch list that DisplayRecord clears, the two Add...FieldsInfoForRecord methods fill
        /// and DisplayRecord sorts before copying into ListOfCaseData.
        /// </summary>
        private List<CaseData> caseDataToSort = new List<CaseData>();

        #endregion

        #region Constructor and Initialization/Release

        /// <summary>
        /// Dependencies arrive through the Unity container; the outbound service is not a parameter
        /// but is looked up through the IEnterpriseServiceProvider the container returns.
        /// </summary>
        public OutboundRecordViewModel(IOutboundFields outboundFields
            , IUnityContainer container
            , IEventAggregator eventAggregator
            , ILogger logger
            , IViewManager viewManager
            , ICommandManager commandManager
            , IInteractionManager interactionManager
            , CfgToCaseData cfgToCaseData
            , ICampaignManager campaignManager
            , ICaseDataHelper caseDataHelper)
        {
            log = logger.CreateChildLogger("OutboundRecordViewModel");
            log.Debug("OutboundRecordViewModel()");

            IEnterpriseServiceProvider serviceProvider
                = container.Resolve<IEnterpriseServiceProvider>();
            if (serviceProvider != null)
            {
                // The name "outboundService" selects the registration; if the provider is missing
                // the field stays null and chain lookups are skipped.
                outboundService = serviceProvider.Resolve<IOutboundService>("outboundService");
            }

            this.outboundFields = outboundFields;
            // The subscription condition must match the one in Release so the handler is removed
            // in exactly the cases it was added.
            if (!OutboundOptions.Default.OutboundLoadAtStartup && this.outboundFields != null)
            {
                // OUTBOUND FIELDS ARE NOT LOADED AT INIT
                // => BIND A CALLBACK ON THIS EVENT TO UPDATE THE RECORD VIEW
                this.outboundFields.CallingListFieldsLoaded += outboundFields_CallingListFieldsLoaded;
            }
            this.container = container;

            this.viewManager = viewManager;
            this.commandManager = commandManager;

            this.interactionManager = interactionManager;

            this.cfgToCaseData = cfgToCaseData;

            this.campaignManager = campaignManager;

            this.eventAggregator = eventAggregator;
            this.caseDataHelper = caseDataHelper;
        }

        /// <summary>
        /// Must run before the options are needed; it creates a fresh options instance rather than
        /// reusing OutboundOptions.Default.
        /// </summary>
        public void Initialize()
        {
            sharedOptions = OutboundOptions.CreateNewInstance(configManagerSharedInformation);
        }

        /// <summary>
        /// Undoes every subscription this object makes: the calling-list callback from the
        /// constructor and the two interaction handlers added by the Interaction setter.
        /// </summary>
        public void Release()
        {
            log.Debug("Release");
            if (!OutboundOptions.Default.OutboundLoadAtStartup && outboundFields != null)
            {
                // OUTBOUND FIELDS ARE NOT LOADED AT INIT
                // => UNBIND THE CALLBACK FROM THIS EVENT
                outboundFields.CallingListFieldsLoaded -= outboundFields_CallingListFieldsLoaded;
            }

            // Only the current interaction is unsubscribed here; earlier interactions were already
            // unsubscribed when Interaction was replaced.
            if (interaction != null)
            {
                interaction.PropertyChanged -= interaction_PropertyChanged;
                interaction.InteractionEvent -= interaction_InteractionEvent;
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Setting a new chain decides read-only state, disables record actions where needed,
        /// requests the rest of the chain and displays the first record; HasOutboundRecord follows
        /// whether a chain is set.
        /// </summary>
        public IChainRecord OutboundChainRecord
        {
            get { return outboundChainRecord; }
            set
            {
                // Assigning the same reference again skips all display work, but HasOutboundRecord
                // is still recomputed at the end of the setter.
                if (outboundChainRecord != value)
                {
                    outboundChainRecord = value;
                    log.Debug("Set Chained Record");
                    if (outboundChainRecord != null)
                    {
                        if (interaction != null)
                        {
                            // Become Readonly with condition on Preview (to not break rescheduling)
                            if (interaction is Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionIM)
                            {
                                // An IM interaction always shows the record read-only with
                                // reschedule, do-not-call and call-result actions turned off.
                                ReadOnly = true;
                                interaction.IsItPossibleToReschedule = interaction.IsItPossibleToRescheduleOnNewNumber = false;
                                interaction.IsItPossibleToMarkDoNotCall = interaction.IsItPossibleToSetCallResult = false;
                                ICase @case = null;
                                if (!String.IsNullOrEmpty(interaction.CaseId) && interactionManager != null)
                                {
                                    @case = interactionManager.GetCaseById(interaction.CaseId);
                                }
                                // When the case holds more than one interaction and a voice
                                // interaction in it already has the chain, the setter returns at
                                // once; the list is not built here and HasOutboundRecord keeps its
                                // earlier value.
                                if (@case != null && @case.Interactions != null && @case.Interactions.Count > 1)
                                {
                                    foreach (IInteraction caseInteraction in @case.Interactions)
                                    {
                                        if (caseInteraction is Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice
                                            && caseInteraction.HasOutboundChainRecord)
                                        {
                                            return;
                                        }
                                    }
                                }
                            }
                            else if (interaction.IsMarkedConsultation)
                            {
                                // A consultation is treated like an IM interaction: read-only with
                                // the record actions disabled.
                                ReadOnly = true;
                                interaction.IsItPossibleToReschedule = interaction.IsItPossibleToRescheduleOnNewNumber = false;
                                interaction.IsItPossibleToMarkDoNotCall = interaction.IsItPossibleToSetCallResult = false;
                                // Returning here, when the parent already owns the chain, also
                                // skips building the list and updating HasOutboundRecord.
                                if (interaction.ParentInteraction != null && interaction.ParentInteraction.HasOutboundChainRecord)
                                {
                                    return;
                                }
                            }
                        }

                        // determine the read-only state before calling DisplayRecord
                        if (!ReadOnly && OutboundOptions.Default.CampaignUnloadedCleanTimeout >= 0)
                        {
                            // A chain whose campaign name no longer resolves to a known campaign
                            // is shown read-only.
                            IWCampaign campaign = campaignManager.GetIWCampaignByName(outboundChainRecord.CampaignName);

                            if (campaign == null)
                            {
                                // no campaign
                                ReadOnly = true;
                            }
                            else if (campaign.CampaignUnloadedTime != null)
                            {
                                // Local time minus the unload time, truncated to whole minutes;
                                // for example an unload 45.7 minutes ago gives 45, which is
                                // read-only with a timeout of 30 but editable with a timeout of
                                // 60.
                                TimeSpan unloadedTime = DateTime.Now - campaign.CampaignUnloadedTime.Value;
                                // The clean timeout is in minutes, as for the removal timer in CampaignManager.
                                int unloadedTimeMinutes = (int)unloadedTime.TotalMinutes;

                                ReadOnly = (unloadedTimeMinutes >= OutboundOptions.Default.CampaignUnloadedCleanTimeout);
                            }
                        }

                        // Read-only from any source above disables the four record actions on the
                        // interaction.
                        if (ReadOnly)
                        {
                            interaction.IsItPossibleToReschedule = interaction.IsItPossibleToRescheduleOnNewNumber = false;
                            interaction.IsItPossibleToMarkDoNotCall = interaction.IsItPossibleToSetCallResult = false;
                        }

                        log.DebugFormat("OutboundChainRecord - Readonly = {0}", ReadOnly);

                        // DisplayRecord calls Clear and Add on this list, so it is created here
                        // first; the setter of ListOfCaseData does nothing when the interaction
                        // has no ViewData.
                        if (ListOfCaseData == null)
                        {
                            ListOfCaseData = new ObservableCollection<CaseData>();
                        }

                        // Only the first record the enumerator yields is displayed; the rest of
                        // the chain is requested from the service below.
                        if (outboundChainRecord.Records != null && outboundChainRecord.Records.Count > 0)
                        {
                            // get first records
                            IEnumerator<IRecord> records = outboundChainRecord.Records.GetEnumerator();
                            records.MoveNext();
                            IRecord recordInChain = records.Current;

                            if (interaction != null)
                            {
                                Torravan.Desktop.Modules.Outbound.Model.Interactions.IInteractionPullPreview interactionPullPreview
                                    = interaction as Torravan.Desktop.Modules.Outbound.Model.Interactions.IInteractionPullPreview;
                                // The pull preview's rescheduled flag is only ever raised here
                                // from false to the record's IsScheduled value, never cleared.
                                if (interactionPullPreview != null && !interactionPullPreview.IsRescheduled)
                                {
                                    interactionPullPreview.IsRescheduled = recordInChain.IsScheduled;
                                }
                                log.Debug("Set Chained Record... IsRescheduled = " + recordInChain.IsScheduled);
                            }

                            // A record without a phone number is neither stored nor displayed,
                            // since the phone number is the dictionary key.
                            if (recordInChain != null && !String.IsNullOrEmpty(recordInChain.PhoneNumber))
                            {
                                log.DebugFormat("Outbound Record phone number is {0}", recordInChain.PhoneNumber);
                                // Chained records are requested only when the chain has both an
                                // active channel and a device; the call's result is not used in
                                // this setter.
                                if (outboundChainRecord.ActiveChannel != null && outboundChainRecord.Device != null)
                                {
                                    log.Debug("Ask for chained records");
                                    outboundService.GetChainedRecords(outboundChainRecord.Device,
                                                                      recordInChain,
                                                                      null,
                                                                      "Outbound.OutboundRecord.GetChainedRecordsFail");
                                    log.Debug("Chained records have been requested to ESDK");
                                }

                                try
                                {
                                    // The dictionary insert comes before the display, so a
                                    // duplicate phone number throws here and the record is not
                                    // assigned to OutboundRecord either.
                                    outboundRecordsDictionary.Add(recordInChain.PhoneNumber, recordInChain);
                                    this.OutboundRecord = recordInChain; // Display first record on user interface
                                    log.Debug("Set OutboundChainRecord with first record in the chain... RecordHandle = " + recordInChain.RecordHandle);
                                }
                                catch (Exception err)
                                {
                                    log.Error("Exception while adding the record to the dictionary.", err);
                                }
                            }
                        }

                        // Both flags derive from the list; for example a record whose displayed
                        // fields are all hidden yields a count of zero and hides the panel
                        // content.
                        HasOutboundRecordData = IsContainingVisibleInformation = ListOfCaseData.Count > 0;

                        // Raised even when the interaction itself did not change so bindings to
                        // the interaction's case data refresh.
                        OnPropertyChanged("Interaction");   // to update Interactions.IWCaseData
                        OnPropertyChanged("ListOfCaseData");
                    }
                }

                // Runs on every assignment, including repeats of the same chain, except when the
                // preview or consultation branches returned early.
                HasOutboundRecord = (outboundChainRecord != null);
            }
        }


        /// <summary>
        /// Holds the record on screen; assigning a new one publishes its phone number into the
        /// interaction's UserData and rebuilds the field list when the interaction has not shown
        /// that record yet.
        /// </summary>
        public IRecord OutboundRecord
        {
            get { return outboundRecord; }
            set
            {
                if (outboundRecord != value)
                {
                    outboundRecord = value;
                    // Without an interaction or UserData only the field changes: nothing is stored
                    // and nothing is displayed.
                    if (interaction != null && interaction.UserData != null)
                    {
                        if (outboundRecord != null && !String.IsNullOrEmpty(outboundRecord.PhoneNumber))
                        {
                            interaction.UserData["IW_Outbound_PhoneNumber"] = outboundRecord.PhoneNumber;
                        }

                        IRecord currentOutboundRecord = null;
                        // Because the shown record is kept on the interaction, a new view model
                        // for the same interaction and record skips DisplayRecord and reuses the
                        // list already in ViewData.
                        if (interaction.UserData.ContainsKey(ViewDataKey_CurrentOutboundRecord))
                        {
                            currentOutboundRecord = interaction.UserData[ViewDataKey_CurrentOutboundRecord] as IRecord;
                        }
                        // Assigning null clears the field but leaves the previous record in
                        // UserData and the list unchanged.
                        if (outboundRecord != null && currentOutboundRecord != outboundRecord)
                        {
                            log.DebugFormat("OutboundRecordViewModel::OutboundRecord:set - Assign Record to interaction view context");

                            interaction.UserData[ViewDataKey_CurrentOutboundRecord] = outboundRecord;

                            DisplayRecord(outboundRecord);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Interaction related to the Outbound Chain Record (could not be the same as IWorkspace interaction).
        /// EspkInteraction is not provided to avoid direct ESDK access from Workspace.
        /// </summary>
        public IInteraction Interaction
        {
            get { return interaction; }
            // Order matters here: unsubscribe from the old interaction, switch, subscribe to the
            // new one, move the case-data list across, set the preview flags, then find the chain
            // record.
            set
            {
                if (interaction != value)
                {
                    // Kept so the case-data list in its ViewData can be moved to the new
                    // interaction.
                    IInteraction oldInteraction = interaction;
                    try
                    {
                        // Detaching first stops events from the previous interaction from updating
                        // this view model's list.
                        if (interaction != null)
                        {
                            interaction.InteractionEvent -= interaction_InteractionEvent;
                            interaction.PropertyChanged -= interaction_PropertyChanged;
                        }
                        interaction = value;

                        OnPropertyChanged("Interaction");   // to update Interactions.IWCaseData

                        if (interaction != null)
                        {
                            if (!String.IsNullOrEmpty(interaction.InteractionId))
                            {
                                log.DebugFormat("New interaction set: {0}", interaction.InteractionId);
                            }
                            // new main interaction:
                            // the previous bundle is finished
                            // we are playing a new bundle
                            bundle = interactionManager.GetBundleById(interaction.BundleId);

                            interaction.InteractionEvent += interaction_InteractionEvent;
                            interaction.PropertyChanged += interaction_PropertyChanged;

                            if (interaction.UserData != null)
                            {
                                // Stores this view model in the interaction's UserData under a
                                // fixed key.
                                interaction.UserData["OutboundRecordViewModel"] = this;
                                if (interaction.ViewData != null && oldInteraction != null && oldInteraction.ViewData != null
                                    && oldInteraction.ViewData.ContainsKey(ViewDataKey_ListOfRecordCaseData))
                                {
                                    // keep existing list of case data to avoid having an empty OutboundPage (case of preview call => call normal)
                                    interaction.ViewData[ViewDataKey_ListOfRecordCaseData]
                                        = oldInteraction.ViewData[ViewDataKey_ListOfRecordCaseData];
                                    // Removing the entry from the old interaction leaves exactly
                                    // one interaction owning the list.
                                    oldInteraction.ViewData.Remove(ViewDataKey_ListOfRecordCaseData);
                                }
                            }

                            // Preview kind is taken from the interaction's Type string; any other
                            // type leaves all three preview flags false.
                            IsPullPreviewRecord = (interaction.Type == "InteractionPullPreview");
                            if (IsPullPreviewRecord)
                            {
                                log.Debug("Record is a pull preview");
                            }
                            IsPushPreviewRecord = (interaction.Type == "InteractionPushPreview");
                            if (IsPushPreviewRecord)
                            {
                                log.Debug("Record is a push preview");
                            }
                            IsPreviewRecord = IsPullPreviewRecord || IsPushPreviewRecord;


                            // Lookup order for the chain: the one already held, then the
                            // interaction's cached chain, then the outbound service, then the
                            // service again with the UserData found under SharedInformation in the
                            // attached data.
                            if (OutboundChainRecord == null)
                            {
                                if (interaction.OutboundChainRecord == null)
                                {
                                    if (interaction.EntrepriseInteractionCurrent != null && interaction.EntrepriseInteractionCurrent.ActiveChannel != null
                                        && outboundService != null)
                                    {
                                        log.Debug("[.Outbound.] SetInteraction(" + interaction.InteractionId + ")... call outboundService.GetChainRecord() because OutboundChainRecord == null & interaction.OutboundChainRecord == null");
                                        // Assigning the property rather than the field runs the
                                        // whole chain setter, including read-only checks and
                                        // display.
                                        OutboundChainRecord = outboundService.GetChainRecord(interaction.EntrepriseInteractionCurrent);
                                        if (OutboundChainRecord == null)
                                        {
                                            // Check if shared user data are present
                                            KeyValueCollection sharedAttachedData = interaction.GetAllAttachedData();
                                            // The retry only happens when the attached data hold a
                                            // SharedInformation collection that itself has a
                                            // UserData collection.
                                            if (sharedAttachedData != null && sharedAttachedData.ContainsKey("SharedInformation"))
                                            {
                                                KeyValueCollection sharedInformation = sharedAttachedData["SharedInformation"] as KeyValueCollection;

                                                if (sharedInformation != null && sharedInformation.ContainsKey("UserData"))
                                                {
                                                    KeyValueCollection sharedUserData = sharedInformation["UserData"] as KeyValueCollection;
                                                    log.Debug("[.Outbound.] SetInteraction(" + interaction.InteractionId + ")... call outboundService.GetChainRecord(sharedUserData!!) again! because OutboundChainRecord == null ");
                                                    OutboundChainRecord = outboundService.GetChainRecord(interaction.EntrepriseInteractionCurrent, sharedUserData);
                                                }
                                            }
                                        }

                                        // The result is cached on the interaction even when null,
                                        // so later lookups fall back to the service again.
                                        interaction.OutboundChainRecord = outboundChainRecord;
                                    }
                                }
                                else
                                {
                                    log.Debug("[.Outbound.] SetInteraction(" + interaction.InteractionId + ")... DON'T call outboundService.GetChainRecord() because interaction.OutboundChainRecord != null");
                                    OutboundChainRecord = interaction.OutboundChainRecord;
                                }
                            }
                            else
                            {
                                log.Debug("[.Outbound.] SetInteraction(" + interaction.InteractionId + ")... DON'T call outboundService.GetChainRecord() because OutboundChainRecord != null");
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        log.Error("Exception while setting interaction", err);
                    }
                }
            }
        }

        public bool HasOutboundRecord
        {
            get { return hasOutboundRecord; }
            set
            {
                if (hasOutboundRecord != value)
                {
                    hasOutboundRecord = value;
                    OnPropertyChanged("HasOutboundRecord");
                }
            }
        }

        /// <summary>
        /// Reads and writes the list stored in the interaction's ViewData; it is null when there is
        /// no interaction, no ViewData, no stored entry, or an entry that is not an
        /// ObservableCollection.
        /// </summary>
        public IList<CaseData> ListOfCaseData
        {
            get
            {
                if (Interaction == null || Interaction.ViewData == null)
                {
                    log.DebugFormat("OutboundRecordViewModel::ListOfCaseData:get returns null [{0}]", Id);
                    return null;
                }

                if (!Interaction.ViewData.ContainsKey(ViewDataKey_ListOfRecordCaseData))
                {
                    log.DebugFormat("OutboundRecordViewModel::ListOfCaseData:get returns null [{0}]", Id);
                    return null;
                }

                log.DebugFormat("OutboundRecordViewModel::ListOfCaseData:get returns not null [{0}]", Id);

                return Interaction.ViewData[ViewDataKey_ListOfRecordCaseData] as ObservableCollection<CaseData>;
            }

            set
            {
                // Assigning without an interaction or ViewData is silently ignored and raises no
                // change notification.
                if (Interaction == null || Interaction.ViewData == null)
                {
                    return;
                }

                log.DebugFormat("OutboundRecordViewModel::ListOfCaseData:set - updated [{0}]", Id);

                Interaction.ViewData[ViewDataKey_ListOfRecordCaseData] = value;

                OnPropertyChanged("ListOfCaseData");
            }
        }

        private IList<CaseData> _ListOfAdditionalCaseData;
        /// <summary>
        /// Plain stored list with change notification; AddAdditionalCaseData and
        /// RemoveAdditionalCaseData do not touch it.
        /// </summary>
        public IList<CaseData> ListOfAdditionalCaseData
        {
            get
            {
                return _ListOfAdditionalCaseData;
            }
            set
            {
                _ListOfAdditionalCaseData = value;
                OnPropertyChanged("ListOfAdditionalCaseData");
            }
        }

        public bool HasOutboundRecordData
        {
            get { return hasOutboundRecordData; }
            set
            {
                if (value != hasOutboundRecordData)
                {
                    hasOutboundRecordData = value;
                    OnPropertyChanged("HasOutboundRecordData");
                }
            }
        }

        public bool OutboundFieldsLoading
        {
            get { return outboundFieldsLoading; }
            set
            {
                if (value != outboundFieldsLoading)
                {
                    outboundFieldsLoading = value;
                    OnPropertyChanged("OutboundFieldsLoading");
                }
            }
        }

        public bool IsContainingVisibleInformation
        {
            get { return isContainingVisibleInformation; }
            set
            {
                if (isContainingVisibleInformation != value)
                {
                    isContainingVisibleInformation = value;
                    OnPropertyChanged("IsContainingVisibleInformation");
                }
            }
        }

        public bool IsPreviewRecord
        {
            get { return isPreviewRecord; }
            set
            {
                if (value != isPreviewRecord)
                {
                    isPreviewRecord = value;
                    OnPropertyChanged("IsPreviewRecord");
                }
            }
        }

        public bool IsPushPreviewRecord
        {
            get { return isPushPreviewRecord; }
            set
            {
                if (value != isPushPreviewRecord)
                {
                    isPushPreviewRecord = value;
                    OnPropertyChanged("IsPushPreviewRecord");
                }
            }
        }

        public bool IsPullPreviewRecord
        {
            get { return isPullPreviewRecord; }
            set
            {
                if (value != isPullPreviewRecord)
                {
                    isPullPreviewRecord = value;
                    OnPropertyChanged("IsPullPreviewRecord");
                }
            }
        }

        /// <summary>
        /// True when the current enterprise interaction's UserData holds a SharedInformation
        /// collection; any exception while reading it is logged and the answer is false.
        /// </summary>
        private bool IsSharedInformation
        {
            get
            {
                if (Interaction != null && Interaction.EntrepriseInteractionCurrent != null)
                {
                    try
                    {
                        IAttributeDataManager<IDynamicAttribute> userData = interaction.EntrepriseInteractionCurrent.Data["UserData"];
                        if (userData != null)
                        {
                            IAttributeDataManager<IDynamicAttribute> sharedInformation = userData.GetElementAsCollection("SharedInformation");
                            if (sharedInformation != null)
                            {
                                return true;
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        log.Error("IsSharedInformation, Exception", err);
                    }
                }
                return false;
            }
        }

        #region Options


        /// <summary>
        /// Colour comes from the options resolved for the current interaction, so it can differ
        /// between interactions.
        /// </summary>
        public System.Windows.Media.SolidColorBrush FrameColor
        {
            get
            {
                return OutboundOptions.GetContextualInstance(Interaction).OutboundCallInformationFrameColor;
            }
        }

        public System.Windows.Media.SolidColorBrush HeaderForegroundColor
        {
            get
            {
                return OutboundOptions.GetContextualInstance(Interaction).OutboundCallInformationHeaderForegroundColor;
            }
        }

        public string Header
        {
            get
            {
                // Uses the dictionary for the current UI culture and falls back to "Call
                // Information" when no translation exists.
                LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                return dictionary.Translate("Outbound.OutboundPreview.CallInformation", "String", "Call Information", typeof(string)) as string;
            }
        }

        #endregion Options

        #endregion

        #region Fields

        /// <summary>
        /// Only redisplays when DisplayRecord flagged that fields were still loading and the loaded
        /// calling list is the shown record's list; loads of other lists are ignored.
        /// </summary>
        void outboundFields_CallingListFieldsLoaded(object sender, Torravan.Desktop.Infrastructure.EventArgs<string> e)
        {
            log.Debug("outboundFields_CallingListFieldsLoaded : calling list name = " + e.Value);
            if (OutboundFieldsLoading && this.OutboundRecord != null && e.Value == this.OutboundRecord.CallingListName)
            {
                log.Debug("outboundFields_CallingListFieldsLoaded ... calling list of the record so calls DisplayRecord !");
                DisplayRecord(this.OutboundRecord);
            }
        }

        /// <summary>
        /// Rebuilds the field list: system fields then custom fields are turned into CaseData,
        /// sorted by the calling list's field order when one is configured, and copied into
        /// ListOfCaseData; ListOfCaseData must already exist.
        /// </summary>
        private void DisplayRecord(IRecord record)
        {
            log.Debug("DisplayRecord ... recordHandle = " + record.RecordHandle);
            ListOfCaseData.Clear();
            caseDataToSort.Clear();

            // Configured names are trimmed so an entry like " phone" still matches the record key
            // "phone".
            IList<string> outboundFieldsKeyOrder = new List<string>();
            string[] fieldOrder = outboundFields.GetCallingListFieldsOrder(record.CallingListName);
            if (fieldOrder != null && fieldOrder.Length > 0)
            {
                for (int i = 0; i < fieldOrder.Length; i++)
                {
                    outboundFieldsKeyOrder.Add(fieldOrder[i].Trim());
                }
            }

            // System fields are added before custom fields, which is the order kept when no field
            // order is configured.
            AddSystemFieldsInfoForRecord(record, outboundFieldsKeyOrder);
            AddCustomFieldsInfoForRecord(record, outboundFieldsKeyOrder);

            // Set before the loading check so the panel can reflect whether anything displayable
            // was found, even if the method returns early below.
            IsContainingVisibleInformation = caseDataToSort.Count > 0;

            // check if OutboundFields is loading
            if (!OutboundOptions.Default.OutboundLoadAtStartup && record.SystemFields == null && record.CustomFields == null)
            {
                log.Debug("DisplayRecord ... OutboundFieldsLoading = true");
                OutboundFieldsLoading = true;
            }
            else
            {
                log.Debug("DisplayRecord ... OutboundFieldsLoading = false");
                OutboundFieldsLoading = false;
            }

            // The collected keys only serve the emptiness test and the log; a record with no
            // fields returns with ListOfCaseData empty and HasOutboundRecordData unchanged.
            List<string> outboundFieldsKey = new List<string>();
            if (record.SystemFields != null && record.SystemFields.Count > 0)
            {
                foreach (string key in record.SystemFields.Keys)
                {
                    outboundFieldsKey.Add(key);
                }
            }
            if (record.CustomFields != null && record.CustomFields.Count > 0)
            {
                foreach (string key in record.CustomFields.Keys)
                {
                    outboundFieldsKey.Add(key);
                }
            }
            if (outboundFieldsKey.Count == 0)
            {
                log.Debug("DisplayRecord ... outboundFieldsKey.Count = 0 !");
                return;
            }

            // Sorting uses CaseData's own comparison and only runs when an order is configured;
            // fields missing from the order carry Int32.MaxValue.
            if (fieldOrder != null && fieldOrder.Length > 0)
            {
                caseDataToSort.Sort();
            }

            foreach (CaseData caseData in caseDataToSort)
            {
                ListOfCaseData.Add(caseData);
            }

            // The explicit notifications below fire even when the values did not change, so
            // bindings always refresh after a rebuild.
            HasOutboundRecordData = IsContainingVisibleInformation = ListOfCaseData.Count > 0;

            log.Debug("DisplayRecord ... outboundFieldsKey.Count = " + outboundFieldsKey.Count);
            OnPropertyChanged("HasOutboundRecordData");
            OnPropertyChanged("IsContainingVisibleInformation");
            OnPropertyChanged("ListOfCaseData");
        }

        /// <summary>
        /// Turns each displayable system field into CaseData, choosing a display type from the
        /// field's kind; fields that are unknown, lack configuration or are hidden are skipped.
        /// </summary>
        private void AddSystemFieldsInfoForRecord(IRecord record, IList<string> orderKeys)
        {
            try
            {
                if (record.SystemFields != null && record.SystemFields.Count > 0)
                {
                    foreach (string key in record.SystemFields.Keys)
                    {
                        if (!String.IsNullOrEmpty(key))
                        {
                            log.DebugFormat("AddSystemFieldsInfoForRecord - Key = {0}", key);
                        }

                        OutboundField outboundField = outboundFields.GetOutboundField(key);
                        if (outboundField == null || outboundField.cfgField == null || !outboundField.isDisplayedField)
                        {
                            if (log.IsDebugEnabled && outboundField != null && !outboundField.isDisplayedField)
                            {
                                log.DebugFormat("AddSystemFieldsInfoForRecord - Key = {0} ... Field.isDisplayedField = false, DO NOT display it", key);
                            }
                            continue;
                        }

                        // get order of field to sort fields in the Preview Panel
                        CaseData caseData = new CaseData();
                        caseData.Key = key;
                        // Order is the field's index in the configured list; for example with
                        // order ["name", "phone"] the key "phone" gets 1 and any unlisted key gets
                        // Int32.MaxValue, while with no configured order the default Order is
                        // kept.
                        if (orderKeys != null && orderKeys.Count > 0)
                        {

                            if (orderKeys.Contains(key))
                            {
                                caseData.Order = orderKeys.IndexOf(key);
                            }
                            else
                            {
                                caseData.Order = Int32.MaxValue;
                            }
                        }

                        object o = record.SystemFields[key];

                        // Sets displayName, dataType or graphicDataType
                        string strFieldType = OutboundFieldsConversion.OutboundFieldTypeToString(outboundField.cfgField.FieldType);
                        if (String.IsNullOrEmpty(strFieldType))
                        {
                            caseData.DisplayName = key;
                        }
                        else
                        {
                            caseData.DisplayName = strFieldType;
                        }

                        // A field is editable only when it is not read-only in configuration and
                        // the agent holds the canEditRecordData task.
                        caseData.ReadOnly = (outboundField.isReadonly || !OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canEditRecordData"]);
                        caseData.AdvancedConfig = outboundField.advancedConfig;

                        switch (outboundField.cfgField.FieldType)
                        {
                            // Call and scheduled times arrive as seconds since 1970-01-01 UTC; for
                            // example 86400 becomes 1970-01-02 00:00 UTC shown in local time, and
                            // zero or less shows as an empty string.
                            case CfgFieldType.CFGFTCallTime:
                            case CfgFieldType.CFGFTScheduledTime:
                                log.DebugFormat("AddSystemFieldsInfoForRecord - Key = {0}... case CFGFTCallTime/CFGFTScheduledTime...", key);
                                if (caseData.AdvancedConfig == null)
                                {
                                    caseData.AdvancedConfig = new Dictionary<string, object>();
                                }
                                caseData.AdvancedConfig["display-type"] = "date";

                                if (o is int)
                                {
                                    try
                                    {
                                        int n = (int)o;
                                        if (n > 0)
                                        {
                                            DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                                            caseData.DataValue = date.AddSeconds(n).ToLocalTime();
                                            log.DebugFormat("AddSystemFieldsInfoForRecord - Key = {0}... case CFGFTCallTime/CFGFTScheduledTime... o is int... DataValue = {1}", key, caseData.DataValue);
                                        }
                                        else
                                        {
                                            caseData.DataValue = String.Empty;
                                            log.DebugFormat("AddSystemFieldsInfoForRecord - Key = {0}... case CFGFTCallTime/CFGFTScheduledTime... o is int but is zero... DataValue = {1}", key, caseData.DataValue);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        caseData.DataValue = cfgToCaseData.DataToGraphicData(caseData.AdvancedConfig, o.ToString());
                                        log.DebugFormat("AddSystemFieldsInfoForRecord - Key = {0}... case CFGFTCallTime/CFGFTScheduledTime... o is int but catch... DataValue = {1}", key, caseData.DataValue);
                                    }
                                }
                                else
                                {
                                    caseData.DataValue = cfgToCaseData.DataToGraphicData(caseData.AdvancedConfig, o.ToString());
                                    log.DebugFormat("AddSystemFieldsInfoForRecord - Key = {0}... case CFGFTCallTime/CFGFTScheduledTime... o is NOT int... DataValue = {1}", key, caseData.DataValue);
                                }

                                break;
                            // Daily window fields are shown with the "time" display type and
                            // passed to the converter as the raw object, not as text.
                            case CfgFieldType.CFGFTFrom:
                            case CfgFieldType.CFGFTUntil:
                                log.DebugFormat("AddSystemFieldsInfoForRecord - Key = {0}... case CFGFTFrom/CFGFTUntil...", key);
                                if (caseData.AdvancedConfig == null)
                                {
                                    caseData.AdvancedConfig = new Dictionary<string, object>();
                                }
                                caseData.AdvancedConfig["display-type"] = "time";
                                caseData.DataValue = cfgToCaseData.DataToGraphicData(caseData.AdvancedConfig, o);
                                log.DebugFormat("AddSystemFieldsInfoForRecord - Key = {0}... case CFGFTFrom/CFGFTUntil...  DataValue = {1}", key, caseData.DataValue);
                                break;
                            case CfgFieldType.CFGFTPhoneType:
                                if (caseData.AdvancedConfig == null)
                                {
                                    caseData.AdvancedConfig = new Dictionary<string, object>();
                                }
                                // Enum fields carry a list mapping each numeric value as text to
                                // its label, so the stored number (for example "2") selects the
                                // matching entry.
                                caseData.AdvancedConfig["display-type"] = "enum";

                                Dictionary<string, string> phoneTypesEnum = new Dictionary<string, string>();
                                foreach (int value in Enum.GetValues(typeof(PhoneType)))
                                {
                                    phoneTypesEnum.Add(value.ToString(), OutboundFieldsConversion.IntToPhoneTypeString(value));
                                }
                                caseData.AdvancedConfig["list"] = phoneTypesEnum;

                                caseData.DataValue = cfgToCaseData.DataToGraphicData(caseData.AdvancedConfig, o.ToString());
                                break;
                            case CfgFieldType.CFGFTRecordType:
                                if (caseData.AdvancedConfig == null)
                                {
                                    caseData.AdvancedConfig = new Dictionary<string, object>();
                                }
                                caseData.AdvancedConfig["display-type"] = "enum";

                                Dictionary<string, string> recordTypesEnum = new Dictionary<string, string>();
                                foreach (int value in Enum.GetValues(typeof(RecordType)))
                                {
                                    recordTypesEnum.Add(value.ToString(), OutboundFieldsConversion.IntToRecordTypeString(value));
                                }
                                caseData.AdvancedConfig["list"] = recordTypesEnum;

                                caseData.DataValue = cfgToCaseData.DataToGraphicData(caseData.AdvancedConfig, o.ToString());
                                break;
                            case CfgFieldType.CFGFTRecordStatus:
                                if (caseData.AdvancedConfig == null)
                                {
                                    caseData.AdvancedConfig = new Dictionary<string, object>();
                                }
                                caseData.AdvancedConfig["display-type"] = "enum";

                                Dictionary<string, string> recordStatusesEnum = new Dictionary<string, string>();
                                foreach (int value in Enum.GetValues(typeof(RecordStatus)))
                                {
                                    recordStatusesEnum.Add(value.ToString(), OutboundFieldsConversion.IntToRecordStatusString(value));
                                }
                                caseData.AdvancedConfig["list"] = recordStatusesEnum;

                                caseData.DataValue = cfgToCaseData.DataToGraphicData(caseData.AdvancedConfig, o.ToString());
                                break;
                            case CfgFieldType.CFGFTDialResult:
                                if (caseData.AdvancedConfig == null)
                                {
                                    caseData.AdvancedConfig = new Dictionary<string, object>();
                                }
                                caseData.AdvancedConfig["display-type"] = "enum";

                                Dictionary<string, string> callResultsEnum = new Dictionary<string, string>();
                                foreach (int value in Enum.GetValues(typeof(CallResult)))
                                {
                                    callResultsEnum.Add(value.ToString(), OutboundFieldsConversion.IntToCallResultString(value));
                                }
                                caseData.AdvancedConfig["list"] = callResultsEnum;

                                caseData.DataValue = cfgToCaseData.DataToGraphicData(caseData.AdvancedConfig, o.ToString());
                                break;
                            // Every other system field is converted by its data type through
                            // GetFieldInfo.
                            default:
                                GetFieldInfo(ref caseData, outboundField.cfgField, o);
                                log.DebugFormat("AddSystemFieldsInfoForRecord - Key = {0}... default... !!", key);
                                break;
                        }

                        caseDataToSort.Add(caseData);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Exception in AddSystemFieldsInfoForRecord.", e);
            }
        }

        /// <summary>
        /// Sets DataValue and the display type from the field's data type; unparsable values become
        /// read-only plain text, and null values for date, float and int leave DataValue unset.
        /// </summary>
        void GetFieldInfo(ref CaseData ord, CfgField field, object o)
        {
            log.Debug("GetFieldInfo...");
            switch (field.Type)
            {
                case CfgDataType.CFGDTDateTime:
                    if (o == null)
                    {
                        log.Debug("Can't parse a null value into a DateTime");
                        return;
                    }
                    string date = o.ToString();
                    if (ord.AdvancedConfig == null)
                    {
                        ord.AdvancedConfig = new Dictionary<string, object>();
                    }
                    ord.AdvancedConfig["display-type"] = "date";
                    ord.DataValue = cfgToCaseData.DataToGraphicData(ord.AdvancedConfig, date);
                    // A parse failure is detected when the converter returns a CustString for
                    // non-empty text; the field then becomes read-only.
                    if ((date != "" && ord.DataValue is CustString))
                    {
                        log.DebugFormat("DataToGraphicData failed to parse {0} into a DateTime, set ReadOnly = true", o);
                        ord.ReadOnly = true;
                        return;
                    }
                    break;
                case CfgDataType.CFGDTFloat:
                    if (o == null)
                    {
                        log.Debug("Can't parse a null value into a float");
                        return;
                    }
                    string strFloat = o.ToString();
                    // A configured single-character separator is swapped for the culture's decimal
                    // separator; for example with separator "," and a "." culture, "3,5" becomes
                    // "3.5" before parsing.
                    string floatSeparator = OutboundOptions.Default.OutboundFieldsFloatSeparator;
                    if (!String.IsNullOrEmpty(floatSeparator) && floatSeparator.Length == 1)
                    {
                        strFloat = strFloat.Replace(floatSeparator, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                    }
                    float f;
                    // The parse uses the current culture; on success the converted text, not the
                    // parsed float, is passed on with the "float" display type.
                    if (Single.TryParse(strFloat, out f))
                    {
                        if (ord.AdvancedConfig == null)
                        {
                            ord.AdvancedConfig = new Dictionary<string, object>();
                        }
                        ord.AdvancedConfig["display-type"] = "float";
                        ord.DataValue = cfgToCaseData.DataToGraphicData(ord.AdvancedConfig, strFloat);
                        return;
                    }

                    log.DebugFormat("Can't parse {0} into a float", o);
                    ord.ReadOnly = true;
                    ord.DataValue = cfgToCaseData.DataToGraphicData(null, o.ToString());
                    return;
                case CfgDataType.CFGDTInt:
                    // A boxed int is used directly; any other value is parsed from its text, so
                    // "42" works and "4.2" becomes read-only text.
                    if (o is Int32)
                    {
                        if (ord.AdvancedConfig == null)
                        {
                            ord.AdvancedConfig = new Dictionary<string, object>();
                        }
                        ord.AdvancedConfig["display-type"] = "int";
                        ord.DataValue = cfgToCaseData.DataToGraphicData(ord.AdvancedConfig, o);
                        return;
                    }
                    else
                    {
                        if (o == null)
                        {
                            log.Debug("Can't parse a null value into an integer");
                            return;
                        }
                        int i;
                        if (Int32.TryParse(o.ToString(), out i))
                        {
                            if (ord.AdvancedConfig == null)
                            {
                                ord.AdvancedConfig = new Dictionary<string, object>();
                            }
                            ord.AdvancedConfig["display-type"] = "int";
                            ord.DataValue = cfgToCaseData.DataToGraphicData(ord.AdvancedConfig, i);
                            return;
                        }

                        log.DebugFormat("Can't parse {0} into an integer", o);
                        ord.ReadOnly = true;
                        ord.DataValue = cfgToCaseData.DataToGraphicData(null, o.ToString());
                        return;
                    }
                case CfgDataType.CFGDTChar:
                case CfgDataType.CFGDTVarChar:
                    if (ord.AdvancedConfig == null)
                    {
                        ord.AdvancedConfig = new Dictionary<string, object>();
                    }
                    // A display type already set in the field's advanced configuration is kept;
                    // only a missing one defaults to "string", and the configured field length
                    // becomes the maximum length.
                    if (!ord.AdvancedConfig.ContainsKey("display-type"))
                    {
                        ord.AdvancedConfig["display-type"] = "string";
                    }
                    ord.AdvancedConfig["string.max-length"] = field.Length;
                    ord.DataValue = cfgToCaseData.DataToGraphicData(ord.AdvancedConfig, o.ToString());
                    return;
                default:
                    ord.DataValue = cfgToCaseData.DataToGraphicData(null, o.ToString());
                    return;
            }
        }

        /// <summary>
        /// Builds CaseData for displayable custom fields; unlike system fields the display name
        /// comes straight from the field configuration and every value goes through GetFieldInfo.
        /// </summary>
        private void AddCustomFieldsInfoForRecord(IRecord record, IList<string> orderKeys)
        {
            try
            {
                if (record.CustomFields != null && record.CustomFields.Count > 0)
                {
                    foreach (string key in record.CustomFields.Keys)
                    {
                        if (!String.IsNullOrEmpty(key))
                        {
                            log.DebugFormat("AddCustomFieldsInfoForRecord - Key = {0}, Value = {1}",
                                key,
                                record.CustomFields[key]);
                        }

                        OutboundField outboundField = outboundFields.GetOutboundField(key);
                        if (outboundField == null || outboundField.cfgField == null || !outboundField.isDisplayedField)
                        {
                            if (log.IsDebugEnabled && outboundField != null && !outboundField.isDisplayedField)
                            {
                                log.DebugFormat("AddCustomFieldsInfoForRecord - Key = {0} ... Field.isDisplayedField = false, DO NOT display it", key);
                            }
                            continue;
                        }

                        // fills current record informations (always dynamic)
                        // get order of field to sort fields in the Preview Panel
                        CaseData caseData = new CaseData();

                        caseData.Key = key;

                        if (orderKeys != null && orderKeys.Count > 0)
                        {
                            if (orderKeys.Contains(key))
                            {
                                caseData.Order = orderKeys.IndexOf(key);
                            }
                            else
                            {
                                caseData.Order = Int32.MaxValue;
                            }
                        }

                        caseData.ReadOnly = (outboundField.isReadonly || !OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canEditRecordData"]);
                        caseData.DisplayName = outboundField.displayName;
                        caseData.AdvancedConfig = outboundField.advancedConfig;
                        GetFieldInfo(ref caseData, outboundField.cfgField, record.CustomFields[key]);

                        caseDataToSort.Add(caseData);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Exception in AddCustomFieldsForRecord.", e);
            }
        }

        #endregion

        #region Event handlers

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// This method is used to catch Preview Events which contain Outbound information AND User Data
        /// It is not appropriate for non-Preview Voice events because they do not contain Outbound informations
        /// So, it works upon this fact:
        /// If we don't have Outbound information (OutboundChainRecord == null)
        /// but we GetChainRecord and the result is not null,
        /// so that means that the CURRENT event Contains Outbound information
        /// So we could use Data["UserData"] to update the OutboundRecord object associated with this ViewModel OutboundChainRecord
        /// The Generic Preview View is using this OutboundRecord to display RecordInformation from it ;o)
        /// </summary>
        /// <param name="sender">Sender of the event. Should be the ESDK interaction related to the event</param>
        /// <param name="e">The InteractionEventArgs with the EventInfo structures.</param>
        private void interaction_InteractionEvent(object sender, InteractionEventArgs e)
        {
            // Invoke UI thread...
            if (Application.Current != null && Application.Current.Dispatcher != null
                && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                    new EventHandler<InteractionEventArgs>(interaction_InteractionEvent), sender, e);
                return;
            }

            // A chain can first appear on a later interaction event; this late lookup then runs
            // the whole chain setter.
            if (OutboundChainRecord == null && outboundService != null
                    && interaction != null && interaction.EntrepriseInteractionCurrent != null)
            {
                log.Debug("[.Outbound.] SetInteraction(" + interaction.InteractionId + ")... calls outboundService.GetChainRecord() for ASM mode ");
                OutboundChainRecord = outboundService.GetChainRecord(interaction.EntrepriseInteractionCurrent);

                // To refresh Runtime OutboundChainRecord cache
                interaction.OutboundChainRecord = OutboundChainRecord;

                if (OutboundChainRecord != null)
                {
                    // Each action is allowed only when its task is granted and the record is not
                    // read-only.
                    interaction.IsItPossibleToMarkDoNotCall = (OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canMarkDoNotCall"] && !ReadOnly);
                    interaction.IsItPossibleToSetCallResult = (OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canSetCallResult"] && !ReadOnly);
                    interaction.IsItPossibleToReschedule = (OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canReschedule"] && !ReadOnly);
                    interaction.IsItPossibleToRescheduleOnNewNumber = (OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canRescheduleOnNewNumber"] && !ReadOnly);
                }
            }

            IInteraction switchedInteraction = sender as IInteraction;
            // Catch Interaction events to update Case Data in case of attached data changes
            if (switchedInteraction != null)
            {
                // InteractionEventStatus.EventAttachedDataChanged
                if ((e.ESDKInteraction.Header.CurrentContext.Reason & Torravan.Enterprise.Model.ComponentModel.BrokerActionReasonFlag.KVChanged)
                     == Torravan.Enterprise.Model.ComponentModel.BrokerActionReasonFlag.KVChanged)
                {
                    log.Debug("interaction_InteractionEvent... EventAttachedDataChanged... to update corresponding Record Information when attached data are changed");

                    IAttributeDataManager<IDynamicAttribute> userData = e.ESDKInteraction.Body.Data["UserData"];
                    if (userData == null)
                    {
                        // nothing to do, current interaction event contains no attached data
                        return;
                    }

                    if (ListOfCaseData != null && ListOfCaseData.Count > 0)
                    {
                        foreach (CaseData caseData in ListOfCaseData)
                        {
                            if (userData.ContainsKey(caseData.Key))
                            {
                                object newValue = userData.GetElementAsObject(caseData.Key);
                                // Values are compared as strings, so an int 5 and the text "5"
                                // count as equal and trigger no update.
                                if (Convert.ToString(caseData.DataValue) != Convert.ToString(newValue))
                                {
                                    log.Debug("interaction_InteractionEvent... caseData.DataValue != newValue : "
                                              + caseData.DataValue + " != " + newValue);
                                    CaseData caseDataUpdated = new CaseData(true)
                                    {
                                        Key = caseData.Key,
                                        DataValue = newValue
                                    };
                                    // The list entry is updated before saving because
                                    // saveUpdateCaseData takes the new value from the list, not
                                    // from the passed CaseData; passing false keeps the change
                                    // from being sent back as attached data.
                                    caseData.DataValue = newValue;
                                    // caseData.DataValue is updated to avoid updating again with the same data (useless SetAttachedData requests and numerous requests for updating Outbound Record)
                                    saveUpdateCaseData(caseDataUpdated, false);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is used to catch non-Preview Events which contain User Data
        /// WARNING: Preview Events is catched by a ViewModel AND WITH Interaction_InteractionEvent handler
        /// WARNING: if any business logic needed to synchronize Preview and Voice, remind this aspect !
        /// It is not appropriate for Preview Voice events because they do ALSO contain Outbound informations
        /// In this case, Interaction_InteractionEvent intercepts the event.
        /// </summary>
        /// <param name="sender">Sender of the event. Should be the Workspace interaction related to the event</param>
        /// <param name="e">The PropertyChangedEventArgs.</param>
        void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only preview interactions carry their own record; for other interaction types the
            // notification is logged and ignored.
            if (e.PropertyName == "OutboundRecord")
            {
                IInteractionPreview interactionPreview = interaction as IInteractionPreview;
                if (interactionPreview != null)
                {
                    this.OutboundRecord = interactionPreview.OutboundRecord;
                    log.Debug("interaction_PropertyChanged... PropertyName = OutboundRecord AND interaction is IInteractionPreview... update OutboundRecord of this Model RecordHandle = " + this.OutboundRecord.RecordHandle);
                }
                else
                {
                    log.Debug("interaction_PropertyChanged... PropertyName = OutboundRecord BUT interaction is not IInteractionPreview... do not update OutboundRecord of this Model");
                }
            }

            // UserData changes are matched against the list by key, as in the event handler, but
            // values come from the interaction's full attached data.
            if (e.PropertyName == "UserData")
            {
                log.Debug("interaction_PropertyChanged... PropertyName = UserData... to update corresponding Record Information when attached data are changed when voice interaction is Idle!");

                IInteraction switchedInteraction = sender as IInteraction;
                if (switchedInteraction == null)
                {
                    return;
                }

                KeyValueCollection allAttachedData = switchedInteraction.GetAllAttachedData();
                if (allAttachedData == null || allAttachedData.Count == 0)
                {
                    return;
                }

                if (ListOfCaseData != null && ListOfCaseData.Count > 0)
                {
                    foreach (CaseData caseData in ListOfCaseData)
                    {
                        if (allAttachedData.ContainsKey(caseData.Key))
                        {
                            object newValue = allAttachedData[caseData.Key];
                            if (Convert.ToString(caseData.DataValue) != Convert.ToString(newValue))
                            {
                                CaseData caseDataUpdated = new CaseData(true)
                                {
                                    Key = caseData.Key,
                                    DataValue = newValue
                                };
                                caseData.DataValue = newValue;
                                // caseData.DataValue is updated to avoid updating again with the same data (useless SetAttachedData requests and numerous requests for updating Outbound Record)
                                saveUpdateCaseData(caseDataUpdated, false);
                            }
                        }
                    }
                }
            }

            // ReadOnly depends on IsRestoring, so a change there must raise ReadOnly too.
            if (e.PropertyName == "IsRestoring")
            {
                OnPropertyChanged("ReadOnly");
            }
        }

        #endregion

        #region IGenericDataViewModel Members

        static int idNum = 0;
        static object idNumLock = new object();
        /// <summary>
        /// The lock keeps ids distinct when view models are created on several threads; the first
        /// id handed out is 0.
        /// </summary>
        static int GetUniqueId()
        {
            int tempId;

            lock (idNumLock)
            {
                tempId = idNum++;
            }

            return tempId;
        }

        /// <summary>
        /// The field initializer runs for each instance before the constructor body, so Id is set
        /// even if the constructor throws later.
        /// </summary>
        private int id = GetUniqueId();

        public int Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// While the interaction is restoring the property reports true without changing the stored
        /// flag; the setter notifies only when the stored flag changes.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                if (Interaction != null && Interaction.IsRestoring)
                {
                    return true;
                }
                return isReadOnly;
            }
            set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    OnPropertyChanged("ReadOnly");
                }
            }
        }

        public void RefreshListOfCaseData()
        {
            OnPropertyChanged("ListOfCaseData");
        }


        /// <summary>
        /// Additional case data are not supported by this view model; both methods do nothing.
        /// </summary>
        public void AddAdditionalCaseData(CaseData caseData)
        {
            // not managed
        }

        public void RemoveAdditionalCaseData(CaseData caseData)
        {
            // not managed
        }

        /// <summary>
        /// User edits go through here, so changes are also written as attached data to the
        /// interaction.
        /// </summary>
        public void SaveUpdateCaseData(CaseData caseDataUpdated)
        {
            saveUpdateCaseData(caseDataUpdated, true);
        }

        /// <summary>
        /// With a keyed CaseData only that field is saved; with null or an empty key every editable
        /// field in the list is saved. Values go to the record's system fields when the key is
        /// there, otherwise its custom fields.
        /// </summary>
        public void saveUpdateCaseData(CaseData caseDataUpdated, bool callSetAttachedData)
        {
            log.Debug("SaveUpdateCaseData");

            if (ListOfCaseData == null)
                return; // nothing to save

            if (caseDataUpdated != null && !String.IsNullOrEmpty(caseDataUpdated.Key))
            { // single field update
                log.Debug("SaveUpdateCaseData... !string.IsNullOrEmpty(caseDataUpdated.Key) key = " + caseDataUpdated.Key);
                object newValue = null;
                // find corresponding CaseData
                foreach (CaseData caseData in ListOfCaseData)
                {
                    if (caseData.Key == caseDataUpdated.Key)
                    {
                        SelectFromList selectFromList = caseData.DataValue as SelectFromList;
                        if (selectFromList != null)
                        {
                            newValue = selectFromList.SelectedId;
                            break;
                        }
                        newValue = caseData.DataValue;
                        break;
                    }
                }

                try
                {
                    if (outboundRecord != null && newValue != null)
                    {
                        // A key found in both field sets is treated as a system field.
                        if (outboundRecord.SystemFields != null && outboundRecord.SystemFields.ContainsKey(caseDataUpdated.Key))
                        {
                            log.Debug("SaveUpdateCaseData... calls SetSystemFieldValue with newValue = " + newValue);
                            SetSystemFieldValue(caseDataUpdated.Key, newValue, callSetAttachedData);
                        }
                        else if (outboundRecord.CustomFields != null && outboundRecord.CustomFields.ContainsKey(caseDataUpdated.Key))
                        {
                            log.Debug("SaveUpdateCaseData... calls SetCustomFieldValue with newValue = " + newValue);
                            SetCustomFieldValue(caseDataUpdated.Key, newValue, callSetAttachedData);
                        }

                        // The ViewData mirror takes the passed CaseData's value, which can differ
                        // from the value written to the record for list selections.
                        updateInteractionViewDataDictionary(ViewDataKey_RecordInfoPefix + caseDataUpdated.Key, caseDataUpdated.DataValue);
                    }
                }
                catch (Exception err)
                {
                    log.Error("Exception in SaveUpdateCaseData", err);
                }
            }
            else
            { // all field update
                log.Debug("SaveUpdateCaseData... ELSE ");
                KeyValueCollection keyValuePairs = new KeyValueCollection();
                foreach (CaseData caseData in ListOfCaseData)
                {
                    log.Debug("SaveUpdateCaseData... ELSE... key = " + caseData.Key);
                    keyValuePairs[caseData.Key] = caseData.DataValue;
                    // Read-only fields are skipped in the full save; each field has its own try so
                    // one failure does not stop the rest.
                    if (!caseData.ReadOnly)
                    {
                        object newValue = "";
                        SelectFromList selectFromList = caseData.DataValue as SelectFromList;
                        if (selectFromList != null)
                        {
                            newValue = selectFromList.SelectedId;
                        }
                        else
                        {
                            newValue = caseData.DataValue;
                        }

                        try
                        {
                            if (outboundRecord != null && newValue != null)
                            {
                                if (outboundRecord.SystemFields != null && outboundRecord.SystemFields.ContainsKey(caseData.Key))
                                {
                                    log.Debug("SaveUpdateCaseData... calls SetSystemFieldValue with newValue = " + newValue);
                                    SetSystemFieldValue(caseData.Key, newValue, callSetAttachedData);
                                }
                                else if (outboundRecord.CustomFields != null && outboundRecord.CustomFields.ContainsKey(caseData.Key))
                                {
                                    log.Debug("SaveUpdateCaseData... calls SetCustomFieldValue with newValue = " + newValue);
                                    SetCustomFieldValue(caseData.Key, newValue, callSetAttachedData);
                                }

                                updateInteractionViewDataDictionary(ViewDataKey_RecordInfoPefix + caseData.Key, caseData.DataValue);
                            }
                        }
                        catch (Exception err)
                        {
                            log.Error("Exception 2 in SaveUpdateCaseData", err);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The editor's current value is stored as text, with null becoming an empty string.
        /// </summary>
        public void SetEditableCurrentValue(Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData caseData, object value)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("OutboundRecordViewModel::SetEditableCurrentValue: {0}={1} [vmid={2},cdid={3}]", caseData.Key, value, Id, caseData.Id);
            }

            caseData.GraphicDataValue = value != null ? value.ToString() : "";
        }

        /// <summary>
        /// Validation is delegated to the helper; with no list there is nothing to check and the
        /// result is true.
        /// </summary>
        public bool IsCaseDataListValid()
        {
            if (ListOfCaseData != null)
            {
                bool isValid = caseDataHelper.IsCaseDataListValid(new[] { ListOfCaseData });
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("OutboundRecordViewModel::IsCaseDataListValid: {0}", isValid);
                }
                if (!isValid)
                {
                    return false;
                }
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("OutboundRecordViewModel::IsCaseDataListValid: nothing to check: true");
            }
            return true;
        }

        public void DiscardEditedValues()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("OutboundRecordViewModel::DiscardEditedValues");
            }
            caseDataHelper.DiscardEditedValues(new[] { ListOfCaseData });
        }

        /// <summary>
        /// Converts an edited system-field value into the record's stored form before writing it:
        /// times to seconds, daily windows to seconds of the day, floats to the configured
        /// separator; a value that cannot be converted is not written.
        /// </summary>
        private void SetSystemFieldValue(string key, object newValue, bool callSetAttachedData)
        {
            log.Debug("SetSystemFieldValue...");
            OutboundField outboundField = outboundFields.GetOutboundField(key);
            if (outboundField == null || outboundField.cfgField == null)
            {
                return;
            }

            object value = newValue;
            switch (outboundField.cfgField.FieldType)
            {
                // These field kinds are stored as given, with no conversion.
                case CfgFieldType.CFGFTPhoneType:
                case CfgFieldType.CFGFTRecordType:
                case CfgFieldType.CFGFTRecordStatus:
                case CfgFieldType.CFGFTDialResult:
                case CfgFieldType.CFGFTPhone:
                case CfgFieldType.CFGFTProcessed:
                case CfgFieldType.CFGFTNumberOfAttempts:
                    break;
                case CfgFieldType.CFGFTCallTime:
                case CfgFieldType.CFGFTScheduledTime:
                    try
                    {
                        interaction.GetAllAttachedData(); // needed for specific exception case, doesn't work without (addon calls must be implemented)
                        // The "G" pattern in the current culture must match the edited text
                        // exactly; the local time is turned into whole seconds since 1970-01-01
                        // UTC, for example 1970-01-02 00:00 UTC gives 86400.
                        DateTime local = DateTime.ParseExact(newValue.ToString(),
                                                             "G",
                                                             System.Threading.Thread.CurrentThread.CurrentCulture);
                        DateTime utc0 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        long nLocal = local.ToUniversalTime().Ticks;
                        long nUtc0 = utc0.Ticks;

                        value = (int)((nLocal - nUtc0) / TimeSpan.TicksPerSecond);
                    }
                    catch (Exception e)
                    {
                        log.ErrorFormat("SetSystemFieldValue. Can't parse '" + newValue + "' as a DateTime", e);
                        return;
                    }
                    break;
                case CfgFieldType.CFGFTFrom:
                case CfgFieldType.CFGFTUntil:
                    log.Debug("SetSystemFieldValue... case CFGFTFrom/CFGFTUntil...");

                    try
                    {
                        string strTime = newValue.ToString();
                        // Text "HH:mm" becomes seconds of the day; for example "08:30" gives
                        // 8*3600+30*60 = 30600, while "24:00" or "8:75" fail the range check and
                        // nothing is written.
                        int pos = strTime.IndexOf(":");
                        if (pos != -1 && pos < strTime.Length)
                        {
                            log.Debug("SetSystemFieldValue... case CFGFTFrom/CFGFTUntil... new value is a string containing ':'... get mn and hr to set in as an integer (in sec) ");
                            // A colon at the end, as in "8:", leaves empty minutes, Int32.Parse
                            // throws and the catch below returns without writing.
                            int hr = Int32.Parse(strTime.Substring(0, pos));
                            int mn = Int32.Parse(strTime.Substring(pos + 1, strTime.Length - pos - 1));

                            if (0 <= hr && hr < 24 && 0 <= mn && mn < 60)
                            {
                                value = hr * 3600 + mn * 60;
                                if (outboundField.cfgField.FieldType == CfgFieldType.CFGFTFrom && outboundField.cfgField.FieldType != null)
                                {
                                    outboundRecord.DailyFrom = (int)(value);
                                }
                                if (outboundField.cfgField.FieldType == CfgFieldType.CFGFTUntil && outboundField.cfgField.FieldType != null)
                                {
                                    outboundRecord.DailyUntil = (int)(value);
                                }
                            }
                            else
                            {
                                log.Debug("SetSystemFieldValue... case CFGFTFrom/CFGFTUntil... new value is a string containing ':'... but hours and mn found are not in a good time format... return without doing anything !");
                                return;
                            }
                        }
                        else if (newValue is Int32)
                        {
                            int hr = (int)(newValue) / 3600;
                            int mn = ((int)(newValue) % 3600) / 60;
                            log.Debug("SetSystemFieldValue... case CFGFTFrom/CFGFTUntil... new value is NOT a string containing ':'... but an integer, use it without conversion ! ");
                            if (outboundField.cfgField.FieldType == CfgFieldType.CFGFTFrom && outboundField.cfgField.FieldType != null)
                            {
                                outboundRecord.DailyFrom = (int)(newValue);
                            }
                            if (outboundField.cfgField.FieldType == CfgFieldType.CFGFTUntil && outboundField.cfgField.FieldType != null)
                            {
                                outboundRecord.DailyUntil = (int)(newValue);
                            }
                        }
                        else
                        {
                            log.Debug("SetSystemFieldValue... case CFGFTFrom/CFGFTUntil... new value is NOT a string containing ':' NOR an Interger... return without doing anything !");
                            return;
                        }
                    }
                    catch (Exception e)
                    {
                        log.ErrorFormat("SetSystemFieldValue. Can't parse {0} as an integer : {1}", newValue, e);
                        return;
                    }
                    break;
            }

            try
            {
                if (outboundField.cfgField.Type == CfgDataType.CFGDTFloat && value != null)
                {
                    value = UpdateFloatToDatabaseFormat(value);
                }
                // The converted value goes into both the system fields and the record's UserData.
                outboundRecord.SystemFields[key] = value;
                outboundRecord.UserData[key] = value;

                if (callSetAttachedData)
                {
                    // Attached data go to the bundle's main interaction when one exists, otherwise
                    // to the current interaction.
                    if (bundle != null && bundle.MainInteraction != null)
                    {
                        bundle.MainInteraction.SetAttachedData(key, value);
                    }
                    else if (interaction != null)
                    {
                        interaction.SetAttachedData(key, value);
                    }
                    log.DebugFormat("SetAttachedData: Key={0},Value={1}", key, value);
                }
            }
            catch (Exception e)
            {
                log.ErrorFormat("SetSystemFieldValue. Exception while setting {0} value to key {1}. Exception is {2}", value, key, e);
            }
        }

        /// <summary>
        /// Custom fields get no conversion other than the float separator; the value is written
        /// even when the key has no field configuration.
        /// </summary>
        private void SetCustomFieldValue(string key, object newValue, bool callSetAttachedData)
        {
            try
            {
                OutboundField outboundField = outboundFields.GetOutboundField(key);
                if (outboundField != null && outboundField.cfgField != null)
                {
                    if (outboundField.cfgField.Type == CfgDataType.CFGDTFloat && newValue != null)
                    {
                        newValue = UpdateFloatToDatabaseFormat(newValue);
                    }
                }

                outboundRecord.CustomFields[key] = newValue;
                outboundRecord.UserData[key] = newValue;
                log.DebugFormat("outboundRecord.CustomFields[{0}] ={1}",
                    key,
                    newValue);

                if (callSetAttachedData)
                {
                    if (bundle != null && bundle.MainInteraction != null)
                    {
                        bundle.MainInteraction.SetAttachedData(key, newValue);
                    }
                    else if (interaction != null)
                    {
                        interaction.SetAttachedData(key, newValue);
                    }
                    log.DebugFormat("SetAttachedData: Key={0},Value={1}", key, newValue);
                }
            }
            catch
            {
                log.ErrorFormat("SetCustomFieldValue. Exception while setting {0} value to key {1}.",
                    newValue,
                    key);
            }
        }

        /// <summary>
        /// Reverses the separator swap done in GetFieldInfo; for example with separator "," and a
        /// "." culture "3.5" becomes "3,5". Without a valid one-character separator the original
        /// object is returned unchanged.
        /// </summary>
        object UpdateFloatToDatabaseFormat(object obj)
        {
            string floatStr = obj.ToString();
            string floatSeparator = OutboundOptions.Default.OutboundFieldsFloatSeparator;
            if (!String.IsNullOrEmpty(floatSeparator) && floatSeparator.Length == 1)
            {
                if (floatStr != null)
                {
                    return floatStr.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, floatSeparator);
                }
            }

            return obj;
        }

        /// <summary>
        /// The result sent becomes null when the task is not granted, when the selection equals the
        /// record's current result, or when it is UNKNOWN; otherwise the selection is used.
        /// OutboundRecord must be set.
        /// </summary>
        public void SetCallResult(CallResult? selectedCallResult)
        {
            CallResult? callResult = null;

            if (OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canSetCallResult"])
            {
                if (OutboundRecord.CallResult == selectedCallResult)
                {
                    log.Debug("[.Outbound.] SetCallResult... CanSetCallResult is granted but selected value ( = " + selectedCallResult + ") is the same as record value so set it to NULL to not have it in RecordProcessed request!");
                }
                else
                {
                    log.Debug("[.Outbound.] SetCallResult... CanSetCallResult is granted and selected value ( = " + selectedCallResult + ") is not the same as record value ( = " + OutboundRecord.CallResult + ") so use it as call result.");
                    callResult = selectedCallResult;
                }
            }
            else
            {
                log.Debug("[.Outbound.] SetCallResult... CanSetCallResult is NOT granted so set it to NULL to not have it in RecordProcessed request! ");
            }

            if (callResult == CallResult.UNKNOWN)
            {
                log.Debug("[.Outbound.] SetCallResult... CallResult to set is Unknown, so set it to NULL to not have it in RecordProcessed request!");
                callResult = null;
            }
            else
            {
                log.Debug("[.Outbound.] SetCallResult... CallResult to set is NOT Unknown, set it to  : " + callResult);
            }

            try
            {
                if (this.OutboundRecord.SystemFields != null)
                {
                    // Only the first system field of the dial-result kind receives the value.
                    foreach (string key in this.OutboundRecord.SystemFields.Keys)
                    {
                        OutboundField outboundField = outboundFields.GetOutboundField(key);
                        if (outboundField != null && outboundField.cfgField != null)
                        {
                            if (outboundField.cfgField.FieldType == CfgFieldType.CFGFTDialResult)
                            {
                                this.OutboundRecord.SystemFields[key] = callResult;
                                log.Debug("[.Outbound.] SetCallResult... OutboundRecord.SystemFields[" + key + "] = " + callResult);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Exception in SetCallResult", e);
            }

            log.Debug("[.Outbound.] SetCallResult... OutboundRecord.CallResult = " + callResult);
            OutboundRecord.CallResult = callResult;
        }

        /// <summary>
        /// Drops the first scheduled-time field whose value is 0 so it is not sent with the record;
        /// removal waits until after the loop because the dictionary cannot change while being
        /// enumerated.
        /// </summary>
        private void RemoveUnneededScheduledTime(IRecord record)
        {
            try
            {
                log.Debug("RemoveUnneededScheduledTime");
                if (record.SystemFields != null)
                {
                    bool unneededScheduledTimeFound = false;
                    string unneededScheduledTimeKey = "";

                    foreach (string key in record.SystemFields.Keys)
                    {
                        OutboundField outboundField = outboundFields.GetOutboundField(key);
                        if (outboundField != null && outboundField.cfgField != null)
                        {
                            // The cast requires an int; any other value type throws and is caught,
                            // leaving the fields unchanged.
                            if (outboundField.cfgField.FieldType == CfgFieldType.CFGFTScheduledTime
                                && ((int)record.SystemFields[key]) == 0)
                            {
                                unneededScheduledTimeFound = true;
                                unneededScheduledTimeKey = key;
                                break;
                            }
                        }
                    }
                    if (unneededScheduledTimeFound)
                    {
                        record.SystemFields.Remove(unneededScheduledTimeKey);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("Exception in SetCallResult", e);
            }
        }

        /// <summary>
        /// Returns false only when the stored flag is read-only, prerequisites are missing or an
        /// exception occurs; an error reply still returns true after publishing an alert.
        /// </summary>
        public bool UpdateRecord(Torravan.Enterprise.Model.Interaction.IRecord rescheduledRecord)
        {
            log.Debug("UpdateRecord");
            try
            {
                if (isReadOnly)
                {
                    log.Debug("Record is read only. Don't update it");
                    return false;
                }

                // No rescheduled record, or the same object as the shown record, needs no separate
                // update because MarkProcessedOutboundChain sends it.
                if (rescheduledRecord == null || rescheduledRecord == this.OutboundRecord)
                {
                    log.Debug("Do not Update Record... (RescheduledRecord == null || rescheduledRecord == current Record)... it will be done through MarkProcessed");
                    return true;
                }

                if (outboundService == null || this.OutboundRecord == null || OutboundChainRecord == null)
                {
                    log.Error("Outbound Service or OutboundRecord or OutboundChainRecord is null. Can't update the outbound record");
                    return false;
                }

                log.Debug("UpdateRecord... RescheduledRecord != current Record");
                IEnvelope<IChainRecord> envelope = outboundService.UpdateRecord(OutboundChainRecord.Device,
                                                                               rescheduledRecord,
                                                                               null, // no parameters
                                                                               null, // no routing point
                                                                               30000);
                if (envelope != null && envelope.Header != null && envelope.Header.CurrentContext != null
                    && envelope.Header.CurrentContext.ContextState == Torravan.Enterprise.Model.Interaction.ContextStateType.Error)
                {
                    log.Debug("OutboundService.UpdateRecord ERROR: " + envelope.Header.Message);
                    eventAggregator.GetEvent<AlertEvent>()
                                   .Publish(new AlertWarning(AlertSection.Public)
                                   {
                                       Id = "Outbound.OutboundRecord.UpdateRecordFail",
                                       Target = "Text",
                                       Parameters = new object[]
                                       {
                                           OCSErrors.GetErrorMessage(envelope.Header.State, envelope.Header.Message)
                                       }
                                   });
                }

                return true;
            }
            catch (Exception e)
            {
                log.Error("Exception in UpdateRecord", e);
                return false;
            }
        }

        /// <summary>
        /// Adds a GSW_TREATMENT system field when the configured treatment mode is personal or
        /// campaign, matched without regard to case; for example "Campaign" becomes
        /// "RecordTreatCampaign". Other modes add nothing.
        /// </summary>
        private void SetTreatment(IRecord record)
        {
            OutboundOptions newOutboundOptions = null;
            // Options come from the bundle's main interaction when its contextual configuration
            // has any keys, otherwise from the defaults.
            if (bundle != null && bundle.MainInteraction != null
                && bundle.MainInteraction.ContextualConfigManager != null
                && bundle.MainInteraction.ContextualConfigManager.AllKeys != null
                && bundle.MainInteraction.ContextualConfigManager.AllKeys.Length > 0)
            {
                newOutboundOptions = OutboundOptions.CreateNewInstance(bundle.MainInteraction.ContextualConfigManager);
            }
            if (newOutboundOptions == null)
            {
                newOutboundOptions = OutboundOptions.Default;
            }
            string treatmentMode = newOutboundOptions.OutboundTreatmentMode;
            log.DebugFormat("Configured treatment mode is {0}", treatmentMode);

            treatmentMode = treatmentMode.ToLower();
            if (treatmentMode == "personal")
            {
                treatmentMode = "RecordTreatPersonal";
            }
            else if (treatmentMode == "campaign")
            {
                treatmentMode = "RecordTreatCampaign";
            }
            if (treatmentMode == "RecordTreatPersonal" || treatmentMode == "RecordTreatCampaign")
            {
                if (record != null)
                {
                    // The record gets a system-field dictionary when it has none so the treatment
                    // key can be added.
                    if (record.SystemFields == null)
                    {
                        record.SystemFields = new Dictionary<string, object>();
                    }

                    log.DebugFormat("A treatment {0} will be applied to the record", treatmentMode);
                    record.SystemFields["GSW_TREATMENT"] = treatmentMode;
                    log.DebugFormat("Key {0} with value {1} is added to the system fields of the record",
                        "GSW_TREATMENT", treatmentMode);
                    return;
                }
            }
            log.Debug("Treatment not personal nor campaign so no treatment applied");
        }

        /// <summary>
        /// Mark processed Outbound Chain
        /// It is used if rescheduleBtn
        /// NOTE: No IsReadOnly condition for this method to be able to reschedule an Obsolete Chain
        /// </summary>
        public bool MarkProcessedOutboundChain(IRecord rescheduledRecord, bool? rescheduleError)
        {
            // Without an interaction or command name the record is sent with no enterprise
            // interaction.
            return MarkProcessedOutboundChain(rescheduledRecord, rescheduleError, null);
        }

        public bool MarkProcessedOutboundChain(IRecord rescheduledRecord, bool? rescheduleError, string chainOfCommandName)
        {
            return MarkProcessedOutboundChain(null, rescheduledRecord, rescheduleError, chainOfCommandName);
        }

        /// <summary>
        /// Sends the shown record as processed; returns false when read-only, when prerequisites
        /// are missing, when an exception occurs, or when the step is left to the voice
        /// interaction; an error reply still returns true.
        /// </summary>
        public bool MarkProcessedOutboundChain(IInteraction ixn, IRecord rescheduledRecord, bool? rescheduleError, string chainOfCommandName)
        {
            log.Debug("MarkProcessedOutboundChain");
            try
            {
                if (isReadOnly)
                {
                    log.Debug("Record is read only. Don't mark it processed");
                    return false;
                }

                if (rescheduledRecord != null)
                {
                    log.Debug("[.Outbound.] MarkProcessedOutboundChain... rescheduledRecord: " + rescheduledRecord.RecordHandle);
                }

                IRecord recordToProcessed = this.OutboundRecord;
                // Treatment is applied only when the record was neither rescheduled nor marked
                // with a reschedule error; a non-null error flag, even false, counts as the
                // rescheduled path.
                if (rescheduledRecord == null && !rescheduleError.HasValue)
                {
                    log.Debug("[.Outbound.] Record is not rescheduled (Nor Rescheduled Error). So, we could look for a possible configured treatment");
                    if (recordToProcessed != null)
                    {
                        SetTreatment(recordToProcessed);
                    }
                }
                else
                {
                    // This path reads the bundle's main interaction, so a missing bundle throws
                    // and is caught, returning false.
                    Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice
                        interactionVoice = bundle.MainInteraction as Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice;

                    // If the outbound record is rescheduled / and reschedule to voice is configured / and there is a preview interaction 
                    // => ignore the call to mark processed
                    // the application of the rescheduling will be done on voice interaction

                    if (interactionVoice != null)
                    {
                        // The loop variable hides the interaction field. With a voice main
                        // interaction and a preview in the bundle, only a command name containing
                        // "Voice" (for example "MarkProcessedVoice") lets processing continue
                        // here.
                        foreach (IInteraction interaction in bundle.Interactions)
                        {
                            IInteractionPreview interactionPreview = interaction as IInteractionPreview;
                            if (interactionPreview != null)
                            {
                                if (String.IsNullOrEmpty(chainOfCommandName))
                                {
                                    log.Debug("[.Outbound.] Record is rescheduled (or Reschedule Error). Main interaction is Voice and a Preview interaction is still in the bundle, no chain of command name... do not mark processed the record (will be done on voice)");
                                    return false;
                                }

                                if (!chainOfCommandName.Contains("Voice"))
                                {
                                    log.Debug("[.Outbound.] Record is rescheduled (or Reschedule Error). Main interaction is Voice and a Preview interaction is still in the bundle, command not applied to voice (" + chainOfCommandName + ")... do not mark processed the record (will be done on voice)");
                                    return false;
                                }

                                if (chainOfCommandName.Contains("Voice"))
                                {
                                    log.Debug("[.Outbound.] Record is rescheduled (or Reschedule Error). Main interaction is Voice and a Preview interaction is still in the bundle but command applied to voice... ");
                                }
                            }
                        }
                        log.Debug("[.Outbound.] Record is rescheduled (or Reschedule Error). Main interaction is Voice but no Preview interaction in the bundle or command applied to voice!");
                    }
                    else
                    {
                        log.Debug("[.Outbound.] Record is rescheduled (or Reschedule Error). Main interaction is not Voice.");
                    }
                }

                if (outboundService == null || recordToProcessed == null || OutboundChainRecord == null)
                {
                    if (outboundService == null)
                    {
                        log.Error("[.Outbound.] Outbound Service is null. Can't mark processed the outbound chain");
                    }
                    else if (recordToProcessed == null)
                    {
                        log.Error("[.Outbound.] RecordToProcessed is null. Can't mark processed the outbound chain");
                    }
                    else if (OutboundChainRecord == null)
                    {
                        log.Error("[.Outbound.] OutboundChainRecord is null. Can't mark processed the outbound chain");
                    }
                    return false;
                }

                log.Debug("[.Outbound.] MarkProcessedOutboundChain... outboundService.RecordProcessed on recordHandle: " + recordToProcessed.RecordHandle);
                // A zero scheduled time is removed from the record before it is sent.
                RemoveUnneededScheduledTime(recordToProcessed);

                Torravan.Enterprise.Model.Interaction.IInteraction esdkInteraction = null;
                if (ixn != null)
                {
                    esdkInteraction = ixn.EntrepriseInteractionCurrent;
                }
                IEnvelope<IChainRecord> envelope;
                // With an interaction supplied, its enterprise interaction is passed so the
                // service ties the record to it; otherwise the overload without one is used.
                if (esdkInteraction != null)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug(String.Format(
                            "[.Outbound.] MarkProcessedOutboundChain... calling ESDK's OutboundService.RecordProcessed with ESDK interaction: Id={0}; Type={1}",
                            esdkInteraction.Id, esdkInteraction.GetType()));
                    }
                    envelope = outboundService.RecordProcessed(OutboundChainRecord.Device,
                                                               esdkInteraction,
                                                               recordToProcessed,
                                                               null, // no parameters
                                                               "",   // no routing point
                                                               30000);
                }
                else
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("[.Outbound.] MarkProcessedOutboundChain... calling ESDK's OutboundService.RecordProcessed with null ESDK interaction");
                    }
                    envelope = outboundService.RecordProcessed(OutboundChainRecord.Device,
                                                               recordToProcessed,
                                                               null, // no parameters
                                                               "",   // no routing point
                                                               30000);

                }
                if (envelope != null && envelope.Header != null && envelope.Header.CurrentContext != null
                    && envelope.Header.CurrentContext.ContextState == Torravan.Enterprise.Model.Interaction.ContextStateType.Error)
                {
                    log.Debug("[.Outbound.] OutboundService.RecordProcessed ERROR: " + envelope.Header.Message);
                    eventAggregator.GetEvent<AlertEvent>()
                                   .Publish(new AlertWarning(AlertSection.Public)
                                   {
                                       Id = "Outbound.OutboundRecord.RecordProcessedFail",
                                       Target = "Text",
                                       Parameters = new object[]
                                       {
                                           OCSErrors.GetErrorMessage(envelope.Header.State, envelope.Header.Message)
                                       }
                                   });
                }

                return true;
            }
            catch (Exception e)
            {
                log.Error("[.Outbound.] Exception in MarkProcessedOutboundChain", e);
                return false;
            }
        }

        /// <summary>
        /// Returns true once the request is sent, even when the reply is an error, which only
        /// raises an alert; false when the service, record or chain is missing or an exception
        /// occurs.
        /// </summary>
        public bool RejectRecord()
        {
            log.Debug("RejectRecord");
            try
            {
                if (outboundService == null || this.OutboundRecord == null || OutboundChainRecord == null)
                {
                    log.Error("Outbound Service is null. Can't reject the record");
                }
                else
                {
                    IEnvelope<IChainRecord> envelope = outboundService.RejectRecord(OutboundChainRecord.Device,
                                                                                    this.OutboundRecord,
                                                                                    null, // no parameters
                                                                                    "",   // no routing point
                                                                                    30000);

                    if (envelope != null && envelope.Header != null && envelope.Header.CurrentContext != null
                        && envelope.Header.CurrentContext.ContextState == Torravan.Enterprise.Model.Interaction.ContextStateType.Error)
                    {
                        log.Debug("OutboundService.RejectRecord ERROR: " + envelope.Header.Message);
                        eventAggregator.GetEvent<AlertEvent>()
                                       .Publish(new AlertWarning(AlertSection.Public)
                                       {
                                           Id = "Outbound.OutboundRecord.RejectFail",
                                           Target = "Text",
                                           Parameters = new object[]
                                           {
                                               OCSErrors.GetErrorMessage(envelope.Header.State, envelope.Header.Message)
                                           }
                                       });
                    }

                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                log.Error("Exception in RejectRecord", e);
                return false;
            }
        }

        /// <summary>
        /// Cancels every record of the chain, with the same return rules as RejectRecord.
        /// </summary>
        public bool CancelRecord()
        {
            log.Debug("CancelRecord");
            try
            {
                if (outboundService == null || this.OutboundRecord == null || OutboundChainRecord == null)
                {
                    log.Error("Outbound Service is null. Can't cancel the record");
                }
                else
                {
                    IEnvelope<IChainRecord> envelope = outboundService.CancelRecord(OutboundChainRecord.Device,
                                                                                    this.OutboundRecord,
                                                                                    true, // ALL records in chain
                                                                                    null, // no parameters
                                                                                    "",   // no routing point
                                                                                    30000);

                    if (envelope != null && envelope.Header != null && envelope.Header.CurrentContext != null
                        && envelope.Header.CurrentContext.ContextState == Torravan.Enterprise.Model.Interaction.ContextStateType.Error)
                    {
                        log.Debug("OutboundService.CancelRecord ERROR: " + envelope.Header.Message);
                        eventAggregator.GetEvent<AlertEvent>()
                                       .Publish(new AlertWarning(AlertSection.Public)
                                       {
                                           Id = "Outbound.OutboundRecord.CancelFail",
                                           Target = "Text",
                                           Parameters = new object[]
                                           {
                                               OCSErrors.GetErrorMessage(envelope.Header.State, envelope.Header.Message)
                                           }
                                       });
                    }

                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                log.Error("Exception in CancelRecord", e);
                return false;
            }
        }

        /// <summary>
        /// An empty number makes the service use the record's own numbers, and the flag applies
        /// do-not-call to the whole chain; return rules match RejectRecord.
        /// </summary>
        public bool DoNotCallRecord()
        {
            log.Debug("DoNotCallRecord");
            try
            {
                if (outboundService == null || this.OutboundRecord == null || OutboundChainRecord == null)
                {
                    log.Error("Outbound Service is null. Can't mark do not call the record");
                }
                else
                {
                    IEnvelope<IChainRecord> envelope = outboundService.DoNotCallRecord(OutboundChainRecord.Device,
                                                                                       this.OutboundRecord,
                                                                                       "",   // no number (so it will use those of the Record)
                                                                                       true, // ALL Records in the chain
                                                                                       null, // no parameters
                                                                                       null, // no routing point
                                                                                       30000);

                    if (envelope != null && envelope.Header != null && envelope.Header.CurrentContext != null
                        && envelope.Header.CurrentContext.ContextState == Torravan.Enterprise.Model.Interaction.ContextStateType.Error)
                    {
                        log.Debug("OutboundService.DoNotCallRecord ERROR: " + envelope.Header.Message);
                        eventAggregator.GetEvent<AlertEvent>()
                                       .Publish(new AlertWarning(AlertSection.Public)
                                       {
                                           Id = "Outbound.OutboundRecord.DoNotCallFail",
                                           Target = "Text",
                                           Parameters = new object[]
                                           {
                                               OCSErrors.GetErrorMessage(envelope.Header.State, envelope.Header.Message)
                                           }
                                       });
                    }

                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                log.Error("Exception in DoNotCallRecord", e);
                return false;
            }
        }

        /// <summary>
        /// Writes silently nothing when there is no interaction or ViewData.
        /// </summary>
        public void updateInteractionViewDataDictionary(string key, object value)
        {
            if (Interaction != null && Interaction.ViewData != null)
            {
                Interaction.ViewData[key] = value;
            }
        }
        #endregion
    }

}
