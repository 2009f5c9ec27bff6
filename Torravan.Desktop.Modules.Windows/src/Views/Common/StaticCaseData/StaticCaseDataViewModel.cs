/*
 * Shows an interaction's case data and its selected disposition code as read-only lists, and
 * rebuilds both whenever UserData is assigned. Each assignment takes a fresh configuration
 * snapshot. It then reads labels, order, options and disposition codes from an attached-data
 * section inside the user data, or queries the configuration service for a business attribute and
 * its enabled values, or both. Enumerator values fetched from configuration are staged in
 * rawCaseData, and the parameterless UpdateCaseData later matches them against the user data and
 * empties the staging list. The other overload builds entries directly from collected labels and
 * an order string. Load and Unload pair the event subscriptions, and Unload also releases the
 * config managers this instance holds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.Utils.Interaction;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using KeyValueCollection = Torravan.Platform.Commons.Collections.KeyValueCollection;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Commons.Collections;

namespace Torravan.Desktop.Modules.Windows.Views.Common.StaticCaseData
{
    /// <summary>
    /// Serves both the static case data and the generic data view contracts. Entries built here are
    /// marked read-only, and the edit-related members do nothing.
    /// </summary>
    internal class StaticCaseDataViewModel : IStaticCaseDataViewModel, IGenericDataViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Compared against an incoming event's TargetId, so only events aimed at this case rebuild
        /// the data.
        /// </summary>
        private string caseIdvalue;
        private readonly IConfigurationService configurationService;
        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Replaced on every UserData assignment, with the previous snapshot released first; also
        /// released in Unload.
        /// </summary>
        private IConfigManager configManagerStatic;
        private readonly IConfigManager configManager;
        private readonly ICaseDataHelper caseDataHelper;
        /// <summary>
        /// Resolved by name from the container on each UserData assignment and placed at the front
        /// of the new snapshot's dictionary chain. Its AttachedData is set to the section's Option
        /// entries.
        /// </summary>
        private IConfigDictionary configAttachedData;
        private readonly IAgent agent;
        /// <summary>
        /// Normally the same object as optionsStatic. It is replaced by options from the contextual
        /// config manager when the user data has no attached-data section.
        /// </summary>
        private CoreOptions options;
        private CoreOptions optionsStatic;
        private readonly ILogger log;
        private KeyValueCollection userDataValue;
        private string dispositionCodeLabelValue;
        /// <summary>
        /// User-data key whose value is the selected disposition code; an empty or null key means
        /// no disposition line is shown.
        /// </summary>
        private string dispositionCodeKey;
        /// <summary>
        /// Maps disposition code names to display names; cleared at the start of every UserData
        /// assignment.
        /// </summary>
        private Dictionary<string, string> dispositionCodeValues;
        /// <summary>
        /// Entries built from enabled enumerator values, waiting to be matched against user data.
        /// The parameterless UpdateCaseData consumes and clears them, and Unload clears them as
        /// well.
        /// </summary>
        private IList<CaseData> rawCaseData;
        private bool readOnly;
        private IList<CaseData> _ListOfCaseData;
        private IList<CaseData> _ListOfAdditionalCaseData;
        /// <summary>
        /// Contextual config manager from the last configuration lookup; released before it is
        /// replaced and in Unload.
        /// </summary>
        private IConfigManager theConfigManager;
        /// <summary>
        /// Counter shared by all instances. The lock keeps constructions on different threads from
        /// receiving the same number; the first instance gets 0.
        /// </summary>
        private static int idNum = 0;
        private static object idNumLock = new object();
        private static int GetUniqueId()
        {
            lock (idNumLock)
            {
                return idNum++;
            }
        }

        /// <summary>
        /// Assigned once at construction, so ids follow creation order within the process.
        /// </summary>
        private int id = GetUniqueId();

        public int Id
        {
            get { return id; }
        }

        /// <summary>
        /// Takes a snapshot up front so options, and therefore FrameColor and
        /// HeaderForegroundColor, work before any UserData arrives. ListOfCaseData must be a
        /// SortableObservableCollection because both UpdateCaseData overloads cast it to sort.
        /// </summary>
        public StaticCaseDataViewModel(IUnityContainer container, IEventAggregator eventAggregator, IConfigManager configManager,
                                    IAgent agent, IConfigurationService configurationService, ILogger log, ICaseDataHelper caseDataHelper)
        {
            this.log = log.CreateChildLogger("StaticCaseDataViewModel");
            this.log.Debug("StaticCaseDataViewModel()");
            this.configurationService = configurationService;
            this.agent = agent;
            this.container = container;
            this.eventAggregator = eventAggregator;
            this.configManager = configManager;
            this.caseDataHelper = caseDataHelper;
            configManagerStatic = configManager.TakeSnapshot();
            optionsStatic = CoreOptions.CreateNewInstance(configManagerStatic);
            this.options = optionsStatic;
            ListOfCaseData = new SortableObservableCollection<CaseData>();
            ListOfDispositionCode = new ObservableCollection<CaseData>();
            dispositionCodeLabelValue = "";
            dispositionCodeValues = new Dictionary<string, string>();
            rawCaseData = new List<CaseData>();
        }

        /// <summary>
        /// The true argument keeps a strong reference to the handler, so this instance stays
        /// subscribed until Unload removes it. Handlers run on the UI thread.
        /// </summary>
        public void Load()
        {
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
            eventAggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.UIThread, true);
        }

        /// <summary>
        /// Unsubscribes before releasing anything, so no late event starts a rebuild. It then drops
        /// staged entries and releases the snapshot and, if one was created, the contextual config
        /// manager.
        /// </summary>
        public void Unload()
        {
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
            eventAggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);
            rawCaseData.Clear();
            configManagerStatic.Release();
            if (theConfigManager != null)
            {
                theConfigManager.Release();
            }
        }

        /// <summary>
        /// Does nothing because this view does not edit values.
        /// </summary>
        public void SetEditableCurrentValue(CaseData caseData, object value)
        {
        }

        /// <summary>
        /// Always reports the list as valid, since nothing here can be edited.
        /// </summary>
        public bool IsCaseDataListValid()
        {
            return true;
        }

        public void DiscardEditedValues()
        {
        }

        /// <summary>
        /// Acts only on a GenericEvent whose TargetId equals CaseId and which carries a
        /// SharedInformation action. It reads the first parameter of the first action. For example,
        /// an event for case "42" whose parameter holds a UserData entry assigns that collection
        /// through the UserData property, which runs the full rebuild.
        /// </summary>
        public void ActionEventHandler(object EventObject)
        {
            GenericEvent ev = EventObject as GenericEvent;
            if (ev != null
                && ev.TargetId != null
                && ev.TargetId.Equals(this.CaseId)
                && ev.ContainsAction("SharedInformation"))
            {
                // Retrieve the Action Shared Information from the event.
                KeyValueCollection sharedInformation = ev.Action[0].Parameters[0] as KeyValueCollection;

                if (sharedInformation.ContainsKey("UserData"))
                {
                    this.UserData = sharedInformation["UserData"] as KeyValueCollection;
                }
            }
        }

        /// <summary>
        /// Leaves dependencies and lists unset; only the injecting constructor prepares an instance
        /// for Load and UserData.
        /// </summary>
        public StaticCaseDataViewModel()
        {
        }

        /// <summary>
        /// Raises a change only when the text actually differs.
        /// </summary>
        public string DispositionCodeLabel
        {
            get { return dispositionCodeLabelValue; }
            set
            {
                if (value != dispositionCodeLabelValue)
                {
                    dispositionCodeLabelValue = value;
                    OnPropertyChanged("DispositionCodeLabel");
                }
            }
        }

        /// <summary>
        /// On a culture or dictionary switch, re-raises Header and rebuilds the disposition line so
        /// that the "None" text and the label are translated again.
        /// </summary>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
            {
                InitLabel();
                UpdateDispositionCode();
            }
        }

        /// <summary>
        /// When non-empty, UserData runs the configuration lookup even if the section names no
        /// business attribute. Without a section, this name is queried instead of the configured
        /// option.
        /// </summary>
        public string OverrideBusinessAttributeName
        {
            get;
            set;
        }

        /// <summary>
        /// Header is computed on each read, so raising the notification is enough to refresh it.
        /// </summary>
        protected void InitLabel()
        {
            OnPropertyChanged("Header");
        }
        /// <summary>
        /// Raises a change only when the flag actually flips.
        /// </summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                if (value != readOnly)
                {
                    readOnly = value;
                    OnPropertyChanged("ReadOnly");
                }
            }
        }

        /// <summary>
        /// Only re-notifies bindings; the list contents are not rebuilt.
        /// </summary>
        public void RefreshListOfCaseData()
        {
            OnPropertyChanged("ListOfCaseData");
        }

        /// <summary>
        /// Does nothing; entries here are not saved.
        /// </summary>
        public void SaveUpdateCaseData(CaseData caseDataUpdated)
        {

        }

        /// <summary>
        /// Does nothing; this view takes no additional entries.
        /// </summary>
        public void AddAdditionalCaseData(CaseData caseData)
        {

        }

        /// <summary>
        /// Does nothing, matching AddAdditionalCaseData.
        /// </summary>
        public void RemoveAdditionalCaseData(CaseData caseData)
        {

        }

        /// <summary>
        /// Translated on every read for the current culture, falling back to "Case Data".
        /// </summary>
        public string Header
        {
            get
            {
                LanguageDictionary dic = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                return dic.Translate("Windows.CaseData.Header", "String", "Case Data", typeof (string)) as string;
            }
        }

        /// <summary>
        /// Raises a change only when the id differs.
        /// </summary>
        public string CaseId
        {
            get
            {
                return this.caseIdvalue;
            }
            set
            {
                if (this.caseIdvalue != value)
                {
                    this.caseIdvalue = value;
                    OnPropertyChanged("CaseId");
                }
            }
        }

        /// <summary>
        /// Raises a change on every assignment, even when the same list is set again.
        /// </summary>
        public IList<CaseData> ListOfCaseData
        {
            get { return _ListOfCaseData; }
            set
            {
                _ListOfCaseData = value;
                OnPropertyChanged("ListOfCaseData");
            }
        }

        public IList<CaseData> ListOfAdditionalCaseData
        {
            get { return _ListOfAdditionalCaseData; }
            set
            {
                _ListOfAdditionalCaseData = value;
                OnPropertyChanged("ListOfAdditionalCaseData");
            }
        }

        /// <summary>
        /// Rebuilt by UpdateDispositionCode and holds at most one entry.
        /// </summary>
        public ObservableCollection<CaseData> ListOfDispositionCode
        {
            get;
            set;
        }

        /// <summary>
        /// Assigning triggers the whole rebuild of options, case data, disposition line and colors.
        /// Assigning null still clears both lists.
        /// </summary>
        public KeyValueCollection UserData
        {
            get
            {
                return userDataValue;
            }
            set
            {
                // Stored first because UpdateCaseData and UpdateDispositionCode read the new value
                // back through the property.
                userDataValue = value;

                // Releasing before replacing means each assignment leaves exactly one snapshot
                // held by this instance.
                if (this.configManagerStatic != null)
                    this.configManagerStatic.Release();
                // The fresh snapshot gets the attached-data dictionary at index 0 of its chain.
                // Options are then recreated from it so they do not keep reading the previous
                // snapshot.
                this.configAttachedData = container.Resolve<IConfigDictionary>("ConfigAttachedData");
                this.configManagerStatic = this.configManager.TakeSnapshot();
                this.configManagerStatic.DictionaryChain.Insert(0, this.configAttachedData);
                optionsStatic = CoreOptions.CreateNewInstance(configManagerStatic);
                options = optionsStatic;

                // kvc collects case data key to label pairs, and optionsData collects Option
                // entries for the attached-data dictionary.
                KeyValueCollection kvc = new KeyValueCollection();
                KeyValueCollection optionsData = new KeyValueCollection();
                dispositionCodeKey = "";
                string CaseDataOrder = "";
                dispositionCodeValues.Clear();
                string overrideBusinessAttributeName = null;
                // noURSData selects the staged-configuration rebuild, UpdateCaseData().
                // compleateSnapshotUsage records that a section was found, so its options, name
                // and disposition data take precedence over configuration.
                bool noURSData = false;
                bool compleateSnapshotUsage = false;

                if (userDataValue != null)
                {
                    // The section is the nested collection under IWAttachedDataInformation;
                    // without it the code falls back to configuration.
                    KeyValueCollection data = userDataValue.GetAsKeyValueCollection("IWAttachedDataInformation");
                    if (data != null)
                    {
                        compleateSnapshotUsage = true;
                        // Sorts section keys by prefix. For example, "CaseData.Phone" with value
                        // "Phone number" becomes kvc["Phone"], and "DispositionCodeValues.Sale"
                        // becomes a map entry "Sale". The exact keys CaseDataOrder and
                        // CaseDataBusinessAttribute do not start with "CaseData." and fall through
                        // to their own branches.
                        foreach (string key in data.Keys)
                        {
                            if (key.StartsWith("CaseData."))
                            {
                                kvc.Add(key.Substring("CaseData.".Length), data.GetAsString(key));
                            }
                            else if (key == "CaseDataOrder")
                            {
                                CaseDataOrder = data.GetAsString(key);
                            }
                            else if (key.StartsWith("Option."))
                            {
                                optionsData.Add(key.Substring("Option.".Length), data.GetAsString(key));
                            }
                            else if (key.StartsWith("DispositionCode.Label"))
                            {
                                this.DispositionCodeLabel = data.GetAsString(key);
                            }
                            else if (key.StartsWith("DispositionCode.Key"))
                            {
                                dispositionCodeKey = data.GetAsString(key);
                            }
                            else if (key.StartsWith("DispositionCodeValues."))
                            {
                                dispositionCodeValues.Add(key.Substring("DispositionCodeValues.".Length), data.GetAsString(key));
                            }
                            else if (key == "CaseDataBusinessAttribute")
                            {
                                // A section that names a business attribute switches to the
                                // configuration lookup and the staged rebuild.
                                overrideBusinessAttributeName = data.GetAsString(key);
                                noURSData = true;
                            }
                        }
                    }
                    else
                    {
                        // Without a section, case data can only come from configuration.
                        noURSData = true;
                    }
                    // Skipped when the user data is null; the final block below still runs and
                    // clears both lists.
                    if (noURSData || !string.IsNullOrEmpty(OverrideBusinessAttributeName))
                    {
                        try
                        {
                            // Releases the manager from a previous assignment before creating one
                            // from the current user data.
                            if (this.theConfigManager != null)
                            {
                                this.theConfigManager.Release();
                            }
                            this.theConfigManager = ModelHelper.GetContextualConfigManager(container, userDataValue);
                            CoreOptions coreOptions = ModelHelper.GetCoreOptions(container, this.theConfigManager);

                            // Without a section, the contextual options replace the snapshot
                            // options, which changes the URL expression, preview settings and
                            // colors used below.
                            if (!compleateSnapshotUsage)
                            {
                                this.options = coreOptions;
                            }

                            // Attribute name by source: no section with the override property set
                            // uses the override, and no section otherwise uses the configured
                            // option. With a section, the section's CaseDataBusinessAttribute
                            // value is used, which stays null when the section lacks that key.
                            CfgEnumeratorQuery cfgEnumerator = new CfgEnumeratorQuery();
                            cfgEnumerator.TenantDbid = this.configurationService.WorkingTenant;

                            string origin = "";
                            if (!compleateSnapshotUsage)
                            {
                                if (!string.IsNullOrEmpty(this.OverrideBusinessAttributeName))
                                {
                                    origin = "override";
                                    cfgEnumerator.Name = this.OverrideBusinessAttributeName;
                                }
                                else
                                {
                                    origin = "configuration";
                                    cfgEnumerator.Name = coreOptions.InteractionCaseDataFormatBusinessAttribute;
                                }
                            }
                            else
                            {
                                origin = "section";
                                cfgEnumerator.Name = overrideBusinessAttributeName;
                            }
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("Use Business Attribute Name:'{0}' provide by {1}", cfgEnumerator.Name, origin);
                            }
                            // When nothing is found, no entries are staged and only the section
                            // data in kvc remains.
                            CfgEnumerator objCfgEnumerator = this.configurationService.RetrieveObject<CfgEnumerator>(cfgEnumerator);
                            if (objCfgEnumerator != null)
                            {

                                // An order stored on the business attribute itself replaces any
                                // order taken from the section.
                                if (objCfgEnumerator.UserProperties.ContainsKey("interaction-workspace"))
                                {
                                    Torravan.Platform.Commons.Collections.KeyValueCollection cdo;
                                    cdo = objCfgEnumerator.UserProperties.GetAsKeyValueCollection("interaction-workspace");
                                    if (cdo.ContainsKey("interaction.case-data.order"))
                                    {
                                        CaseDataOrder = cdo.GetAsString("interaction.case-data.order");
                                    }
                                }
                                // Example: "Phone; Email|Name" splits into "Phone", "Email" and
                                // "Name". Empty pieces are dropped and each piece is trimmed, so
                                // an empty or null order gives an empty list.
                                if (string.IsNullOrEmpty(CaseDataOrder))
                                {
                                    CaseDataOrder = "";
                                }
                                IList<string> caseDataOrderList = new List<string>();
                                string[] toto = CaseDataOrder.Split(new char[] { ',', ';', '|', '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
                                for (int ijob = 0; ijob < toto.Length; ijob++)
                                {
                                    caseDataOrderList.Add(toto[ijob].Trim());
                                }

                                CfgEnumeratorValueQuery cfgEnumeratorValue = new CfgEnumeratorValueQuery();
                                cfgEnumeratorValue.EnumeratorDbid = objCfgEnumerator.DBID;
                                cfgEnumeratorValue.TenantDbid = this.configurationService.WorkingTenant;
                                if (log.IsDebugEnabled)
                                {
                                    log.Debug("RetrieveMultipleObjects Begin CfgEnumeratorValue");
                                }
                                ICollection<CfgEnumeratorValue> collCfgEnumerator = this.configurationService.RetrieveMultipleObjects<CfgEnumeratorValue>(cfgEnumeratorValue);
                                if (log.IsDebugEnabled) {
                                    log.Debug("RetrieveMultipleObjects End CfgEnumeratorValue");
                                }
                                // The shared advanced settings exist only when a URL expression is
                                // configured, and the preview keys are added only when preview is
                                // enabled.
                                string expressionURL = options.ExpressionURL;
                                bool previewEnable = options.InteractionCaseDataEnableURLPreview;
                                string previewSize = options.InteractionCaseDataSizeURLPreview;
                                Dictionary<string, object> advanced = null;
                                if (!string.IsNullOrEmpty(expressionURL))
                                {
                                    advanced = new Dictionary<string, object>();
                                    advanced["expression.url"] = expressionURL;
                                    if (previewEnable)
                                    {
                                        advanced["url-preview.enable"] = "true";
                                        advanced["url-preview.size"] = previewSize;
                                    }
                                }
                                // Values not in the enabled state are skipped entirely, both from
                                // kvc and from staging.
                                foreach (CfgEnumeratorValue cfgEnumeratorValueConfig in collCfgEnumerator)
                                {
                                    if (cfgEnumeratorValueConfig.State == CfgObjectState.CFGEnabled)
                                    {
                                        // Builds the display text from the value's name, display
                                        // name, description and annex properties, then releases
                                        // the formatter once the string is read.
                                        IFormattedCfgBusinessAttribute cfgEnumeratorDF = ContainerAccessPoint.Container.Resolve<IFormattedCfgBusinessAttribute>();
                                        cfgEnumeratorDF.Name = cfgEnumeratorValueConfig.Name;
                                        cfgEnumeratorDF.DisplayName = cfgEnumeratorValueConfig.DisplayName;
                                        cfgEnumeratorDF.Description = cfgEnumeratorValueConfig.Description;
                                        cfgEnumeratorDF.Parent = cfgEnumerator.Name;
                                        cfgEnumeratorDF.AnnexValue = cfgEnumeratorDF.GetAnnexValue(cfgEnumeratorValueConfig.UserProperties);
                                        string formattedValue = cfgEnumeratorDF.FormattedString;
                                        cfgEnumeratorDF.Release();
                                        kvc.Add(cfgEnumeratorValueConfig.Name, formattedValue);

                                        string name = cfgEnumeratorValueConfig.Name;
                                        // Position in the order list, so with order "Email,Phone"
                                        // the name "Phone" gets 1 and an unlisted name gets
                                        // Int32.MaxValue.
                                        int order = Int32.MaxValue;
                                        if (caseDataOrderList.Contains(name))
                                        {
                                            order = caseDataOrderList.IndexOf(name);
                                        }
                                        CaseData cd = new CaseData()
                                        {
                                            Key = name,
                                            DisplayName = kvc.GetAsString(name),
                                            IsAttachedData = true,
                                            ReadOnly = true,
                                            Order = order
                                        };
                                        if (advanced != null)
                                        {
                                            // Each staged entry gets its own copy, so later
                                            // changes to one entry's settings do not reach the
                                            // others.
                                            cd.AdvancedConfig = new Dictionary<string, object>(advanced);
                                        }
                                        else
                                        {
                                            cd.AdvancedConfig = new Dictionary<string, object>();
                                        }
                                        this.rawCaseData.Add(cd);

                                        // System entries are configured by the helper. Only the
                                        // other entries load their own workspace properties, after
                                        // which ReadOnly is forced back to true.
                                        bool caseDataSystem = caseDataHelper.UpdateSystemCaseDataAdvancedConfig(null, cd);

                                        if (!caseDataSystem)
                                        {
                                            Torravan.Platform.Commons.Collections.KeyValueCollection userProperties = cfgEnumeratorValueConfig.UserProperties;
                                            if (userProperties != null && userProperties.ContainsKey("interaction-workspace"))
                                            {
                                                Torravan.Platform.Commons.Collections.KeyValueCollection cdo;
                                                cdo = userProperties.GetAsKeyValueCollection("interaction-workspace");
                                                ICfgToCaseData cfgToCaseData = container.Resolve<ICfgToCaseData>();
                                                cfgToCaseData.LoadCfgCaseData(cd, cdo);
                                                cd.ReadOnly = true;
                                            }
                                        }
                                    }
                                }
                            }

                            // Disposition data from configuration is used only when no section
                            // supplied it.
                            if (!compleateSnapshotUsage)
                            {
                                IDispositionCode dispositionCode = ModelHelper.GetDispositionCode(container, userDataValue, coreOptions);
                                if (dispositionCode != null)
                                {
                                    DispositionCodeLabel = dispositionCode.Label;
                                    dispositionCodeKey = dispositionCode.CodeKeyName;

                                    foreach (IDispositionCodeValue dispositionCodeValue in dispositionCode.ListOfDispositionCodeValue)
                                    {
                                        dispositionCodeValues.Add(dispositionCodeValue.Name, dispositionCodeValue.DisplayName);
                                        // Each value is released after its name and display name
                                        // are copied.
                                        dispositionCodeValue.Release();
                                    }
                                }
                            }
                        }
                        catch (ProtocolException ex)
                        {
                            log.WarnFormat("UserData: Connection Config Server Exception: {0}", ex.Message);
                        }
                        catch (Exception ex)
                        {
                            log.Debug("Cannot get the CaseData BusinessAttribute from the configuration server. " + ex.ToString());
                        }
                    }
                }
                {
                    // Runs on every assignment. It hands the Option entries to the attached-data
                    // dictionary, then rebuilds the lists from staged configuration entries or
                    // from kvc and the order string.
                    IConfigAttachedData configAttached = (IConfigAttachedData)configAttachedData;
                    configAttached.AttachedData = optionsData;
                    if (noURSData) 
                    {
                        UpdateCaseData();
                    } 
                    else
                    {
                        UpdateCaseData(kvc, CaseDataOrder);
                    }
                    UpdateDispositionCode();
                    // Colors come from options, which may have been replaced above.
                    OnPropertyChanged("HeaderForegroundColor");
                    OnPropertyChanged("FrameColor");
                }
            }
        }

        /// <summary>
        /// Builds one line when a disposition key is known. The value is the translated "None" when
        /// the user data lacks the key or holds an empty value. For example, with the map S1 to
        /// "Sold", the value S1 shows "Sold" and an unknown S9 shows "S9".
        /// </summary>
        private void UpdateDispositionCode()
        {
            if (ListOfDispositionCode != null)
            {
                lock (((System.Collections.ICollection)ListOfDispositionCode).SyncRoot)
                {
                    ListOfDispositionCode.Clear();

                    if (!string.IsNullOrEmpty(dispositionCodeKey))
                    {
                        LanguageDictionary dic = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                        string value = dic.Translate("Windows.Common.Label.None", "Text", "None", typeof(string)) as string;
                        if (UserData.ContainsKey(dispositionCodeKey) && !string.IsNullOrEmpty(UserData.GetAsString(dispositionCodeKey)))
                        {
                            string valueCode = UserData.GetAsString(dispositionCodeKey);
                            if (dispositionCodeValues.ContainsKey(valueCode))
                            {
                                value = dispositionCodeValues[UserData.GetAsString(dispositionCodeKey)];
                            }
                            else
                            {
                                value = valueCode;
                            }
                        }
                        string displayName = dic.Translate("Windows.StaticCaseDataView.DispositionLabel", "Text", "Selectedpppp:", typeof(string)) as string;
                        ListOfDispositionCode.Add(new CaseData()
                        {
                            Key = dispositionCodeKey,
                            DisplayName = displayName,
                            IsAttachedData = false,
                            DataValue = value,
                            ReadOnly = true
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Matches staged entries to user data. The first value of a key fills the staged entry
        /// itself and marks it used; each further value gets a clone. For example, key "Tag" with
        /// values "a" and "b" yields the staged entry with "a" and a clone with "b". A null clone
        /// is skipped.
        /// </summary>
        private void UpdateCaseData()
        {
            lock (((System.Collections.ICollection)ListOfCaseData).SyncRoot)
            {
                ListOfCaseData.Clear();

                if (UserData == null)
                    return;

                // Staged entries whose key is absent from the user data produce nothing.
                foreach (CaseData cd in rawCaseData)
                {
                    if (UserData.ContainsKey(cd.Key))
                    {
                        foreach (object value in UserData.GetValues(cd.Key))
                        {
                            if (cd.IsAlreadyUsed)
                            {
                                CaseData cloneCd = caseDataHelper.CloneConfigurationCaseData(cd);
                                if (cloneCd != null)
                                {
                                    if (caseDataHelper.IsCaseDataSystem(cloneCd))
                                    {

                                        caseDataHelper.SetSystemCaseDataValue(cloneCd, value);

                                    }
                                    else
                                    {
                                        cloneCd.DataValue = value;
                                    }
                                    ListOfCaseData.Add(cloneCd);
                                }
                            }
                            else
                            {
                                cd.IsAlreadyUsed = true;
                                if (caseDataHelper.IsCaseDataSystem(cd))
                                {
                                    caseDataHelper.SetSystemCaseDataValue(cd, value);
                                }
                                else
                                {
                                    cd.DataValue = value;
                                }
                                ListOfCaseData.Add(cd);
                            }
                        }
                    }
                }

                (ListOfCaseData as SortableObservableCollection<CaseData>).Sort();
                // Clearing the staging list means a second call without a new UserData assignment
                // leaves ListOfCaseData empty. The early return on null UserData skips this clear.
                rawCaseData.Clear();
            }
        }

        /// <summary>
        /// Creates one entry per value for each key present in both caseDataKey and the user data.
        /// Every entry shares the same advanced dictionary, or null when no URL expression is set.
        /// </summary>
        private void UpdateCaseData(KeyValueCollection caseDataKey, string caseDataOrder)
        {
            lock (((System.Collections.ICollection)ListOfCaseData).SyncRoot)
            {
                ListOfCaseData.Clear();

                if (UserData == null)
                    return;

                IList<string> caseDataOrderList = new List<string>();
                if (string.IsNullOrEmpty(caseDataOrder))
                {
                    caseDataOrder = "";
                }
                string[] toto = caseDataOrder.Split(new char[] { ',', ';', '|', '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
                for (int ijob = 0; ijob < toto.Length; ijob++)
                {
                    caseDataOrderList.Add(toto[ijob].Trim());
                }

                Dictionary<string, object> advanced = null;
                string expressionURL = options.ExpressionURL;
                bool previewEnable = options.InteractionCaseDataEnableURLPreview;
                string previewSize = options.InteractionCaseDataSizeURLPreview;
                if (!string.IsNullOrEmpty(expressionURL))
                {
                    advanced = new Dictionary<string, object>();
                    advanced["expression.url"] = expressionURL;
                    if (previewEnable)
                    {
                        advanced["url-preview.enable"] = "true";
                        advanced["url-preview.size"] = previewSize;
                    }
                }

                // Keys found only in the user data, and not in caseDataKey, are not shown.
                foreach (String kv in caseDataKey.Keys)
                {
                    if (UserData.ContainsKey(kv))
                    {
                        int order = Int32.MaxValue;
                        if (caseDataOrderList.Contains(kv))
                        {
                            order = caseDataOrderList.IndexOf(kv);
                        }
                        foreach (object value in UserData.GetValues(kv))
                        {
                            ListOfCaseData.Add(new CaseData()
                            {
                                Key = kv,
                                DisplayName = caseDataKey.GetAsString(kv),
                                IsAttachedData = true,
                                DataValue = value,
                                ReadOnly = true,
                                Order = order,
                                AdvancedConfig = advanced
                            });
                        }
                    }
                }
                (ListOfCaseData as SortableObservableCollection<CaseData>).Sort();
            }
        }

        /// <summary>
        /// Linear scan that returns the first entry with the given key, or null when none matches.
        /// </summary>
        protected CaseData ContainsInListOfCaseData(string key)
        {
            foreach (CaseData item in ListOfCaseData)
            {
                if (item.Key == key)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Read from the current options; the UserData setter raises its change after options may
        /// have been replaced.
        /// </summary>
        public SolidColorBrush FrameColor
        {
            get
            {
                return options.InteractionCaseDataFrameColor;
            }
        }

        /// <summary>
        /// Follows the same options as FrameColor and is notified at the same point.
        /// </summary>
        public SolidColorBrush HeaderForegroundColor
        {
            get
            {
                return options.InteractionCaseDataHeaderForegroundColor;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
