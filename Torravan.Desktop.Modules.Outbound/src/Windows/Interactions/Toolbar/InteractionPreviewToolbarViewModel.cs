/*
 * Backs the preview-outbound toolbar. It turns the records of an outbound chain into a list of
 * labelled phone numbers the agent can pick from, and sends the agent's call, reject, cancel and
 * close choices to named command chains. The chain arrives either through Initialize or later
 * through change notifications from the bound interaction. In both cases AddPhone builds the
 * display strings and UpdateAvailablePhonesOrNewNumber rebuilds the combo list and selects an
 * entry. That selection then sets which record the interaction and the call use. The dictionary
 * from display string to record is the shared state that ties the shown label back to a real
 * record.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.Outbound.Model;
using Torravan.Desktop.Modules.Outbound.Model.Campaign;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using GESInteraction = Torravan.Enterprise.Model.Interaction;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar
{
    public class InteractionPreviewToolbarViewModel : IInteractionPreviewToolbarViewModel, IButtonStyle, INotifyPropertyChanged
    {
        /// <summary>
        /// Read once when the type is initialized and falls back to English when translation yields
        /// null. It serves both as the last combo entry and as the sentinel that
        /// SelectedPhoneNumber refuses to map to a record.
        /// </summary>
        public static string ADD_NEW_NUMBER_LABEL = LanguageDictionary.Current.Translate<string>("Outbound.PreviewOutbound.OtherPhoneNumber", "Content") ?? "Other Phone Number...";
        private readonly IUnityContainer container;
        private readonly ICommandManager commandManager;
        private readonly Torravan.Platform.Commons.Logging.ILogger log;
        private readonly ICampaignManager campaignManager;
        private readonly IOutboundService outboundService;
        private readonly IOutboundFields outboundFields;
        /// <summary>
        /// The record that reject, cancel and call act on. Initialize and the SelectedPhoneNumber
        /// setter write this field directly, so those paths raise no OutboundRecord notification.
        /// </summary>
        private GESInteraction.IRecord outboundRecord;
        /// <summary>
        /// Once set, this fixes which chain is followed; UpdateOutboundChain ignores updates whose
        /// ChainID differs.
        /// </summary>
        private GESInteraction.IChainRecord outboundChain;
        private IRoutingBasedManager routingBasedManager;
        /// <summary>
        /// Maps each label in OutboundRecordPhones, such as "T - N" or "T - N_2", to the record it
        /// came from. AddPhone always writes the list entry and the dictionary entry together, so
        /// every listed label can be looked up.
        /// </summary>
        private Dictionary<string, GESInteraction.IRecord> outboundRecordsDictionary = new Dictionary<string, GESInteraction.IRecord>();

        private IInteractionPreview interaction;
        /// <summary>
        /// Serializes the clear-and-refill of AvailablePhonesOrNewNumber so two rebuilds cannot
        /// interleave their items.
        /// </summary>
        private object lockAvailablePhonesOrNewNumber = new object();
        private string selectedPhoneNumber;
        private string selectedOutboundRejectReason;
        private bool hasChainedRecords;

        public InteractionPreviewToolbarViewModel(ILogger log, IUnityContainer container, ICommandManager commandManager,
            IOutboundFields outboundFields, ICampaignManager campaignManager, IRoutingBasedManager routingBasedManager)
        {
            this.container = container;
            this.commandManager = commandManager;
            this.outboundFields = outboundFields;
            this.routingBasedManager = routingBasedManager;
            // Only the child logger is stored; the Debug call on the next line still goes to the
            // parent logger passed in.
            this.log = log.CreateChildLogger("InteractionPreviewToolbarViewModel");
            log.Debug("InteractionPreviewToolbarViewModel()");

            this.campaignManager = campaignManager;

            // The outbound service is resolved by name only when a service provider is registered;
            // otherwise the field stays null.
            IEnterpriseServiceProvider serviceProvider = container.Resolve<IEnterpriseServiceProvider>();
            if (serviceProvider != null)
            {
                outboundService = serviceProvider.Resolve<IOutboundService>("outboundService");
            }

            // Both collections are created here, so they are non-null from the start and the null
            // guards in later methods do not trip in normal use.
            OutboundRecordPhones = new ObservableCollection<string>();
            AvailablePhonesOrNewNumber = new ObservableCollection<object>();

            // The command chains are looked up once by name and exposed for binding; a missing
            // name yields whatever GetChainOfCommandByName returns for it.
            GetPreviewRecordCommand = commandManager.GetChainOfCommandByName("CampaignGetPreviewRecord");
            NewOutboundRecordNumberCommand = commandManager.GetChainOfCommandByName("OpenAddNewNumberToCall");
        }

        /// <summary>
        /// Expects Interaction to be set first. Otherwise outboundChain stays null and nothing is
        /// loaded until a chain arrives later through interaction_PropertyChanged.
        /// </summary>
        public void Initialize()
        {
            log.Debug("Initialize");
            if (interaction != null)
            {
                outboundChain = interaction.OutboundChainRecord;
            }
            if (outboundChain != null && outboundChain.Records != null && outboundChain.Records.Count > 0)
            {
                // Display 'chainNumber' button if the OutboundChain contains more than 1 record
                HasChainedRecords = outboundChain.Records.Count > 1;

                // Get the current Record from the chain
                IEnumerator<GESInteraction.IRecord> enumerator = outboundChain.Records.GetEnumerator();
                // The first record the chain enumerates becomes the current record. MoveNext is
                // safe here because Count was checked to be above zero.
                enumerator.MoveNext();
                outboundRecord = enumerator.Current;

                // Add phone numbers to the drop down list
                foreach(GESInteraction.IRecord rec in outboundChain.Records)
                {
                    // Records without a phone number are skipped. AddPhone failures are logged per
                    // record, so one bad record does not stop the rest from being listed.
                    if ((rec != null) && (!string.IsNullOrEmpty(rec.PhoneNumber)))
                    {

                        try
                        {
                            AddPhone(rec);
                        }
                        catch (Exception exc)
                        {
                              log.Error("Exception while Adding the record.", exc);
                        }
                    }
                }
                log.Debug("[.outbound.] Initialize... call UpdateAvailablePhonesOrNewNumber...");
                // Index 0 selects the first listed label, which in turn makes its record the
                // interaction's OutboundRecord.
                UpdateAvailablePhonesOrNewNumber(0);
            } 
         }

        /// <summary>
        /// Empties the bound lists and detaches from the interaction so it no longer drives
        /// updates. The label-to-record dictionary and the chain fields are left as they are.
        /// </summary>
        public void Release()
        {
            if (OutboundRecordPhones != null)
            {
                OutboundRecordPhones.Clear();
            }
            if (AvailablePhonesOrNewNumber != null)
            {
                AvailablePhonesOrNewNumber.Clear();
            }
            if (interaction != null)
            {
                interaction.PropertyChanged -= interaction_PropertyChanged;
            }
        }

        public IInteractionPreview Interaction
        {
            get
            {
                return interaction;
            }
            set
            {
                // Moving the handler from the old interaction to the new one means only the
                // current interaction's OutboundChainRecord changes reach UpdateOutboundChain.
                if (interaction != value)
                {
                    if (interaction != null)
                    {
                        interaction.PropertyChanged -= interaction_PropertyChanged;
                    }
                    interaction = value;
                    if (interaction != null)
                    {
                        interaction.PropertyChanged += interaction_PropertyChanged;
                    }
                    OnPropertyChanged("Interaction");
                }
            }
        }

        public GESInteraction.IRecord OutboundRecord
        {
            get { return outboundRecord; }
            private set
            {
                if (outboundRecord != value)
                {
                    outboundRecord = value;
                    OnPropertyChanged("OutboundRecord");
                }
            }
        }

        public IChainOfCommand MakeCallCommand { get; private set; }
        public ObservableCollection<string> OutboundRecordPhones { get; private set; }
        public ObservableCollection<object> AvailablePhonesOrNewNumber { get; private set; }

        public string SelectedPhoneNumber
        {
            get
            {
                return selectedPhoneNumber;
            }
            // Changes no notification itself; UpdateAvailablePhonesOrNewNumber raises
            // SelectedPhoneNumber explicitly after it sets a value.
            set
            {
                if (value != selectedPhoneNumber)
                {
                    selectedPhoneNumber = value;
                    // Choosing the "other number" entry, or clearing the selection, leaves the
                    // interaction's record unchanged. Any other label is resolved through the
                    // dictionary filled by AddPhone.
                    if (interaction != null && selectedPhoneNumber != null && selectedPhoneNumber != ADD_NEW_NUMBER_LABEL)
                    {
                        interaction.OutboundRecord = outboundRecordsDictionary[selectedPhoneNumber];
                        outboundRecord = interaction.OutboundRecord;
                    }
                }
            }
        }

        public string SelectedOutboundRejectReason
        {
            get
            {
                return selectedOutboundRejectReason;
            }
            set
            {
                if (value != selectedOutboundRejectReason)
                {
                    selectedOutboundRejectReason = value;
                    OnPropertyChanged("SelectedOutboundRejectReason");
                }
            }
        }
        public ObservableCollection<string> OutboundRejectReasons { get; private set; }

        /// <summary>
        /// Private, but raises a notification so the view can show or hide the chain button; it is
        /// true when the chain holds more than one record.
        /// </summary>
        private bool HasChainedRecords
        {
            get
            {
                return hasChainedRecords;
            }
            set
            {
                hasChainedRecords = value;
                OnPropertyChanged("HasChainedRecords");
            }
        }

        public string ToolTipSelectPhoneNumberToDial
        {
            get { return (string)LanguageDictionary.Current.Translate("Outbound.PreviewOutbound.SelectPhoneNumberToDial", "ToolTip", "Select Phone Number to dial", typeof(string)); }
        }

        public string ToolTipPreviewCallRecord
        {
            // The localized template carries a {0} slot, which receives the keyboard shortcut
            // rendered as text by ShortcutToStringConverter. The same pattern is used by every
            // tooltip and name property below.
            get { return string.Format((string)LanguageDictionary.Current.Translate("Outbound.PreviewOutbound.Call", "ToolTip", "Call the record {0}", typeof(string)), new ShortcutToStringConverter().Convert(OutboundOptions.Default.ShortcutInteractionPreviewCallRecord, null, null, null)); }
        }

        public string PropertiesNamePreviewCallRecord
        {
            // Same text and shortcut as the tooltip, but read from the "Name" key so it can be
            // localized separately.
            get { return string.Format((string)LanguageDictionary.Current.Translate("Outbound.PreviewOutbound.Call", "Name", "Call the record {0}", typeof(string)), new ShortcutToStringConverter().Convert(OutboundOptions.Default.ShortcutInteractionPreviewCallRecord, null, null, null)); }
        }

        public string ToolTipRejectRecord
        {
            get { return string.Format((string)LanguageDictionary.Current.Translate("Outbound.PreviewOutbound.Reject", "ToolTip", "Do not take the record now {0}", typeof(string)), new ShortcutToStringConverter().Convert(OutboundOptions.Default.ShortcutInteractionPreviewRejectRecord, null, null, null)); }
        }

        public string PropertiesNameRejectRecord
        {
            // Uses the reject shortcut option, which is the shortcut for RejectOutboundPreview.
            get { return string.Format((string)LanguageDictionary.Current.Translate("Outbound.PreviewOutbound.Reject", "Name", "Do not take the record now {0}", typeof(string)), new ShortcutToStringConverter().Convert(OutboundOptions.Default.ShortcutInteractionPreviewRejectRecord, null, null, null)); }
        }

        public string ToolTipCancelRecord
        {
            get { return string.Format((string)LanguageDictionary.Current.Translate("Outbound.PreviewOutbound.Cancel", "ToolTip", "Do not contact the record {0}", typeof(string)), new ShortcutToStringConverter().Convert(OutboundOptions.Default.ShortcutInteractionPreviewCancelRecord, null, null, null)); }
        }

        public string PropertiesNameCancelRecord
        {
            // Uses the cancel shortcut option, which is the shortcut for CancelOutboundPreview.
            get { return string.Format((string)LanguageDictionary.Current.Translate("Outbound.PreviewOutbound.Cancel", "Name", "Do not contact the record {0}", typeof(string)), new ShortcutToStringConverter().Convert(OutboundOptions.Default.ShortcutInteractionPreviewCancelRecord, null, null, null)); }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies nothing; it tests the event for subscribers before raising it, so a view model
        /// with no bound view raises nothing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region IButtonStyle Members
        /// <summary>
        /// Holds the style value for IButtonStyle and notifies only on a real change.
        /// </summary>
        private ButtonStyle buttonStyle;
        public ButtonStyle ButtonStyle
        {
            get
            {
                return buttonStyle;
            }
            set
            {
                if (buttonStyle != value)
                {
                    buttonStyle = value;
                    OnPropertyChanged("ButtonStyle");
                }
            }
        }
        #endregion

        private void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a replacement of the whole chain matters here; other interaction property
            // changes are ignored.
            if (e.PropertyName == "OutboundChainRecord")
            {
                log.Debug("[.outbound.] interaction_PropertyChanged... PropertyName = OutboundChainRecord... calls UpdateOutboundChain !");
                UpdateOutboundChain(interaction.OutboundChainRecord);
            }
        }

        private void UpdateOutboundChain(GESInteraction.IChainRecord chainedRecord)
        {
            // Events may come from a non-UI thread. The call is re-run synchronously on the UI
            // dispatcher at Send priority, because it changes collections bound to the view. The
            // early return keeps the body from also running on the calling thread.
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, (Action<GESInteraction.IChainRecord>)UpdateOutboundChain, chainedRecord);
                return;
            }

            log.Debug("UpdateOutboundChain - ChainedRecord");
            // A null chain is logged and dropped without touching the current list.
            if (chainedRecord == null)
            {
                log.Error("ChainedRecord is null");
                return;
            }
            // If Initialize loaded no chain, the first chain received is kept. Updates for any
            // other chain are ignored.
            if (outboundChain == null)
            {
                outboundChain = chainedRecord;
            }
            else if (chainedRecord.ChainID != outboundChain.ChainID)
            {
                return;
            }
            // OutboundRecordPhones is not cleared, so labels build up across updates. Re-sent
            // records whose label is already listed and whose RecordID or RecordHandle matches a
            // stored record are not added again, because AddPhone discards them.
            if (chainedRecord.Records != null && chainedRecord.Records.Count > 0 && OutboundRecordPhones != null)
            {
                // i counts only records with a phone number, so iIdxToSelect is that record's
                // position among such records. For example, a chain of records A (no phone), B and
                // C, where the interaction's record is C, gives iIdxToSelect = 1.
                int i = -1;
                int iIdxToSelect = -1;

                foreach (GESInteraction.IRecord rec in chainedRecord.Records)
                {
                    if ((rec != null) && (!string.IsNullOrEmpty(rec.PhoneNumber)))
                    {
                        i++;
                        AddPhone(rec);

                        // Compared by reference, so only the very record object the interaction
                        // holds counts as active.
                        if (Interaction.OutboundRecord == rec)
                        {
                            iIdxToSelect = i;
                            log.Debug("[.outbound.] UpdateOutboundChain... active record found... idx to select = " + iIdxToSelect);
                        }
                    }
                }
                log.Debug("[.outbound.] UpdateOutboundChain... call UpdateAvailablePhonesOrNewNumber...");
                // With no active record in the chain, the first listed label is selected instead.
                if (iIdxToSelect == -1)
                {
                    log.Debug("[.outbound.] UpdateOutboundChain... active record NOT found... select first one");
                    iIdxToSelect = 0;
                }
                UpdateAvailablePhonesOrNewNumber(iIdxToSelect);
            }
        }

        /// <summary>
        /// Builds the display label for one record and registers it. The label is "type - number"
        /// when a phone-type system field has an int value, and the bare number otherwise. A
        /// repeated label gets a suffix unless the record is already stored.
        /// </summary>
        private void AddPhone(GESInteraction.IRecord record)
        {
            if (record == null)
            {
                log.Error("Record is null");
                return;
            }
            if (outboundRecordsDictionary == null || OutboundRecordPhones == null)
            {
                log.Error("OutboundRecordPhones is null, or OutboundRecordsDictionary is null. Do nothing");
                return;
            }


            string phone = record.PhoneNumber;
            if (phone == null) phone = "";

            string phoneType = "";
            try
            {
                // Scans the record's system fields for the first one whose configured field type
                // is phone type. The scan stops there even when that value is not an int, in which
                // case the label carries no type.
                if (record.SystemFields != null && outboundFields != null)
                {
                    foreach (string key in record.SystemFields.Keys)
                    {
                        OutboundField outboundField = outboundFields.GetOutboundField(key);
                        if ((outboundField != null) && (outboundField.cfgField != null))
                        {
                            if (outboundField.cfgField.FieldType == Torravan.Platform.Configuration.Protocols.Types.CfgFieldType.CFGFTPhoneType)
                            {
                                if ((record.SystemFields[key] is int))
                                {
                                    phoneType = OutboundFieldsConversion.IntToPhoneTypeString((int)record.SystemFields[key]);
                                }
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                log.Error("Exception while getting the phone type", exc);
            }

            if (!string.IsNullOrEmpty(phoneType))
            {
                phone = string.Format("{0} - {1}", phoneType, phone);
            }
            // The common case: a new label is listed and mapped to its record.
            if (!OutboundRecordPhones.Contains(phone))
            {
                OutboundRecordPhones.Add(phone);
                outboundRecordsDictionary[phone] = record;
            }
            else
            {
                // if record has neither id nor handle.. do nothing
                if ((record.RecordHandle == -1) && (record.RecordID == -1))
                {
                    return;
                }
                
                //checking the RecordID
                if (record.RecordID != -1)
                {
                    foreach (GESInteraction.IRecord recordInList in outboundRecordsDictionary.Values)
                    {
                        if (recordInList.RecordID == record.RecordID)
                        {
                            return;
                        }
                    }
                }
                //checking the RecordHandle
                else
                {
                    foreach (GESInteraction.IRecord recordInList in outboundRecordsDictionary.Values)
                    {
                        if (recordInList.RecordHandle == record.RecordHandle)
                        {
                            return;
                        }
                    }

                }

                // The empty-bodied for loop advances i to the first free suffix, and the block
                // after it runs once. For example, with "T - N" and "T - N_2" already listed, the
                // new record is stored as "T - N_3".
                int i = 2;
                for (; OutboundRecordPhones.Contains(phone + "_" + i); i++) ;
                {
                    String phoneName = phone + "_" + i;
                    OutboundRecordPhones.Add(phoneName);
                    outboundRecordsDictionary[phoneName] = record;
                }
            }
        }
        /// <summary>
        /// Rebuilds the combo items from OutboundRecordPhones, adds the separator and "other
        /// number" entry when allowed, then selects the label at idxToSelect.
        /// </summary>
        private void UpdateAvailablePhonesOrNewNumber(int idxToSelect)
        {
            log.Debug("[.outbound.] UpdateAvailablePhonesOrNewNumber... ");

            if (OutboundRecordPhones == null)
            {
                log.Debug("[.outbound.] UpdateAvailablePhonesOrNewNumber... PhoneNumbers == null... Return !!");
                return;
            }
            lock (lockAvailablePhonesOrNewNumber)
            {
                if (AvailablePhonesOrNewNumber == null)
                {
                    // Recreating the collection only happens if it was null; normally it is
                    // cleared in place so existing bindings keep the same instance.
                    AvailablePhonesOrNewNumber = new ObservableCollection<object>();
                }
                else
                {
                    AvailablePhonesOrNewNumber.Clear();
                }

                foreach (string phone in OutboundRecordPhones)
                {
                    log.Debug ("[.outbound.] UpdateAvailablePhonesOrNewNumber... AvailablePhonesOrNewNumber.Add " + phone);
                    AvailablePhonesOrNewNumber.Add(phone);
                }

                // The "other number" entry appears only when this task option is enabled. It also
                // appears when no phone is listed, but then without a separator.
                if (OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canDialOnNewNumber"] == true)
                {
                    if (OutboundRecordPhones != null && OutboundRecordPhones.Count > 0)
                    {
                        // Add the Separator
                        ComboBoxItem separator = new ComboBoxItem();
                        {
                            separator.IsEnabled = false;
                            separator.Height = 1;
                            separator.Margin = new System.Windows.Thickness(0, 2, 0, 2);
                            separator.Background = System.Windows.Media.Brushes.LightGray;
                            log.Debug("[.outbound.] UpdateAvailablePhonesOrNewNumber... at list one phone number in the list... add Separator ");
                            AvailablePhonesOrNewNumber.Add(separator);
                        }
                    }
                    // Add the new number button
                    log.Debug("[.outbound.] UpdateAvailablePhonesOrNewNumber... add NEW NUMBER");
                    AvailablePhonesOrNewNumber.Add(ADD_NEW_NUMBER_LABEL);
                }

                // Indexes OutboundRecordPhones, not the combo list. For example, with three
                // labels, an idxToSelect of 3 or more selects nothing and is only logged.
                if (OutboundRecordPhones != null && OutboundRecordPhones.Count > 0 && idxToSelect<OutboundRecordPhones.Count)
                {

                    // Goes through the property setter, so this also sets the interaction's
                    // OutboundRecord to the record behind the label.
                    SelectedPhoneNumber = OutboundRecordPhones[idxToSelect];
                    log.Debug("[.outbound.] UpdateAvailablePhonesOrNewNumber... SelectedPhoneNumber (" + SelectedPhoneNumber + ") = AvailablePhonesOrNewNumber[0] (" + OutboundRecordPhones[0] + ")!!");
                }
                else
                {
                    log.Error("Outbound records are null or no phone number for outbound records");
                    log.Debug("[.outbound.] UpdateAvailablePhonesOrNewNumber... AvailablePhonesOrNewNumber is null or empty... SelectedPhoneNumber is NOT initialized !!");
                }
                // Raised explicitly because the setter above raises nothing, and the list itself
                // may have been replaced.
                OnPropertyChanged("AvailablePhonesOrNewNumber");
                OnPropertyChanged("SelectedPhoneNumber");
            }
        }
        /// <summary>
        /// Returns the agent place's first voice media that has voice capacity and is neither out
        /// of service nor logged off. It returns null when there is none, or when that media does
        /// not implement IMediaVoice.
        /// </summary>
        private IMediaVoice FindMediaVoice()
        {
            foreach (IMedia media in container.Resolve<IAgent>().Place.ListOfMedia)
            {
                if ("MediaVoice" == media.Type && media.IsMediaCapacity("voice") &&
                    !media.IsOutOfService && !media.IsLogOff)
                    return media as IMediaVoice;
            }
            return null;
        }

        /// <summary>
        /// Pull previews close through their own command and, when asked, pass the campaign the
        /// next record should come from. Push previews close through the push workflow and ignore
        /// getNextRecord.
        /// </summary>
        public void CloseOutboundPreview(bool getNextRecord)
        {
            // Prepare command parameters
            Dictionary<string, object> commandParameters = new Dictionary<string, object>();
            commandParameters.Add("CommandParameter", interaction);

            IChainOfCommand closeCommand;
            if (interaction is IInteractionPullPreview)
            {
                if (getNextRecord)
                {
                    log.Debug("Add campaign to commands parameters to ask for next record");
                    // The campaign is found by the chain's campaign name. When no campaign is
                    // found, the close still runs, just without the next-record request.
                    IWCampaign campaign = campaignManager.GetIWCampaignByName(interaction.OutboundChainRecord.CampaignName);
                    if (campaign != null)                         
                    {
                        commandParameters.Add("CampaignToGetNextRecord", campaign.ESdkCampaign);
                    }
                    else
                    {
                        log.Error("Can't find the campaign on which next record should be get");
                    }
                }
                closeCommand = commandManager.GetChainOfCommandByName("ClosePullPreviewRecord");                
            }
            else
            {
                closeCommand = commandManager.GetChainOfCommandByName("InteractionPushPreviewWorkflow");                
            }

            // A command name that resolves to nothing makes the close a no-op.
            if (closeCommand != null)
            {
                closeCommand.Execute(commandParameters);
            }
        }

        /// <summary>
        /// Needs both the current record and its chain. The command gets the interaction, the chain
        /// and the record together under fixed keys.
        /// </summary>
        public void RejectOutboundPreview()
        {
            log.Debug("RejectOutboundPreview");
            if (outboundRecord != null && outboundChain != null)
            {
                Dictionary<string, object> commandParameters = new Dictionary<string, object>();
                commandParameters.Add("CommandParameter", interaction);
                commandParameters.Add("OutboundChain", outboundChain);
                commandParameters.Add("OutboundRecord", outboundRecord);

                IChainOfCommand rejectOutboundChainCommand = commandManager.GetChainOfCommandByName("RejectOutboundChain");
                if (rejectOutboundChainCommand != null)
                {
                    rejectOutboundChainCommand.Execute(commandParameters);
                }
            }
            else
            {
                log.Debug("OutboundChain or OutboundRecord is null. Can't reject the outbound Chain");
            }
        }

        /// <summary>
        /// Builds the same parameter set as RejectOutboundPreview but runs the cancel chain
        /// instead.
        /// </summary>
        public void CancelOutboundPreview()
        {
            log.Debug("CancelOutboundPreview");
            if (outboundRecord != null && outboundChain != null)
            {
                Dictionary<string, object> commandParameters = new Dictionary<string, object>();
                commandParameters.Add("CommandParameter", interaction);
                commandParameters.Add("OutboundChain", outboundChain);
                commandParameters.Add("OutboundRecord", outboundRecord);

                IChainOfCommand cancelOutboundChainCommand = commandManager.GetChainOfCommandByName("CancelOutboundChain");
                if (cancelOutboundChainCommand != null)
                {
                    cancelOutboundChainCommand.Execute(commandParameters);
                }
            }
            else
            {
                log.Debug("OutboundChain or OutboundRecord is null. Can't reject the outbound Chain");
            }
        }

        /// <summary>
        /// Needs a current record and an available voice media. Any other case is logged and no
        /// call is made.
        /// </summary>
        public void CallOutboundPreviewRecord()
        {
            log.Debug("CallOutboundPreviewRecord");
            if (outboundRecord != null)
            {
                string destination = SelectedPhoneNumber;
                log.Debug ("[.outbound.] CallOutboundPreviewRecord... SelectedPhoneNumber = " + SelectedPhoneNumber);

                if (!string.IsNullOrEmpty(destination))
                {
                    // The number is taken from the record behind the display string built by
                    // AddPhone.
                    GESInteraction.IRecord selectedRecord;
                    // The selected label can carry a type prefix or a _n suffix. The number
                    // actually dialled is the stored record's PhoneNumber, so "T - N_2" dials N.
                    if (outboundRecordsDictionary.TryGetValue(destination, out selectedRecord) && selectedRecord != null) destination = selectedRecord.PhoneNumber;
                    }

                IMediaVoice mediaVoice = FindMediaVoice();
                if (mediaVoice != null)
                {
                    // Resolved but not used further in this method.
                    IRoutingBasedTargetObject currentTargetForCall = container.Resolve<IRoutingBasedTargetObject>();
                
                    IDictionary<string, object> data = new Dictionary<string, object>();                   
                    data.Add("CommandParameter", mediaVoice);
                    // The same resolved number goes to TargetId, Destination and TargetValue, so
                    // all three carry one destination.
                    data.Add("TargetId", destination);
                    data.Add("OwnerId", container.Resolve<IAgent>().ConfPerson.EmployeeID);
                    data.Add("Destination", destination);
                    data.Add("TargetValue", destination);
                    data.Add("Interaction", interaction);

                    KeyValueCollection userDataPreview;
                    if (outboundRecord.UserData != null)
                    {
                        userDataPreview = outboundRecord.UserData;
                    }
                    else
                    {
                        userDataPreview = new KeyValueCollection();
                    }

                    KeyValueCollection systemData = interaction.GetAllAttachedData();
                    // Attached data from the interaction fills in only keys the record's user data
                    // lacks, so the record's own values win on a clash.
                    foreach (string key in systemData.AllKeys)
                    {
                        if (!userDataPreview.ContainsKey(key))
                            userDataPreview[key] = systemData[key];
                    }

                    // Case and bundle ids are always written, overwriting any values with these
                    // keys from either source.
                    userDataPreview["IW_CaseUid"] = interaction.CaseId;
                    userDataPreview["IW_BundleUid"] = interaction.BundleId;
                    

                    // The contact id is copied, and recorded as the recent index, only when it is
                    // a non-empty string.
                    if (interaction.UserData != null && interaction.UserData.ContainsKey("Contact.Id"))
                    {
                        string contactID = interaction.UserData["Contact.Id"] as string;
                        if (!String.IsNullOrEmpty (contactID))
                        {
                            userDataPreview["ContactId"] = interaction.UserData["Contact.Id"];
                            data.Add("RecentIndex", contactID);
                        }
                    }

                    // Attach data from regular interaction to targeted call
                    if (Interaction.EntrepriseInteractionCurrent != null)
                    {
                        userDataPreview["IW_ParentInteractionsUCS"] = Interaction.EntrepriseInteractionCurrent.Id;
                    }

            	    data.Add("UserData", userDataPreview);
                    data.Add("Reasons", null);
                    data.Add("Extensions", null);

                    // The routing manager decides whether MakeCall is allowed. The call runs only
                    // when it accepts and leaves a command chain, with its parameters, in the same
                    // data dictionary.
                    if (routingBasedManager.RequestToDo("MakeCall", RoutingBasedTarget.DefaultRing, data))
                    {
                        if (data.ContainsKey("RoutingBaseCommand"))
                        {
                            IChainOfCommand cmd = data["RoutingBaseCommand"] as IChainOfCommand;
                            if (cmd != null)
                            {                       
                                // A parameters value that is not a Dictionary<string, object>
                                // reaches Execute as null.
                                IDictionary<string, object> dicCommandPrameters = data["RoutingBaseCommandParameters"] as Dictionary<string, object>;
                                cmd.Execute(dicCommandPrameters);
                            }
                        }
                    }
                    else
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("MakeCall is not available");                            
                        }
                    }                 
                }
                else
                { 
                    log.Debug("No Media Voice for call"); 
                }
            }
        }

        /// <summary>
        /// Looked up by name in the constructor and exposed for the view to bind.
        /// </summary>
        public IChainOfCommand GetPreviewRecordCommand { get; private set; }
        public IChainOfCommand NewOutboundRecordNumberCommand { get; private set; }
    }
}
