/*
 * Backs the outbound disposition view: it lists the call results configured in the outbound
 * options, tracks the agent's chosen result and do-not-call flag, and can write the chosen result
 * onto the current outbound record. Setting Interaction drives everything else: it subscribes to
 * the interaction's property changes, registers this instance in the interaction's bundle
 * UserData, and picks the first record of the interaction's outbound chain. Each record change
 * re-runs the default selection and clears DoNotCall. The selected index and the do-not-call state
 * are copied into the interaction's ViewData, so they are stored with the interaction rather than
 * only in this object.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;

using Torravan.Desktop.Modules.Core.Model.Interactions ;
using Torravan.Desktop.Modules.Outbound.Model ;
using Torravan.Desktop.Modules.Outbound.Model.Interactions ;

using Microsoft.Practices.Unity ;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging ;

using Torravan.Enterprise.Model.Interaction;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;


namespace Torravan.Desktop.Modules.Outbound.Windows.OutboundDisposition
{
    public class OutboundDispositionViewModel : IOutboundDispositionViewModel, INotifyPropertyChanged
    {
        #region Attributes

        /// <summary>
        /// Keys under which the selected index and the checkbox state are written into the
        /// interaction's ViewData.
        /// </summary>
        private const string ViewDataKey_SelectedIndexCallResult = "OutboundDispositionView_SelectedIndexCallResult"; 
        private const string ViewDataKey_DoNotCallCheckBoxState = "OutboundDispositionView_DoNotCallCheckBoxState"; 

        private readonly ILogger log;

        private readonly IOutboundService outboundService;
        private readonly IInteractionManager interactionManager;

        /// <summary>
        /// Parallel to callResultsStringValues: the entry at index i is the value shown at index i
        /// of the list, so an index from the view maps directly to a CallResult.
        /// </summary>
        protected List<CallResult?> CallResultsValues = null;

        private string[] callResultsStringValues = null;

        /// <summary>
        /// -1 means no selection; the setter only maps indexes from 0 to Count-1, so -1 leaves
        /// SelectedCallResult untouched.
        /// </summary>
        private int selectedIndexCallResult = -1; // default:none selected
        private CallResult? selectedCallResult = null;

        private bool doNotCall = false;


        /// <summary>
        /// Cached bundle of the current interaction; reset to null whenever Interaction changes so
        /// the BundleId handler can resolve it later.
        /// </summary>
        private IInteractionsBundle bundle;
        private IInteraction interaction;
        private IRecord outboundRecord = null;

        private bool hasOutboundRecord = false;

        #endregion Attributes


        #region Constructors

        public OutboundDispositionViewModel(IUnityContainer container, ILogger log,
            ICommandManager commandManager,
            IInteractionManager interactionManager)
        {
            // The logger must be created before InitializeCallResultsValues runs, because the
            // default selection can log.
            this.log = log.CreateChildLogger("OutboundDispositionViewModel");
            if (this.log.IsDebugEnabled)
                this.log.Debug("OutboundDispositionViewModel()");

            // outboundService stays null when the container yields no service provider.
            var serviceProvider = container.Resolve<IEnterpriseServiceProvider>();
            if (null != serviceProvider)
                outboundService = serviceProvider.Resolve<IOutboundService>("outboundService");

            this.interactionManager = interactionManager;

            // At this point OutboundRecord and Interaction are null, so the default selection is
            // index 0 (when the list is not empty) and nothing is written to ViewData.
            InitializeCallResultsValues();

        }

        #endregion Constructors


        #region Public Properties

        // Binded to View

        #region OutboundDispositionView


        public string Header
        {
            get
            {
                // Translated on every read from the current culture's dictionary; no change
                // notification is raised for this property.
                var dictionary = Tomers.WPF.Localization.LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);
                return dictionary.Translate("Outbound.DispositionView.Header", "String", "Outbound", typeof(string)) as string;
            }
        }

        public string[] CallResultsStringValues
        {
            get { return callResultsStringValues; }
            set
            {
                if (callResultsStringValues != value)
                {
                    callResultsStringValues = value;
                    OnPropertyChanged("CallResultsStringValues");
                }
            }
        }
        public CallResult? SelectedCallResult
        {
            get { return selectedCallResult; }
            set
            {
                if (selectedCallResult != value)
                {
                    selectedCallResult = value;
                    OnPropertyChanged("SelectedCallResult");
                }
            }
        }

        public int SelectedIndexCallResult
        {
            get { return selectedIndexCallResult; }
            set
            {
                if (selectedIndexCallResult != value)
                {
                    selectedIndexCallResult = value;
                    // An out-of-range index, such as -1, is still stored and written to ViewData,
                    // but SelectedCallResult keeps its previous value.
                    if ((selectedIndexCallResult >= 0) &&
                        (selectedIndexCallResult < CallResultsValues.Count))
                    {
                        SelectedCallResult = CallResultsValues[selectedIndexCallResult];
                    }
                    updateInteractionViewDataDictionary(ViewDataKey_SelectedIndexCallResult, selectedIndexCallResult);
                    OnPropertyChanged("SelectedIndexCallResult");
                }
            }

        }

        public bool DoNotCall
        {
            get { return doNotCall; }
            set
            {
                if (doNotCall != value)
                {
                    doNotCall = value;
                    updateInteractionViewDataDictionary(ViewDataKey_DoNotCallCheckBoxState, doNotCall);
                    OnPropertyChanged("DoNotCall");
                }
            }
        }

        public IInteraction Interaction
        {
            get { return interaction; }
            set
            {
                // Detaching from the old interaction first stops its events from updating this
                // view model after it has been replaced.
                if (interaction != value)
                {
                    if (interaction != null)
                    {
                        interaction.PropertyChanged -= interaction_PropertyChanged;
                    }

                    interaction = value;
                    bundle = null;

                    if (interaction != null)
                    {
                        Interaction.PropertyChanged += interaction_PropertyChanged;
                    }


                    // The bundle is only looked up when BundleId is already set; otherwise the
                    // BundleId branch of interaction_PropertyChanged resolves it once the
                    // interaction gets one.
                    if ((interaction != null) && !string.IsNullOrEmpty(interaction.BundleId))
                    {
                        bundle = interactionManager.GetBundleById(interaction.BundleId);
                        if ((bundle != null) && bundle.UserData != null)
                        {
                            bundle.UserData["OutboundDispositionViewModel"] = this;
                            log.Debug("SetInteraction... bundle.UserData[OutboundDispositionViewModel] = this");
                        }
                    }

                    // Refreshes OutboundRecord from the new interaction, which in turn resets the
                    // selection and DoNotCall; with a null interaction the record becomes null.
                    UpdateRecordFromInteraction();
                    OnPropertyChanged("Interaction");
                }
            }
        }

        public IRecord OutboundRecord
        {
            get { return outboundRecord; }
            set
            {
                if (outboundRecord != value)
                {
                    outboundRecord = value;
                    // HasOutboundRecord mirrors whether a record is present and is what the view
                    // binds to.
                    if (outboundRecord == null)
                    {
                        HasOutboundRecord = false;
                    }
                    else
                    {
                        HasOutboundRecord = true;
                    }
                    // Selection runs after the record is stored because SelectDefaultCallResult
                    // reads OutboundRecord and its CallResult.
                    SelectDefaultCallResult();
                    // Every record change, including clearing it, resets the checkbox and writes
                    // false into ViewData.
                    DoNotCall = false;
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


        #endregion OutboundDispositionView




        #endregion Public Properties




        #region Public Methods


        #region OutboundDispositionView


        public void Load()
        {
            // Registers this instance in the bundle again, for the case where the bundle became
            // available after Interaction was set.
            if ((Interaction != null) && !string.IsNullOrEmpty(Interaction.BundleId))
            {
                bundle = interactionManager.GetBundleById(Interaction.BundleId);
                if ((bundle != null) && bundle.UserData != null)
                {
                    log.Debug("Load... Interaction.UserData[OutboundDispositionViewModel] = this");
                    bundle.UserData["OutboundDispositionViewModel"] = this;
                }
            }
            else
            {
                log.Debug("Load... Interaction is NULL");
            }

        }

        public void Unload()
        {
            // Clearing Interaction unsubscribes and nulls the record through
            // UpdateRecordFromInteraction; the next line still matters when Interaction was
            // already null, since the setter then does nothing.
            Interaction = null;
            OutboundRecord = null;
        }


        public void SetCallResultToRecord()
        {
            // The method is a no-op without a record or a selection, so an existing CallResult on
            // the record is never overwritten with null.
            if (OutboundRecord == null)
            {
                log.Debug("SetCallResultToRecord... OutboundRecord is null");
                return;
            }

            if (SelectedCallResult == null)
            {
                log.Debug("SetCallResultToRecord... SelectedCallResult is null... do not set any Call Result");
                return;
            }

            log.Debug("SetCallResultToRecord... OutboundRecord.CallResult = " + SelectedCallResult);
            OutboundRecord.CallResult = SelectedCallResult;
        }



        public event PropertyChangedEventHandler PropertyChanged;

        #endregion OutboundDispositionView

        #endregion Public Methods


        #region Private/Protected Methods

        private void OnPropertyChanged(string propertyName)
        {
            // Raise the PropertyChanged event, passing the name of the property whose value has changed.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }




        protected void InitializeCallResultsValues()
        {

            // Map the option.cfg values to CallResults enumeration values
            var callResultsFromOptions = OutboundOptions.Default.OutboundCallResultValues;

            var callResultsEnumValues = new List<CallResult?>();

            foreach (var stringCallResult in callResultsFromOptions)
            {
                var callResult = OutboundFieldsConversion.OptionStringValueToCallResult(stringCallResult);
                if (callResult != null)
                {
                    callResultsEnumValues.Add(callResult);
                }
            }

            {
                // Create a list of string based on the call result values ;
                // This is used to display the values
                var callResultsStringValuesList = new List<string>();
                foreach (var v in callResultsEnumValues)
                {
                    callResultsStringValuesList.Add(OutboundFieldsConversion.CallResultToString(v));
                }

                // The display strings are set before CallResultsValues, and
                // SelectDefaultCallResult must come last because it indexes into
                // CallResultsValues.
                CallResultsStringValues = callResultsStringValuesList.ToArray();

                // CallResultsValues list will be consistent to the listbox values
                CallResultsValues = callResultsEnumValues;

                SelectDefaultCallResult();
            }
        }

        /// <summary>
        /// Returns the index of the value, appending it to both parallel lists when it is missing,
        /// or -1 when the list is not built yet; for example with [A, B], adding B returns 1 and
        /// adding C appends it and returns 2.
        /// </summary>
        protected int AddCallResultToCallResultsValues(CallResult? newCallResult)
        {
            if (CallResultsValues == null)
                return -1;

            int indexFound = CallResultsValues.IndexOf(newCallResult);
            if (indexFound >= 0)
                return indexFound;

            CallResultsValues.Add(newCallResult);

            var listStringved = CallResultsStringValues.ToList();
            listStringved.Add(OutboundFieldsConversion.CallResultToString(newCallResult));
            // Assigning a new array, not modifying the old one in place, makes the setter see a
            // different reference and raise the change notification for the view.
            CallResultsStringValues = listStringved.ToArray();

            return (CallResultsValues.Count - 1);
        }


        private void SelectDefaultCallResult()
        {
            if ((CallResultsValues != null) && (CallResultsValues.Count > 0))
            {
                // With a record, the option's automatic value takes precedence over the record's
                // own CallResult; either one is appended if missing so it can be selected. Without
                // a record the first entry is selected.
                if (OutboundRecord != null)
                {
                    // In priority, select the value defined in the options
                    var classResultCommand = OutboundOptions.Default.OutboundCallResultAutomaticallySelected;
                    var classResultAutomaticallySelected = OutboundFieldsConversion.OptionStringValueToCallResult(classResultCommand);
                    if (classResultAutomaticallySelected != null)
                    {
                        log.Debug("Automatically select call result : " + OutboundOptions.Default.OutboundCallResultAutomaticallySelected);
                        SelectedIndexCallResult = AddCallResultToCallResultsValues(classResultAutomaticallySelected);
                    }
                    else
                    {
                        SelectedIndexCallResult = AddCallResultToCallResultsValues(outboundRecord.CallResult);
                    }
                }
                else
                {
                    SelectedIndexCallResult = 0;
                }
            }

        }


        protected void UpdateRecordFromInteraction()
        {
            // Without an interaction there can be no record.
            if (Interaction == null)
            {
                OutboundRecord = null;
                return;
            }

            var records = Interaction.OutboundChainRecord;
            if (records != null)
            {
                if ((records.Records != null) && (records.Records.Count > 0))
                {
                    // Only the first record of the chain is used; the Count > 0 check guarantees
                    // that MoveNext reaches an element.
                    var e = records.Records.GetEnumerator();
                    e.MoveNext();
                    OutboundRecord = e.Current;
                }
                else
                {
                    OutboundRecord = null;
                }
            }
            else
            {
                OutboundRecord = null;
            }
        }

        private void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A direct OutboundRecord change is only followed when the interaction is a preview
            // interaction, which exposes that property.
            if (e.PropertyName == "OutboundRecord")
            {
                if (Interaction is IInteractionPreview)
                {
                    OutboundRecord = ((IInteractionPreview)Interaction).OutboundRecord;
                }
            }

            if (e.PropertyName == "OutboundChainRecord")
            {
                var interaction = sender as IInteraction;
                if (interaction == null)
                    return;

                UpdateRecordFromInteraction();
            }

            if (e.PropertyName == "BundleId")
            {
                // The bundle is only resolved once; later BundleId changes are ignored while a
                // bundle is cached.
                if (bundle == null)
                {
                    var interaction = sender as IInteraction;
                    if (interaction == null)
                        return;

                    if (!string.IsNullOrEmpty(interaction.BundleId))
                    {
                        bundle = interactionManager.GetBundleById(((IInteraction)Interaction).BundleId);
                        if ((bundle != null) && bundle.UserData != null)
                        {
                            bundle.UserData["OutboundDispositionViewModel"] = this;
                            log.Debug("interaction_PropertyChanged... bundle.UserData[OutboundDispositionViewModel] = this");
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Silently does nothing when there is no interaction or it has no ViewData, as happens
        /// during construction.
        /// </summary>
        public void updateInteractionViewDataDictionary(string key, object value)
        {
            if ((Interaction != null) && (Interaction.ViewData != null))
            {
                Interaction.ViewData[key] = value;
            }    
        }


        #endregion Private/Protected Methods

    }
}
