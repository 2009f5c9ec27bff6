/*
 * Turns one interaction's case data into view-model state for a WPF view. Each item pairs a key
 * with a display name and a value. Item definitions come from one of two places: a business
 * attribute (an enumerator read from the configuration server), or shared information carried in
 * the interaction's UserData. Item values come from the interaction's attached data. Setting
 * Interaction detaches from the previous interaction and runs AddInteraction. AddInteraction picks
 * a view-data key context, creates the backing ObservableCollections inside the interaction's
 * ViewData, builds the definitions with UpdateCaseData and fills their values with
 * InteractionUpdate. Later interaction events, property changes and configuration changes repeat
 * these steps, and the Refresh methods recompute the flags raised through PropertyChanged.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Torravan.Desktop.Infrastructure.Commands;
    using Torravan.Desktop.Infrastructure.Configuration;
    using Torravan.Desktop.Infrastructure.ObjectFormat;
    using Torravan.Desktop.Modules.Core;
    using Torravan.Desktop.Modules.Core.Configurations;
    using Torravan.Desktop.Modules.Core.DisplayFormat;
    using Torravan.Desktop.Modules.Core.Model.Agents;
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Desktop.Modules.Core.SDK.Configurations;
    using Torravan.Desktop.Modules.Core.Trace;
    using Torravan.Desktop.Modules.Windows.Interactions;
    using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
    using Torravan.Desktop.Modules.Windows.Views.Interactions;
    using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Enterprise.Model.ComponentModel;
    using Visibility = System.Windows.Visibility;
    using Torravan.Enterprise.Model.Interaction;
    using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
    using Torravan.Enterprise.Model.ServiceModel;
    using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
    using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
    using Torravan.Platform.Commons.Logging;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Configuration.Protocols.Types;
    using Microsoft.Practices.Unity;
    using Tomers.WPF.Localization;

    /// <summary>
    /// The instance stores neither list itself. ListOfCaseData and ListOfAdditionalCaseData live in
    /// the current interaction's ViewData under keys built from contextCaseDataViewModel, so their
    /// contents belong to the interaction. Detaching and then reattaching the same interaction
    /// finds the same collections again. The instance also records itself in the interaction's
    /// UserData under "CaseDataViewModel" whenever an interaction is assigned.
    /// </summary>
    internal class CaseDataViewModel : ICaseDataViewModel
    {
        #region Global Variables and Constant Definitions

        /// <summary>
        /// The view data key of the list of case data.
        /// </summary>
        private const string ViewDataKey_ListOfCaseData = "CaseDataViewModel_ListOfCaseData";

        /// <summary>
        /// The view data key of the list of additional case data.
        /// </summary>
        private const string ViewDataKey_ListOfAdditionalCaseData = "CaseDataViewModel_ListOfAdditionalCaseData";

        /// <summary>
        /// The agent.
        /// </summary>
        private readonly IAgent agent;

        /// <summary>
        /// The config manager.
        /// </summary>
        private readonly IConfigManager configManager;

        /// <summary>
        /// The configuration service.
        /// </summary>
        private readonly IConfigurationService configurationService;

        /// <summary>
        /// The entrepriseService service.
        /// </summary>
        private readonly IEnterpriseServiceProvider entrepriseService;

        /// <summary>
        /// The case data helper
        /// </summary>
        private readonly ICaseDataHelper caseDataHelper;

        /// <summary>
        /// Current interaction
        /// </summary>
        private IInteraction interaction;

        /// <summary>
        /// The container.
        /// </summary>
        private IUnityContainer container;

        /// <summary>
        /// The logger.
        /// </summary>
        private readonly Torravan.Platform.Commons.Logging.ILogger log;
        /// <summary>
        /// Counter shared by every instance in the process. It starts at 1 and is only read or
        /// advanced inside AssignUniqueId under idNumLock, so concurrent constructors cannot hand
        /// out the same value.
        /// </summary>
        private static int idNum = 1;
        private static object idNumLock = new object();
        /// <summary>
        /// Set once in the constructor from the shared counter. It is exposed through Id and
        /// appears in the SetEditableCurrentValue debug log, which makes log lines from different
        /// instances distinguishable.
        /// </summary>
        private int id;

        /// <summary>
        /// Unidentified text
        /// </summary>
        private string unidentifiedText;

        /// <summary>
        /// Configuration manager named "SharedInformation" that chains configSharedAttachedData. It
        /// is rebuilt on every call to ConfigureShareInformation or
        /// ConfigureOptionsFromShareInformation.
        /// </summary>
        private IConfigManager configManagerSharedInformation;

        /// <summary>
        /// Dictionary resolved under the name "ConfigAttachedData". Its AttachedData receives the
        /// "Option." entries taken from the shared information, so sharedOptions can read those
        /// entries as configuration values.
        /// </summary>
        private IConfigDictionary configSharedAttachedData;

        /// <summary>
        /// Options read through configManagerSharedInformation. The field stays null until one of
        /// the two Configure methods runs, and Unload sets it back to null. InteractionUpdate
        /// treats null as a sign that the shared definitions still need to be built. FrameColor and
        /// HeaderForegroundColor read from it whenever IsSharedInformation is true.
        /// </summary>
        private CoreOptions sharedOptions;

        /// <summary>
        /// The source label.
        /// </summary>
        private IFormattedDisplayLabel sourceLabel;

        /// <summary>
        /// Indicates if the current interaction is displayed as a toast.
        /// </summary>
        private bool isToast;

        /// <summary>
        /// The keys of the attached data.
        /// </summary>
        private IList<string> attachedDataKeys = new List<string>();

        /// <summary>
        /// The current context of the view data keys.
        /// </summary>
        private string contextCaseDataViewModel = "Init";

        /// <summary>
        /// The previous context of the view data keys.
        /// </summary>
        private string oldContextCaseDataViewModel = "";

        /// <summary>
        /// Indicates whether the display can expand.
        /// </summary>
        private bool canExpand = true;

        /// <summary>
        /// The refresh lock.
        /// </summary>
        private object lockRefresh = new object();

        #endregion

        #region Private Methods

        /// <summary>
        /// The post-increment returns the old value, so with idNum at 5 this instance gets 5 and
        /// idNum becomes 6. The first instance created in the process gets 1. Both debug lines sit
        /// inside the lock, so their logged counter values match the assignment.
        /// </summary>
        private int AssignUniqueId()
        {
            int r;
            lock (CaseDataViewModel.idNumLock)
            {
                log.DebugFormat("AssignUniqueId - static idNum is {0}", idNum);
                r = idNum++;
                log.DebugFormat("AssignUniqueId - Assigned id={0}; static idNum is now {1}", r, idNum);
            }
            return r;
        }

        /// <summary>
        /// Read-only identity of this instance, fixed in the constructor and never changed
        /// afterwards.
        /// </summary>
        public int Id
        {
            get { return this.id; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="CaseDataViewModel"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="log">The log.</param>
        /// <param name="agent">The agent.</param>
        /// <param name="configManager">The config manager.</param>
        /// <param name="configurationService">The configuration service.</param>
        /// <param name="entrepriseService">The entrepriseService service.</param>
        /// <param name="caseDataHelper">The caseData Helper</param> 
        public CaseDataViewModel(IUnityContainer container, Torravan.Platform.Commons.Logging.ILogger log, IAgent agent, IConfigManager configManager, IConfigurationService configurationService, IEnterpriseServiceProvider entrepriseService, ICaseDataHelper caseDataHelper)
        {
            this.container = container;
            // Every later log call in the class goes through this child logger. It must be
            // assigned before AssignUniqueId runs, because that method logs through this field.
            this.log = log.CreateChildLogger("CaseDataViewModel");
            this.log.Debug("CaseDataViewModel()");
            this.agent = agent;
            this.configManager = configManager;
            this.entrepriseService = entrepriseService;
            this.configurationService = configurationService;
            this.caseDataHelper = caseDataHelper;

            // Translated placeholder text. It becomes the source label's Id, so the label has a
            // value to show before any interaction's formatted object is added to it.
            this.unidentifiedText = LanguageDictionary.Current.Translate<string>("Windows.CaseDataView.TextUnidentified", "Text");

            // The label is resolved per instance. It is configured here, attached to an
            // interaction's formatted object in AddInteraction, detached in RemoveInteraction, and
            // released and nulled in Unload.
            this.sourceLabel = container.Resolve<IFormattedDisplayLabel>();

            this.sourceLabel.OptionId = WindowsOptions.Default.FormatCaller;
            this.sourceLabel.DefaultOptionFormat = WindowsOptions.Default.FormatCallerDefaultOptionFormat;
            this.sourceLabel.Id = this.unidentifiedText;

            // Unknow means interaction_InteractionEvent skips its display-mode comparison, so
            // value updates are never suppressed for that reason until a caller sets another mode.
            ViewDisplayMode = DisplayMode.Unknow;

            // This runs after the logger is set, because AssignUniqueId writes debug lines through
            // this.log.
            this.id = AssignUniqueId();
            log.DebugFormat("CaseDataViewModel::CaseDataViewModel - id={0}", id);
        }

        /// <summary>
        /// Gets sharedUserData 
        /// </summary>
        /// <value>The attached data information.</value>
        private IAttributeDataManager<IDynamicAttribute> SharedUserData
        {
            // Resolves the UserData collection that holds values. When UserData contains a
            // "SharedInformation" collection, the nested "UserData" inside it is returned.
            // Otherwise UserData itself is returned. The result is null when there is no
            // interaction, no enterprise interaction or no UserData. It is also null when the
            // lookup throws, in which case the exception is logged. Unlike IsSharedInformation,
            // this getter does not check IsMarkedConsultation.
            get
            {
                if (this.Interaction != null && this.Interaction.EntrepriseInteractionCurrent != null)
                {
                    try
                    {
                        var userDataBlacklist = interaction.EntrepriseInteractionCurrent.Data["UserData"];
                        if (userDataBlacklist != null)
                        {
                            var sharingInformation = userDataBlacklist.GetElementAsCollection("SharedInformation");
                            if (sharingInformation != null)
                            {
                                return sharingInformation.GetElementAsCollection("UserData");
                            }
                            else
                            {
                                return userDataBlacklist;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        this.log.Error("SharedUserData, Exception", e);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the attached data information.
        /// </summary>
        /// <value>The attached data information.</value>
        private IAttributeDataManager<IDynamicAttribute> AttachedDataInformation
        {
            // Returns the "IWAttachedDataInformation" collection nested in SharedUserData. It
            // returns null when SharedUserData is null or when the lookup throws. Every
            // shared-information reader in this class (order, "CaseData." and "Option." keys,
            // business attribute names) goes through this property.
            get
            {
                var userDataBlacklist = this.SharedUserData;
                if (userDataBlacklist != null)
                {
                    try
                    {
                        return userDataBlacklist.GetElementAsCollection("IWAttachedDataInformation");
                    }
                    catch (Exception e)
                    {
                        this.log.Error("AttachedDataInformation, Exception", e);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [display can expand].
        /// </summary>
        /// <value><c>true</c> if [display can expand]; otherwise, <c>false</c>.</value>
        public bool CanExpand
        {
            get { return this.canExpand; }

            // Raises CanExpand only when the value actually changes, so assigning the same value
            // causes no binding refresh.
            set
            {
                if (value != this.canExpand)
                {
                    this.canExpand = value;
                    this.OnPropertyChanged("CanExpand");
                }
            }
        }

        private bool isContainingVisibleInformation;
        /// <summary>
        /// Gets or sets a value indicating whether [interaction is containing visible information].
        /// </summary>
        /// <value><c>true</c> if [interaction is containing visible information]; otherwise, <c>false</c>.</value>
        public bool IsContainingVisibleInformation
        {
            get { return this.isContainingVisibleInformation; }

            set
            {
                if (value != this.isContainingVisibleInformation)
                {
                    this.isContainingVisibleInformation = value;
                    this.OnPropertyChanged("IsContainingVisibleInformation");
                }
            }
        }

        private bool readOnly;
        /// <summary>
        /// Besides notifying, a real change calls RefreshReadOnlyOfAdditionalCaseData. That call
        /// forces every additional item to read-only when the new value is true. A change to false
        /// leaves the additional items as they are.
        /// </summary>
        public bool ReadOnly
        {
            get { return this.readOnly; }

            set
            {
                if (value != this.readOnly)
                {
                    this.readOnly = value;
                    this.OnPropertyChanged("ReadOnly");
                    this.RefreshReadOnlyOfAdditionalCaseData();
                }
            }
        }

        /// <summary>
        /// Replaces nothing; it only asks bindings to re-read the property, which fetches the
        /// collection from ViewData under the current context key.
        /// </summary>
        public void RefreshListOfCaseData()
        {
            this.OnPropertyChanged("ListOfCaseData");
        }

        /// <summary>
        /// Same as RefreshListOfCaseData, for the additional list's ViewData key.
        /// </summary>
        public void RefreshListOfAdditionalCaseData()
        {
            this.OnPropertyChanged("ListOfAdditionalCaseData");
        }
        /// <summary>
        /// Re-raises both lists, then recomputes the visibility, read-only and can-add flags.
        /// RefreshReadOnlyMode runs before the can-add check. Both checks read the isToast field
        /// that UpdateCaseData last stored.
        /// </summary>
        public void RefreshAll()
        {
            this.RefreshListOfCaseData();
            this.RefreshListOfAdditionalCaseData();
            this.RefreshIsContainedInformation();
            this.RefreshReadOnlyMode();
            this.RefreshIsItPossibleToAddAdditionalCaseData();
        }

        /// <summary>Indicates if the instance is in a Toast context</summary>
        private bool isToastContext;

        /// <summary>Gets or sets a value indicating whether the instance is in a Toast context</summary>
        /// <value><c>true</c> if the instance is in a Toast context; otherwise, <c>false</c>.</value>
        public bool IsToastContext
        {
            // IsToast reads this value. Changing it does not rebuild anything by itself; the lists
            // follow only on the next AddInteraction, for example after a configuration refresh or
            // a new Interaction assignment.
            get { return this.isToastContext; }

            set
            {
                if (value != this.isToastContext)
                {
                    this.isToastContext = value;
                    this.OnPropertyChanged("IsToastContext");
                }
            }
        }

        /// <summary>
        /// Gets IsSharedInformation 
        /// </summary>        
        private bool IsSharedInformation
        {
            // Returns true only for an interaction marked as a consultation whose UserData
            // contains either a "SharedInformation" or an "IWAttachedDataInformation" collection.
            // Any exception during the lookup is logged and the getter returns false. This one
            // flag switches definition loading, colors and can-add onto the shared path.
            get
            {
                if (Interaction != null && Interaction.EntrepriseInteractionCurrent != null && Interaction.IsMarkedConsultation)
                {
                    try
                    {
                        var userData = interaction.EntrepriseInteractionCurrent.Data["UserData"];
                        if (userData != null)
                        {
                            var sharingInformation = userData.GetElementAsCollection("SharedInformation");
                            if (sharingInformation != null)
                            {
                                return true;
                            }

                            var attachedData = userData.GetElementAsCollection("IWAttachedDataInformation");
                            if (attachedData != null)
                            {
                                return true;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        this.log.Error("IsSharedInformation, Exception", e);
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets IsMode814 
        /// </summary>        
        private bool IsMode814
        {
            // True when the interaction carries shared information and that information names a
            // "CaseDataBusinessAttribute". In that case UpdateCaseData still queries the
            // configuration server, but it takes the attribute name and the options from the
            // shared information rather than from the contextual configuration.
            get
            {
                if (IsSharedInformation)
                {
                    var attachedDataInformation = AttachedDataInformation;
                    if (attachedDataInformation != null)
                    {
                        if (attachedDataInformation.ContainsKey("CaseDataBusinessAttribute"))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Configures CaseDatas from the sharing information.
        /// </summary>
        private void ConfigureShareInformation(List<CaseData> attachedDatas)
        {
            // A fresh dictionary and configuration manager are built on every call, so
            // sharedOptions only reflects the options collected in this call. The options are read
            // at 490–492, after 488 has handed the "Option." entries to the dictionary.
            this.configSharedAttachedData = this.container.Resolve<IConfigDictionary>("ConfigAttachedData");
            this.configManagerSharedInformation = this.configManager.CreateConfigManager("SharedInformation");
            this.configManagerSharedInformation.DictionaryChain.Add(this.configSharedAttachedData);
            this.sharedOptions = CoreOptions.CreateNewInstance(this.configManagerSharedInformation);

            KeyValueCollection attachedDatasOptions = new KeyValueCollection();

            // interaction.Attributes AttachedData
            var attachedDataInformation = AttachedDataInformation;
            if (attachedDataInformation != null)
            {
                // In Sharing Information, order exists for attached data without format business attribute.
                IList<string> orders = new List<string>();

                // Computes the requested order.
                var tmpOrder = "";
                // The order string is split on any of ",", ";", "|", "/" or "\", and each part is
                // trimmed. For example "Name; Phone|Account" becomes ["Name", "Phone", "Account"].
                // A missing or non-string value gives an empty list.
                if (attachedDataInformation.ContainsKey("CaseDataOrder"))
                {
                    tmpOrder = attachedDataInformation["CaseDataOrder"].Value as string;
                    if (tmpOrder == null)
                    {
                        tmpOrder = "";
                    }
                }

                string[] separators = new string[] { ",", ";", "|", "/", @"\" };
                string[] splitOrders = tmpOrder.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < splitOrders.Length; i++)
                {
                    orders.Add(splitOrders[i].Trim());
                }

                // Case data
                foreach (var key in attachedDataInformation.AllKeys)
                {
                    // A key "CaseData.Phone" creates an item with key "Phone", with the key's
                    // value as its display name. Each item is read-only and starts with an empty
                    // value. Keys already present in attachedDataKeys are skipped, so a repeated
                    // definition yields a single item.
                    if (key.StartsWith("CaseData."))
                    {
                        var key2 = key.Substring("CaseData.".Length);
                        if (!this.attachedDataKeys.Contains(key2))
                        {
                            // The order is the item's position in the order list. With the example
                            // order, "Phone" gets 1 and any key not listed gets Int32.MaxValue,
                            // which places it after every listed key under an order-based sort.
                            var myOrder = Int32.MaxValue;

                            if (orders.Contains(key2))
                            {
                                myOrder = orders.IndexOf(key2);
                            }

                            this.attachedDataKeys.Add(key2);

                            attachedDatas.Add(new CaseData(this.log)
                            {
                                Key = key2,
                                DisplayName = attachedDataInformation.GetElementAsString(key),
                                IsAttachedData = true,
                                Order = myOrder,
                                DataValue = "",
                                ReadOnly = true
                            });
                        }
                    }
                    else if (key.StartsWith("Option."))
                    {
                        // Strips the prefix, so "Option.expression.url" becomes configuration key
                        // "expression.url" in the shared dictionary.
                        attachedDatasOptions.Add(key.Substring("Option.".Length), attachedDataInformation.GetElementAsString(key));
                    }
                }

                // Options 
                IConfigAttachedData myAttachedData = (IConfigAttachedData)this.configSharedAttachedData;
                myAttachedData.AttachedData = attachedDatasOptions;

                string expressionURL = this.sharedOptions.ExpressionURL;
                bool enableUrlPreview = this.sharedOptions.InteractionCaseDataEnableURLPreview;
                string sizeUrlPreview = this.sharedOptions.InteractionCaseDataSizeURLPreview;

                // The URL settings apply only when an expression URL is configured. Every item in
                // the list is given this same dictionary instance, so a change made through one
                // item's AdvancedConfig is visible from all of them.
                if (!string.IsNullOrEmpty(expressionURL))
                {
                    Dictionary<string, object> advanced = null;
                    advanced = new Dictionary<string, object>();
                    advanced["expression.url"] = expressionURL;
                    if (enableUrlPreview)
                    {
                        advanced["url-preview.enable"] = "true";
                        advanced["url-preview.size"] = sizeUrlPreview;
                    }

                    foreach (var caseData in attachedDatas)
                    {
                        caseData.AdvancedConfig = advanced;
                    }
                }
            }
        }

        /// <summary>
        /// Configures options from the sharing information.
        /// </summary>
        private void ConfigureOptionsFromShareInformation()
        {
            // This is the Mode814 variant. It builds the same shared configuration chain and
            // copies the "Option." entries. It creates no items, because in that mode the
            // definitions come from the configuration server.
            this.configSharedAttachedData = this.container.Resolve<IConfigDictionary>("ConfigAttachedData");
            this.configManagerSharedInformation = this.configManager.CreateConfigManager("SharedInformation");
            this.configManagerSharedInformation.DictionaryChain.Add(this.configSharedAttachedData);
            this.sharedOptions = CoreOptions.CreateNewInstance(this.configManagerSharedInformation);

            KeyValueCollection attachedDatasConfiguration = new KeyValueCollection();

            var attachedDataInformation = AttachedDataInformation;
            if (attachedDataInformation != null)
            {
                // Options 
                foreach (var key in attachedDataInformation.AllKeys)
                {
                    if (key.StartsWith("Option."))
                    {
                        attachedDatasConfiguration.Add(key.Substring("Option.".Length), attachedDataInformation.GetElementAsString(key));
                    }
                }

                // When the resolved dictionary does not implement IConfigAttachedData, the options
                // are dropped silently. sharedOptions then reads only what the rest of the chain
                // provides.
                IConfigAttachedData myAttachedData = this.configSharedAttachedData as IConfigAttachedData;
                if (myAttachedData != null)
                {
                    myAttachedData.AttachedData = attachedDatasConfiguration;
                }
            }
        }

        /// <summary>
        /// Gets Data Description of CaseData BusinessAttribute from Sharing Information
        /// </summary>
        private string GetInteractionCaseDataFormatBusinessAttributeShareInformation()
        {
            // Returns the name of the business attribute named in the shared information. The
            // result is an empty string when the information or the key is missing, and
            // UpdateCaseData skips the server query on an empty name.
            var attachedDataInformation = AttachedDataInformation;
            if (attachedDataInformation != null)
            {
                if (attachedDataInformation.ContainsKey("CaseDataBusinessAttribute"))
                {
                    return attachedDataInformation.GetElementAsString("CaseDataBusinessAttribute");
                }
            }

            return "";
        }

        /// <summary>
        /// Gets Data Description of tost CaseData  BusinessAttribute from Sharing Information
        /// </summary>
        private string GetInteractionToastCaseDataFormatBusinessAttributeShareInformation()
        {
            // Toast counterpart of the method above, reading "ToastCaseDataBusinessAttribute". It
            // likewise returns an empty string when the value is absent.
            var attachedDataInformation = AttachedDataInformation;
            if (attachedDataInformation != null)
            {
                if (attachedDataInformation.ContainsKey("ToastCaseDataBusinessAttribute"))
                {
                    return attachedDataInformation.GetElementAsString("ToastCaseDataBusinessAttribute");
                }
            }

            return "";
        }

        /// <summary>
        /// Loads the case data definitions from the configuration server.
        /// </summary>
        /// <param name="interaction">The current interaction.</param>       
        /// <param name="updateListOfCaseData">The boolean to to update the list of case datas.</param> 
        private void UpdateCaseData(IInteraction interaction, bool updateListOfCaseData)
        {
            // Builds the definition items for the interaction, using one of three sources. Plain
            // shared information creates the items locally from the "CaseData." keys and makes no
            // server call. Mode814 queries the server for the attribute named in the shared
            // information. Every other case queries the server for the attribute named in the
            // contextual options. The items are sorted and appended to ListOfCaseData only when
            // updateListOfCaseData is true, but attachedDataKeys is always rebuilt.
            // InteractionUpdate later uses those keys to decide which items to hide.
            var sharedInformation = true;

            string expressionURL_Shared = null;
            bool enableUrlPreview_Shared = false;
            string sizeUrlPreview_Shared = null;

            var isMode814 = false;

            List<CaseData> listOfcaseDataToRemove = null;

            // The keys list is cleared and refilled under its SyncRoot. InteractionUpdate and
            // InteractionUpdateFromGetAllAllAttachedData take the same lock, so a value pass never
            // sees a half-built key set.
            lock (((ICollection)this.attachedDataKeys).SyncRoot)
            {
                sharedInformation = true;

                listOfcaseDataToRemove = new List<CaseData>();

                // Clearing first makes the duplicate checks below apply within this run only. A
                // key loaded by an earlier run does not block it from being loaded again.
                this.attachedDataKeys.Clear();

                // Plain shared information fills the list and turns off the server path. Mode814
                // only loads the shared options and keeps the server path on.
                if (IsSharedInformation)
                {
                    if (!IsMode814)
                    {
                        ConfigureShareInformation(listOfcaseDataToRemove);
                        sharedInformation = false;
                    }
                    else
                    {
                        isMode814 = true;
                        ConfigureOptionsFromShareInformation();
                    }
                }

                if (sharedInformation)
                {
                    try
                    {
                        CfgEnumeratorQuery query = new CfgEnumeratorQuery();
                        query.TenantDbid = this.configurationService.WorkingTenant;

                        // The URL settings follow the same source as the attribute name:
                        // sharedOptions in Mode814, the contextual options of the current
                        // interaction otherwise.
                        if (isMode814)
                        {
                            expressionURL_Shared = sharedOptions.ExpressionURL;
                            enableUrlPreview_Shared = sharedOptions.InteractionCaseDataEnableURLPreview;
                            sizeUrlPreview_Shared = sharedOptions.InteractionCaseDataSizeURLPreview;
                        }
                        else
                        {
                            expressionURL_Shared = CoreOptions.GetContextualInstance(this.Interaction).ExpressionURL;
                            enableUrlPreview_Shared = CoreOptions.GetContextualInstance(this.Interaction).InteractionCaseDataEnableURLPreview;
                            sizeUrlPreview_Shared = CoreOptions.GetContextualInstance(this.Interaction).InteractionCaseDataSizeURLPreview;
                        }

                        // Stored in the field, not just used locally, because RefreshReadOnlyMode
                        // and RefreshIsItPossibleToAddAdditionalCaseData read it later. Both force
                        // read-only or no-add for toasts.
                        isToast = IsToast(interaction);

                        if (isMode814)
                        {
                            if (isToast)
                            {
                                query.Name = this.GetInteractionToastCaseDataFormatBusinessAttributeShareInformation();
                            }
                            else
                            {
                                query.Name = this.GetInteractionCaseDataFormatBusinessAttributeShareInformation();
                            }
                        }
                        else if (isToast)
                        {
                            query.Name = CoreOptions.GetContextualInstance(this.Interaction).ToastCaseDataFormatBusinessAttribute;
                        }
                        else
                        {
                            query.Name = CoreOptions.GetContextualInstance(this.Interaction).InteractionCaseDataFormatBusinessAttribute;
                        }

                        if (log.IsInfoEnabled)
                        {
                            log.InfoFormat("CaseDataFormatBusinessAttribute (IsToast:{0}): '{1}' {2}", this.isToast, query.Name, this.Interaction);
                        }

                        CfgEnumerator enumerator = null;

                        // An empty attribute name skips the query entirely. The enumerator then
                        // stays null and no server definitions are produced; the run still sorts,
                        // appends and refreshes.
                        if (!string.IsNullOrEmpty(query.Name))
                        {
                            enumerator = this.configurationService.RetrieveObject<CfgEnumerator>(query);
                        }

                        if (enumerator != null)
                        {
                            // In Configuraiton, order exists only for attached data without format business attribute.
                            IList<string> orders = new List<string>();

                            // Computes the requested order.
                            if (enumerator.UserProperties.ContainsKey("interaction-workspace"))
                            {
                                // The order lives in the enumerator's own "interaction-workspace"
                                // user properties. The key is "toast.case-data.order" for toasts
                                // and "interaction.case-data.order" otherwise. The string is split
                                // the same way as the shared order.
                                var interactionWorkspace = enumerator.UserProperties.GetAsKeyValueCollection("interaction-workspace");

                                var tmpOrder = "";
                                if (isToast)
                                {
                                    if (interactionWorkspace.ContainsKey("toast.case-data.order"))
                                    {
                                        tmpOrder = interactionWorkspace.GetAsString("toast.case-data.order");
                                    }
                                }
                                else
                                {
                                    if (interactionWorkspace.ContainsKey("interaction.case-data.order"))
                                    {
                                        tmpOrder = interactionWorkspace.GetAsString("interaction.case-data.order");
                                    }
                                }

                                if (string.IsNullOrEmpty(tmpOrder))
                                {
                                    tmpOrder = "";
                                }
                                else
                                {
                                    string[] separators = new string[] { ",", ";", "|", "/", @"\" };
                                    string[] splitOrders = tmpOrder.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                                    for (int i = 0; i < splitOrders.Length; i++)
                                    {
                                        orders.Add(splitOrders[i].Trim());
                                    }
                                }
                            }

                            CfgEnumeratorValueQuery enumeratorValueQuery = new CfgEnumeratorValueQuery();
                            enumeratorValueQuery.EnumeratorDbid = enumerator.DBID;
                            enumeratorValueQuery.TenantDbid = this.configurationService.WorkingTenant;

                            if (log.IsDebugEnabled)
                            {
                                log.Debug("RetrieveMultipleObjects Begin CfgEnumeratorValue");
                            }

                            // Fetches every value of the enumerator within the working tenant.
                            // Each enabled value becomes at most one item.
                            ICollection<CfgEnumeratorValue> enums = this.configurationService.RetrieveMultipleObjects<CfgEnumeratorValue>(enumeratorValueQuery);

                            if (log.IsDebugEnabled)
                            {
                                log.Debug("RetrieveMultipleObjects End CfgEnumeratorValue");
                            }

                            foreach (CfgEnumeratorValue enumerm in enums)
                            {
                                // Values that are not in the enabled state are ignored and produce
                                // no item.
                                if (enumerm.State == CfgObjectState.CFGEnabled)
                                {
                                    var myOrder = Int32.MaxValue;
                                    if (orders.Contains(enumerm.Name))
                                    {
                                        myOrder = orders.IndexOf(enumerm.Name);
                                    }

                                    if (!this.attachedDataKeys.Contains(enumerm.Name))
                                    {
                                        // The display name is computed by a formatted business
                                        // attribute resolved from the container, which is released
                                        // immediately after its FormattedString is read.
                                        var caseDatum = this.container.Resolve<IFormattedCfgBusinessAttribute>();
                                        caseDatum.Name = enumerm.Name;
                                        caseDatum.DisplayName = enumerm.DisplayName;
                                        caseDatum.Description = enumerm.Description;
                                        caseDatum.Parent = query.Name;
                                        caseDatum.AnnexValue = caseDatum.GetAnnexValue(enumerm.UserProperties);
                                        var displayName = caseDatum.FormattedString;
                                        caseDatum.Release();

                                        var caseData = new CaseData(this.log)
                                        {
                                            Key = enumerm.Name,
                                            DisplayName = displayName,
                                            IsAttachedData = true,
                                            Order = myOrder,
                                            DataValue = null,
                                            ReadOnly = true
                                        };

                                        // The helper decides whether this value is a system item.
                                        // If it is not, the value's own "interaction-workspace"
                                        // settings are loaded into the item, the expression URL is
                                        // applied only when those settings exist, and the item is
                                        // always kept. A system item is kept only when the helper
                                        // judges it valid for the interaction.
                                        bool systemCaseDataUsed = caseDataHelper.UpdateSystemCaseDataAdvancedConfig(enumerm.UserProperties, caseData);

                                        if (!systemCaseDataUsed)
                                        {
                                            if (enumerm.UserProperties != null && enumerm.UserProperties.ContainsKey("interaction-workspace"))
                                            {
                                                var interactionWorkspace = enumerm.UserProperties.GetAsKeyValueCollection("interaction-workspace");

                                                var cfgToCaseData = this.container.Resolve<ICfgToCaseData>();
                                                cfgToCaseData.LoadCfgCaseData(caseData, interactionWorkspace);

                                                SetCaseDataExpressionURL(caseData, expressionURL_Shared, enableUrlPreview_Shared, sizeUrlPreview_Shared);
                                            }

                                            this.attachedDataKeys.Add(enumerm.Name);
                                            listOfcaseDataToRemove.Add(caseData);
                                        }
                                        else
                                        {
                                            if (caseDataHelper.IsSystemCaseDataValid(interaction, caseData))
                                            {
                                                SetCaseDataExpressionURL(caseData, expressionURL_Shared, enableUrlPreview_Shared, sizeUrlPreview_Shared);

                                                this.attachedDataKeys.Add(enumerm.Name);
                                                listOfcaseDataToRemove.Add(caseData);
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                    catch (ProtocolException pe)
                    {
                        // Configuration server protocol errors are logged as warnings, other
                        // errors at debug level. In both cases the items built so far are still
                        // sorted, appended and refreshed below.
                        log.WarnFormat("UpdateCaseData: Connection Config Server Exception: {0}", pe.Message);
                    }
                    catch (Exception ex)
                    {
                        this.log.Debug("Cannot get the CaseData BusinessAttribute from the configuration server. " + ex.ToString());
                    }
                }

                // Sorts using CaseData's own comparison before the items are published, so the
                // view receives them in final order.
                listOfcaseDataToRemove.Sort();

                // AddInteraction passes false when the ViewData list already existed for this
                // context. That stops a reattached interaction from getting every definition
                // twice.
                if (updateListOfCaseData)
                {
                    lock (((ICollection)ListOfCaseData).SyncRoot)
                    {
                        foreach (var caseData in listOfcaseDataToRemove)
                        {
                            ListOfCaseData.Add(caseData);
                        }
                    }
                }

                // Runs inside the keys lock, so the can-add flag is recomputed against the freshly
                // built definitions.
                RefreshIsItPossibleToAddAdditionalCaseData();
            }
        }

        /// <summary>
        /// Sets the Case datas expression URL.
        /// </summary>        
        private void SetCaseDataExpressionURL(CaseData caseData, string expressionURL, bool enableUrlPreview, string sizeUrlPreview)
        {
            // Only items whose AdvancedConfig declares display-type "string" receive the URL
            // settings. Items without AdvancedConfig or of another type are left unchanged, as are
            // all items when no URL is configured.
            if (!string.IsNullOrEmpty(expressionURL))
            {
                if (caseData.AdvancedConfig != null && caseData.AdvancedConfig.ContainsKey("display-type"))
                {
                    var displayType = caseData.AdvancedConfig["display-type"] as string;

                    if ("string" == displayType)
                    {
                        caseData.AdvancedConfig["expression.url"] = expressionURL;
                        if (enableUrlPreview)
                        {
                            caseData.AdvancedConfig["url-preview.enable"] = "true";
                            caseData.AdvancedConfig["url-preview.size"] = sizeUrlPreview;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets or sets the interaction.
        /// </summary>
        /// <value>The interaction.</value>
        public IInteraction Interaction
        {
            get { return this.interaction; }

            // Order matters here. The old interaction's handlers are detached first, then the
            // field is assigned, then AddInteraction runs. AddInteraction reads this.Interaction
            // for its contextual options and ListOfCaseData, so it must see the new value.
            // Assigning the same instance does nothing.
            set
            {
                if (value != this.interaction)
                {
                    if (this.interaction != null)
                    {
                        this.RemoveInteraction(this.interaction);
                    }

                    this.interaction = value;

                    if (this.interaction != null)
                    {
                        this.AddInteraction(this.interaction);

                        // Registers this view model in the interaction's UserData under
                        // "CaseDataViewModel". The entry is not removed when a different
                        // interaction is assigned.
                        this.interaction.UserData["CaseDataViewModel"] = this;
                    }

                    // The colors are notified too, because they depend on the interaction through
                    // IsSharedInformation and the contextual options.
                    this.OnPropertyChanged("Interaction");
                    this.OnPropertyChanged("FrameColor");
                    this.OnPropertyChanged("HeaderForegroundColor");
                }
            }
        }

        /// <summary>
        /// Gets or sets the list of case datas.
        /// </summary>
        /// <value>The list.</value>
        public IList<CaseData> ListOfCaseData
        {
            // The storage key is the current context followed by the constant. With context
            // "ToastSomeAttr" the key is "ToastSomeAttrCaseDataViewModel_ListOfCaseData". The
            // getter returns null when there is no interaction, no ViewData or no entry for that
            // key. It also returns null when the stored value is not an ObservableCollection.
            get
            {
                if (this.Interaction == null || this.Interaction.ViewData == null)
                {
                    return null;
                }

                if (!this.Interaction.ViewData.ContainsKey(contextCaseDataViewModel + ViewDataKey_ListOfCaseData))
                {
                    return null;
                }

                return this.Interaction.ViewData[contextCaseDataViewModel + ViewDataKey_ListOfCaseData] as ObservableCollection<CaseData>;
            }

            set
            {
                if (this.Interaction == null || this.Interaction.ViewData == null)
                {
                    return;
                }

                // The value is written under the current context key. Assigning while no
                // interaction or ViewData exists is ignored without notifying.
                this.Interaction.ViewData[contextCaseDataViewModel + ViewDataKey_ListOfCaseData] = value;
                this.OnPropertyChanged("ListOfCaseData");
            }
        }

        /// <summary>
        /// Gets or sets the list of additional case datas.
        /// </summary>
        /// <value>The list.</value>
        public IList<CaseData> ListOfAdditionalCaseData
        {
            // Mirrors ListOfCaseData for the additional list, using the same context prefix.
            // AddInteraction creates both lists together.
            get
            {
                if (this.Interaction == null || this.Interaction.ViewData == null)
                {
                    return null;
                }

                if (!this.Interaction.ViewData.ContainsKey(contextCaseDataViewModel + ViewDataKey_ListOfAdditionalCaseData))
                {
                    return null;
                }

                return this.Interaction.ViewData[contextCaseDataViewModel + ViewDataKey_ListOfAdditionalCaseData] as ObservableCollection<CaseData>;
            }

            set
            {
                if (this.Interaction == null || this.Interaction.ViewData == null)
                {
                    return;
                }

                this.Interaction.ViewData[contextCaseDataViewModel + ViewDataKey_ListOfAdditionalCaseData] = value;
                this.OnPropertyChanged("ListOfAdditionalCaseData");
            }
        }

        /// <summary>
        /// Gets or sets the list of case data from last interactions
        /// </summary>
        public IList<CaseData> ListOfHistory { get; private set; }

        /// <summary>
        /// Gets the color of the frame.
        /// </summary>
        /// <value>The color of the frame.</value>
        public SolidColorBrush FrameColor
        {
            // In the shared case the color comes from sharedOptions. That field is filled only
            // once a Configure method has run, and Unload resets it to null.
            get
            {
                if ( IsSharedInformation )
                {
                    return sharedOptions.InteractionCaseDataFrameColor;
                }

                return CoreOptions.GetContextualInstance(this.Interaction).InteractionCaseDataFrameColor;
            }
        }

        /// <summary>
        /// Gets the color of the Header's foreground.
        /// </summary>
        /// <value>The color of the Header's foreground.</value>
        public SolidColorBrush HeaderForegroundColor
        {
            get
            {
                if (IsSharedInformation)
                {
                    return sharedOptions.InteractionCaseDataHeaderForegroundColor;
                }

                return CoreOptions.GetContextualInstance(this.Interaction).InteractionCaseDataHeaderForegroundColor;
            }
        }

        /// <summary>
        /// Gets Header.
        /// </summary>
        public string Header
        {
            get
            {
                // Translated on every read from the current culture's dictionary, falling back to
                // "Case Data", so a language change shows up on the next binding read.
                LanguageDictionary languageDictionnary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                return languageDictionnary.Translate("Windows.CaseData.Header", "String", "Case Data", typeof(string)) as string;
            }
        }


        /// <summary>
        /// Gets or sets mode of display
        /// </summary>
        public DisplayMode ViewDisplayMode { get; set; }

        /// <summary>
        /// Load method.
        /// </summary>
        public void Load()
        {
            // Subscriptions made here are removed in Unload, so each Load should be paired with
            // one Unload. RefreshAll then pushes the current state to the bindings.
            this.sourceLabel.PropertyChanged += new PropertyChangedEventHandler(this.sourceLabel_PropertyChanged);

            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged +=
                new PropertyChangedEventHandler(this.Instance_PropertyChanged);

            this.RefreshAll();
        }

        /// <summary>
        /// Unload method.
        /// </summary>
        public void Unload()
        {
            // Detaches the label handler, releases the label and nulls the field.
            // RemoveInteraction checks for the null and skips the label in that case. Unload does
            // not detach the interaction's own handlers.
            if (this.sourceLabel != null)
            {
                this.sourceLabel.PropertyChanged -= new PropertyChangedEventHandler(this.sourceLabel_PropertyChanged);
                
                ((IFormattedObject)this.sourceLabel).Release();
                this.sourceLabel = null;
            }

            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged -=
                new PropertyChangedEventHandler(this.Instance_PropertyChanged);

            // Clearing sharedOptions makes the next InteractionUpdate on a shared interaction
            // rebuild the shared configuration.
            this.sharedOptions = null;
        }

        /// <summary>
        /// ContextualConfigManager_s the multiple element dictionary changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Torravan.Desktop.Infrastructure.Configuration.MultipleElementDynamicCollectionEventArgs"/> instance containing the event data.</param>
        private void ContextualConfigManager_MultipleElementDictionaryChanged(object sender, MultipleElementDynamicCollectionEventArgs e)
        {
            // Reacts only to a change of the format business attribute that matches the current
            // toast state. A toast watches "toast.case-data.format-business-attribute"; anything
            // else watches "interaction.case-data.format-business-attribute". The first matching
            // element queues one refresh on the UI dispatcher and ends the loop. The refresh
            // detaches and reattaches the interaction, which recomputes the context key so the new
            // attribute's definitions are loaded.
            foreach (ConfigElement configElement in e.List)
            {
                if (IsToast(this.Interaction))
                {
                    if (configElement.Key.Contains("toast.case-data.format-business-attribute"))
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("[CaseData][Toast] The key '{0}' has been changed, new value is '{1}'", configElement.Key, configElement.Value);
                        }

                        // BeginInvoke returns at once. The remove-and-add runs later on the UI
                        // thread and reads this.Interaction at that moment, not at the time of the
                        // event.
                        var near = Application.Current.Dispatcher;
                        near.BeginInvoke(DispatcherPriority.Normal,
                                         new Action(
                                             () =>
                                             {
                                                 IInteraction iInteraction;
                                                 // Shares lockRefresh with
                                                 // interaction_InteractionEvent, so a value update
                                                 // and this rebuild never run at the same time.
                                                 lock (lockRefresh)
                                                 {
                                                     iInteraction = this.Interaction;

                                                     if (log.IsDebugEnabled)
                                                     {
                                                         log.DebugFormat("[CaseData] Refesh {0}", iInteraction);
                                                     }

                                                     this.RemoveInteraction(iInteraction);
                                                     this.AddInteraction(iInteraction);
                                                 }
                                             }));
                        break;
                    }
                }
                else
                {
                    if (configElement.Key.Contains("interaction.case-data.format-business-attribute"))
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("[CaseData] The key '{0}' has been changed, new value is '{1}'", configElement.Key, configElement.Value);
                        }

                        var near = Application.Current.Dispatcher;
                        near.BeginInvoke(DispatcherPriority.Normal,
                                         new Action(
                                             () =>
                                             {
                                                 IInteraction iInteraction;
                                                 lock (lockRefresh)
                                                 {
                                                     iInteraction = this.Interaction;

                                                     if (log.IsDebugEnabled)
                                                     {
                                                         log.DebugFormat("[CaseData] Refesh {0}", iInteraction);
                                                     }

                                                     this.RemoveInteraction(iInteraction);
                                                     this.AddInteraction(iInteraction);
                                                 }
                                             }));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the language context.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>;
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When the language changes, the extension registered for the interaction's type
            // refreshes the history items in ListOfCaseData. Failures are logged and not rethrown,
            // so one extension cannot break the language switch.
            try
            {
                if (this.interaction != null)
                {
                    IInteractionControlExtension interactionControlExtensionCaseData =
                        this.container.Resolve<IInteractionControlExtension>(this.interaction.Type);
                    if (interactionControlExtensionCaseData != null)
                    {
                        interactionControlExtensionCaseData.InteractionUpdateCaseDataHistoric(
                            this.Interaction, this.ListOfCaseData);
                    }
                }
            }
            catch (Exception ex)
            {
                this.log.Error("Instance_PropertyChanged InteractionUpdateCaseDataHistoric, Exception", ex);
            }
        }

        /// <summary>
        /// Determine if an interaction is a Toast interaction
        /// </summary>
        /// <param name="interaction">The interaction</param>
        /// <returns>True, if the interaction is a Toast interaction, false otherwise</returns>
        private bool IsToast(IInteraction interaction)
        {
            // Preview interactions count as a toast until they are initialized. A voice
            // interaction with a parent callback never counts as one. After that, the toast
            // context flag wins. Otherwise PresentedIn and Redirected states count as a toast.
            if (interaction.Type == "InteractionPullPreview" || interaction.Type == "InteractionGMECallbackPreview")
            {
                if (interaction.IsInitialized)
                {
                    return false;
                }

                return true;
            }

            if ((interaction.Type == "InteractionVoice") && (interaction.HasParentCallback))
            {
                log.Debug(
                    "[.Callback.] CaseDataPresentationModel::IsToast "
                    + interaction
                    + "... State = " + interaction.State
                    + "... HasParentCallback = " + interaction.HasParentCallback
                    + " ==> IsToast returns false "
                    );

                return false;
            }

            if (isToastContext)
            {
                return true;
            }

            // Reaching this line means isToastContext is false, so an IM interaction always yields
            // false and never reaches the state check below.
            if (interaction.Type == "InteractionIM")
            {
                return isToastContext;
            }

            if (interaction.State == InteractionStateType.PresentedIn
                || interaction.State == InteractionStateType.Redirected
                || interaction.State == InteractionStateType.PresentedIn)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds the interaction.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        private void AddInteraction(IInteraction interaction)
        {
            if (log.IsDebugEnabled)
            {
                // This is the entry point that connects an interaction to this instance and loads
                // its content. Every step runs inside one try block, so a failure anywhere is
                // logged and the remaining steps are skipped.
                log.Debug(string.Format(CultureInfo.InvariantCulture, "AddInteraction({0})", interaction != null ? interaction.InteractionId : "null"));
            }

            if (interaction != null)
            {
                try
                {
                    // The options come from the contextual instance of this.Interaction. When
                    // called from the setter or a refresh, that is already the interaction being
                    // added.
                    string caseDataFormatBusinessAttribute = "";
                    string prefix = "";
                    if (IsToast(interaction))
                    {
                        caseDataFormatBusinessAttribute = CoreOptions.GetContextualInstance(this.Interaction).ToastCaseDataFormatBusinessAttribute;
                        prefix = "Toast";
                    }
                    else
                    {
                        caseDataFormatBusinessAttribute = CoreOptions.GetContextualInstance(this.Interaction).InteractionCaseDataFormatBusinessAttribute;
                    }

                    // The context is the prefix followed by the attribute name. On the first call,
                    // a non-toast attribute "A" gives context "A" and old context "Init". A later
                    // toast call with attribute "T" gives "ToastT" and moves "A" to the old
                    // context. When the string is unchanged, both values stay as they are.
                    if (contextCaseDataViewModel == "Init")
                    {
                        contextCaseDataViewModel = prefix + caseDataFormatBusinessAttribute;
                        oldContextCaseDataViewModel = "Init";
                    }
                    else
                    {
                        var str = prefix + caseDataFormatBusinessAttribute;
                        if (str != contextCaseDataViewModel)
                        {
                            oldContextCaseDataViewModel = contextCaseDataViewModel;
                            contextCaseDataViewModel = str;
                        }
                    }

                    // An existing main list for this context means the definitions were already
                    // appended earlier. alreadyExecuted becomes true, and UpdateCaseData and
                    // InteractionUpdate are told not to append them again.
                    bool alreadyExecuted = false;

                    if (interaction.ViewData != null)
                    {
                        if (!interaction.ViewData.ContainsKey(contextCaseDataViewModel + ViewDataKey_ListOfAdditionalCaseData))
                        {
                            interaction.ViewData[contextCaseDataViewModel + ViewDataKey_ListOfAdditionalCaseData] = new ObservableCollection<CaseData>();
                        }

                        if (!interaction.ViewData.ContainsKey(contextCaseDataViewModel + ViewDataKey_ListOfCaseData))
                        {
                            interaction.ViewData[contextCaseDataViewModel + ViewDataKey_ListOfCaseData] = new ObservableCollection<CaseData>();
                        }
                        else
                        {
                            alreadyExecuted = true;
                        }

                        // Removes the lists stored under the previous context. After an attribute
                        // change, the stale definitions are dropped from ViewData rather than
                        // shown alongside the new ones.
                        if (interaction.ViewData.ContainsKey(oldContextCaseDataViewModel + ViewDataKey_ListOfAdditionalCaseData))
                        {
                            interaction.ViewData.Remove(oldContextCaseDataViewModel + ViewDataKey_ListOfAdditionalCaseData);
                        }

                        if (interaction.ViewData.ContainsKey(oldContextCaseDataViewModel + ViewDataKey_ListOfCaseData))
                        {
                            interaction.ViewData.Remove(oldContextCaseDataViewModel + ViewDataKey_ListOfCaseData);
                        }
                    }

                    // Builds the content list from the configured entries, compared
                    // case-insensitively with duplicates dropped and unknown entries ignored. For
                    // example ["History", "CaseData", "history"] becomes ["history", "casedata"],
                    // and that order decides which block runs first below.
                    IList<string> whatCaseDataToServe = new List<string>();

                    if (IsToast(interaction))
                    {
                        if (CoreOptions.GetContextualInstance(this.Interaction).ToastCaseDataContent != null)
                        {
                            foreach (var content in CoreOptions.GetContextualInstance(this.Interaction).ToastCaseDataContent)
                            {
                                if ("history" == content.ToLower())
                                {
                                    if (!whatCaseDataToServe.Contains("history"))
                                    {
                                        whatCaseDataToServe.Add("history");
                                    }
                                }
                                else if ("casedata" == content.ToLower())
                                {
                                    if (!whatCaseDataToServe.Contains("casedata"))
                                    {
                                        whatCaseDataToServe.Add("casedata");
                                    }
                                }

                        }
                    }

                    }
                    else
                    {
                        if (CoreOptions.GetContextualInstance(this.Interaction).InteractionCaseDataContent != null)
                    {
                        foreach (var content in CoreOptions.GetContextualInstance(this.Interaction).InteractionCaseDataContent)
                        {
                            if ("history" == content.ToLower())
                            {
                                if (!whatCaseDataToServe.Contains("history"))
                                {
                                    whatCaseDataToServe.Add("history");
                                }
                            }
                            else if ("casedata" == content.ToLower())
                            {
                                if (!whatCaseDataToServe.Contains("casedata"))
                                {
                                    whatCaseDataToServe.Add("casedata");
                                }
                            }
                        }
                    }
                    }

                    // These three subscriptions match the three that RemoveInteraction detaches.
                    // The refresh path always removes before adding, so handlers are not doubled
                    // by a refresh.
                    interaction.InteractionEvent += this.interaction_InteractionEvent;
                    interaction.ContextualConfigManager.MultipleElementDictionaryChanged +=
                        this.ContextualConfigManager_MultipleElementDictionaryChanged;

                    interaction.PropertyChanged += this.interaction_PropertyChanged;

                    // The label formats with the interaction's contextual configuration and its
                    // formatted object. A change to the label then raises
                    // sourceLabel_PropertyChanged, which refreshes the history items.
                    this.sourceLabel.ConfigManager = interaction.ContextualConfigManager;
                    this.sourceLabel.AddFormattedObject(interaction.FormattedObject);

                    foreach (var whatCaseData in whatCaseDataToServe)
                    {
                        if ("history" == whatCaseData)
                        {
                            IInteractionControlExtension interactionControlExtensionCaseDataHistoric =
                                this.container.Resolve<IInteractionControlExtension>(interaction.Type);
                            if (interactionControlExtensionCaseDataHistoric != null)
                            {
                                try
                                {
                                    interactionControlExtensionCaseDataHistoric.InteractionCreateCaseDataHistoric(interaction,
                                        this.ListOfCaseData);

                                    // The extension creates history items. The one keyed "Origin"
                                    // receives the source label as its Tag, so the view can show
                                    // the formatted caller for it.
                                    var caseData = this.ListOfCaseData.Cast<CaseData>().Where(r => r.Key == "Origin").FirstOrDefault();
                                    if (caseData != null)
                                    {
                                        caseData.Tag = sourceLabel;
                                    }

                                    interactionControlExtensionCaseDataHistoric.InteractionUpdateCaseDataHistoric(interaction,
                                        this.ListOfCaseData);
                                }
                                catch (Exception e1)
                                {
                                    this.log.Error("AddInteraction InteractionUpdateCaseDataHistoric, Exception", e1);
                                }
                            }
                            else
                            {
                                if (log.IsWarnEnabled)
                                {
                                    log.WarnFormat("AddInteraction no extension for Type:'{0}'", interaction.Type);
                                }
                            }
                        }
                        else if ("casedata" == whatCaseData)
                        {
                            // Definitions come first, then values. InteractionUpdate fills and
                            // shows only items whose keys UpdateCaseData has just recorded in
                            // attachedDataKeys.
                            this.UpdateCaseData(interaction, !alreadyExecuted);
                            this.InteractionUpdate(interaction, !alreadyExecuted);
                        }
                    }

                    // Runs after all content has loaded, so the flags reflect the final lists.
                    RefreshAll();
                }
                catch (Exception e)
                {
                    this.log.Error("AddInteraction , Exception", e);
                }
            }
        }

        /// <summary>
        /// Save at the backend side the specified CaseData.
        /// </summary>
        /// <param name="caseDataUpdated"></param>        
        public void SaveUpdateCaseData(CaseData caseDataUpdated)
        {
            // Does nothing without a main list or an item. A write happens only when the item's
            // value differs from what the interaction reports for that key.
            if ((this.ListOfCaseData == null) || (caseDataUpdated == null))
            {
                return;
            }

            KeyValueCollection attachedData = new KeyValueCollection();

            if (Interaction.GetAttachedData(caseDataUpdated.Key) != caseDataUpdated.DataValue)
            {
                object attachedValue = caseDataUpdated.DataValue;
                // DateTime values are sent as their string form, using the current culture's
                // default formatting.
                if( (caseDataUpdated.DataValue != null) && (attachedValue is DateTime)) {
                    attachedValue = attachedValue.ToString();
                }

                attachedData[caseDataUpdated.Key] = attachedValue;

                if (caseDataUpdated.DataValue != null)
                {
                    if ((caseDataUpdated.AdvancedConfig != null) && caseDataUpdated.AdvancedConfig.ContainsKey("display-type"))
                    {
                        var floatSeparator = WindowsOptions.Default.CaseDataFloatSeparator;
                        var displayType = caseDataUpdated.AdvancedConfig["display-type"] as string;
                        // For "float" items with a one-character configured separator, the
                        // culture's decimal separator is swapped for it. With culture separator
                        // "," and configured ".", "3,5" is stored as "3.5". InteractionUpdate
                        // reverses this conversion when values come back.
                        if (!string.IsNullOrEmpty(floatSeparator) && (floatSeparator.Length == 1) && (displayType == "float"))
                        {
                            var tmp = caseDataUpdated.DataValue.ToString();
                            if (!string.IsNullOrEmpty(tmp))
                            {
                                attachedData[caseDataUpdated.Key] = tmp.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, floatSeparator);
                            }
                        }
                    }
                }

                this.Interaction.SetAttachedData(attachedData);

                // Marks the item as written only after SetAttachedData returns. When the values
                // match, the flag is left unchanged.
                caseDataUpdated.IsCommittedToBackEnd = true;
            }
        }

        private bool isItPossibleToAddAdditionalCaseData;
        /// <summary>
        /// Gets or sets whether it is possible to add an additional case data
        /// </summary>
        /// <value>True, if it is possible to edit modify an additional case data, false otherwise</value>
        public bool IsItPossibleToAddAdditionalCaseData
        {
            get { return this.isItPossibleToAddAdditionalCaseData; }
            // Only the Refresh method sets this, and a notification is raised only on a real
            // change.
            private set
            {
                if (value != this.isItPossibleToAddAdditionalCaseData)
                {
                    this.isItPossibleToAddAdditionalCaseData = value;
                    this.OnPropertyChanged("IsItPossibleToAddAdditionalCaseData");
                }
            }
        }

        /// <summary>
        /// Adds an additional case data
        /// </summary>
        /// <param name="caseData">Attached to the additional case data to add</param>
        public void AddAdditionalCaseData(CaseData caseData)
        {
            // The helper produces the displayed copy of a collapsed definition. The source
            // definition is marked as used, which hides it from the can-add search and makes later
            // value updates for its key go to the copy. The call requires ListOfAdditionalCaseData
            // to exist, because its SyncRoot is locked.
            if (caseData != null)
            {
                var newDisplayedCaseData = caseDataHelper.ExtractAdditionalCaseData(caseData);

                if (newDisplayedCaseData != null)
                {
                    caseData.IsAlreadyUsed = true;

                    lock (((ICollection)this.ListOfAdditionalCaseData).SyncRoot)
                    {
                        this.ListOfAdditionalCaseData.Add(newDisplayedCaseData);
                    }

                    // The default value is set after the copy is in the list. The view therefore
                    // sees the item first and then its value change.
                    newDisplayedCaseData.DataValue = newDisplayedCaseData.GetDefaultValue();

                    var advanceConfig = newDisplayedCaseData.AdvancedConfig;
                    if (advanceConfig == null)
                    {
                        advanceConfig = new Dictionary<string, object>();
                    }

                    advanceConfig["isDefault"] = "true";

                    newDisplayedCaseData.Visibility = Visibility.Visible;
                }

                this.RefreshListOfAdditionalCaseData();
                this.RefreshIsItPossibleToAddAdditionalCaseData();
            }
        }

        /// <summary>
        /// Removes an additional case data
        /// </summary>
        /// <param name="caseData">Attached to the additional case data to remove</param>
        public void RemoveAdditionalCaseData(CaseData caseData)
        {
            // Reverses AddAdditionalCaseData. The matching attached-data definition in the main
            // list becomes available again. The copy is hidden, removed and has its configuration
            // cleared, and its key is removed from the interaction's attached data.
            if (caseData != null)
            {
                var casedata = this.ListOfCaseData as ObservableCollection<CaseData>;
                if (casedata != null)
                {
                    var casedatumInTab = casedata.Cast<CaseData>().FirstOrDefault(data => data.Key == caseData.Key && data.IsAttachedData);
                    if (casedatumInTab != null)
                    {
                        casedatumInTab.IsAlreadyUsed = false;
                    }
                }

                caseData.Visibility = Visibility.Collapsed;

                lock (((ICollection)this.ListOfAdditionalCaseData).SyncRoot)
                {
                    this.ListOfAdditionalCaseData.Remove(caseData);
                }

                if (caseData.AdvancedConfig != null)
                {
                    caseData.AdvancedConfig.Clear();
                }

                // This also deletes the backend value, so after a later value pass the definition
                // stays hidden until the key is attached again.
                this.Interaction.RemoveAttachedData(caseData.Key);

                this.RefreshListOfAdditionalCaseData();
                this.RefreshIsItPossibleToAddAdditionalCaseData();
            }
        }

        public void SetEditableCurrentValue(CaseData caseData, object value)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("CaseDataPresentationModel::SetEditableCurrentValue: set EditedDataValue of {0} to {1} [{2}]", caseData.Key, value, this.Id);
            }
            // Stores the text form of the edited value, and a null value stores an empty string.
            // DataValue and the backend are not touched here.
            caseData.GraphicDataValue = (value != null) ? value.ToString() : "";
        }

        /// <summary>
        /// Checks whether the Case Data list is in a valid state
        /// </summary>
        /// <returns></returns>
        public bool IsCaseDataListValid()
        {
            // Without a main list there is nothing to check, so the method returns true. Otherwise
            // the helper validates both lists together and a single invalid entry makes the result
            // false.
            if (ListOfCaseData != null)
            {
                bool valid = caseDataHelper.IsCaseDataListValid(new[] { this.ListOfCaseData, this.ListOfAdditionalCaseData });

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("CaseDataPresentationModel::IsCaseDataListValid: {0}", valid);
                }

                if (!valid)
                {
                    return false;
                }
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("CaseDataPresentationModel::IsCaseDataListValid: nothing to check: true");
            }

            return true;
        }

        /// <summary>
        /// Discard modified values
        /// </summary>
        public void DiscardEditedValues()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("CaseDataPresentationModel::DiscardEditedValues");
            }

            // The helper reverts edits in both lists and returns the additional items that should
            // go away. Those items are removed through ClearList.
            var listOfCaseDataToRemove = caseDataHelper.DiscardEditedValues(new[] { this.ListOfCaseData, this.ListOfAdditionalCaseData });

            if (listOfCaseDataToRemove.Count > 0)
            {
                this.ClearList(listOfCaseDataToRemove);
            }
        }

        /// <summary>
        /// Clear Case Data List
        /// </summary>
        /// <param name="listOfCaseDataToRemove"></param>
        private void ClearList(IList<CaseData> listOfCaseDataToRemove)
        {
            // When called off the UI thread, the call is re-run synchronously on the dispatcher at
            // Send priority. The collections are then changed only on the UI thread, and the
            // caller waits until that is done.
            if ((Application.Current != null) && (Application.Current.Dispatcher != null)
                && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new ClearListDelegate(ClearList), listOfCaseDataToRemove);
                return;
            }

            // Each item goes through RemoveAdditionalCaseData, so the backend value is deleted and
            // the definition is freed too. The passed list is emptied afterwards.
            foreach (var caseData in listOfCaseDataToRemove)
            {
                this.RemoveAdditionalCaseData(caseData);
            }

            listOfCaseDataToRemove.Clear();
        }

        /// <summary>
        /// Signature used to re-invoke ClearList through Dispatcher.Invoke.
        /// </summary>
        private delegate void ClearListDelegate(IList<CaseData> listOfCaseDataToRemove);

        /// <summary>
        /// Refreshes value if it is possible to add additional case data
        /// </summary>
        private void RefreshIsItPossibleToAddAdditionalCaseData()
        {
            // Adding is refused when the "canAdd" task is off, when the interaction is a toast, or
            // when it carries shared information. It is also refused while the interaction is
            // monitored silently or with barge-in, or while it is restoring. With the
            // read-only-on-idle option set, an idle interaction is refused as well. Otherwise
            // adding is possible only when some definition is collapsed, editable and not already
            // used.
            if (!CoreOptions.Default.Task["InteractionWorkspace.CaseInformation.canAdd"] || this.isToast || this.IsSharedInformation)
            {
                this.IsItPossibleToAddAdditionalCaseData = false;
                return;
            }

            if (this.Interaction != null)
            {
                if (this.Interaction.MonitoringMode == SupervisorMode.SilentMonitoring || this.Interaction.MonitoringMode == SupervisorMode.BargeIn)
                {
                    this.IsItPossibleToAddAdditionalCaseData = false;
                    return;
                }

                if (this.Interaction.IsRestoring)
                {
                    this.IsItPossibleToAddAdditionalCaseData = false;
                    return;
                }

                if (WindowsOptions.GetContextualInstance(this.Interaction).InteractionCaseDataIsReadOnlyOnIdle)
                {
                    if (this.IsIdleInteraction())
                    {
                        this.IsItPossibleToAddAdditionalCaseData = false;
                        return;
                    }
                }
            }

            // A null main list leaves no candidates, so the flag ends false.
            if (this.ListOfCaseData != null)
            {
                foreach (var caseData in this.ListOfCaseData)
                {
                    if (caseData.Visibility == Visibility.Collapsed && !caseData.ReadOnly && !caseData.IsAlreadyUsed)
                    {
                        IsItPossibleToAddAdditionalCaseData = true;
                        return;
                    }
                }
            }

            this.IsItPossibleToAddAdditionalCaseData = false;
        }

        /// <summary>
        /// Refreshes read only mode
        /// </summary>
        private void RefreshReadOnlyMode()
        {
            // Read-only is forced when the "canEdit" task is off or the interaction is a toast. It
            // is also forced for silent or barge-in monitoring, for an observer, while restoring,
            // and for an idle interaction when the idle option is on. Unlike the can-add check,
            // being an observer also forces read-only. Setting ReadOnly to true propagates to the
            // additional items.
            if (!WindowsOptions.Default.Task["InteractionWorkspace.CaseInformation.canEdit"] || this.isToast)
            {
                this.ReadOnly = true;
                return;
            }

            if (this.Interaction != null)
            {
                if (this.Interaction.MonitoringMode == SupervisorMode.SilentMonitoring || this.Interaction.MonitoringMode == SupervisorMode.BargeIn)
                {
                    this.ReadOnly = true;
                    return;
                }

                if (this.Interaction.IsObserver)
                {
                    this.ReadOnly = true;
                    return;
                }

                if (this.Interaction.IsRestoring)
                {
                    this.ReadOnly = true;
                    return;
                }

                if (WindowsOptions.GetContextualInstance(this.Interaction).InteractionCaseDataIsReadOnlyOnIdle)
                {
                    if (this.IsIdleInteraction())
                    {
                        this.ReadOnly = true;
                        return;
                    }
                }
            }

            this.ReadOnly = false;
        }

        /// <summary>
        /// Determines if an interaction is an Idle Interaction
        /// </summary>
        /// <returns></returns>
        private bool IsIdleInteraction()
        {
            // Held, Completed, Ended and Release count as idle. Any other state, or no
            // interaction, does not.
            if (this.Interaction != null)
            {
                if (this.Interaction.State == InteractionStateType.Held
                    || this.Interaction.State == InteractionStateType.Completed
                    || this.Interaction.State == InteractionStateType.Ended
                    || this.Interaction.State == InteractionStateType.Release)
                {
                    return true;
                }
            }			

            return false;
        }

        /// <summary>
        /// Determines if a source label has been changed
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Details</param>
        private void sourceLabel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Does nothing once the application object is gone. When called off the UI thread, it
            // re-posts itself asynchronously with the same arguments and returns, so the history
            // update always runs on the UI thread.
            if (Application.Current == null)
            {
                return;
            }

            if (Application.Current.Dispatcher != null)
            {
                if (!Application.Current.Dispatcher.CheckAccess())
                {
                    Application.Current.Dispatcher.BeginInvoke(
                        DispatcherPriority.Normal,
                        new PropertyChangedEventHandler(this.sourceLabel_PropertyChanged),
                        sender,
                        new object[] { e });
                    return;
                }
            }

            if (this.Interaction != null)
            {
                try
                {
                    IInteractionControlExtension interactionControlExtensionCaseDataHistoric =
                        this.container.Resolve<IInteractionControlExtension>(this.Interaction.Type);
                    if (interactionControlExtensionCaseDataHistoric != null)
                    {
                        interactionControlExtensionCaseDataHistoric.InteractionUpdateCaseDataHistoric(this.Interaction,
                            this.ListOfCaseData);
                    }
                }
                catch (Exception ex)
                {
                    this.log.Error("sourceLabel_PropertyChanged InteractionUpdateCaseDataHistoric, Exception", ex);
                }
            }
        }

        /// <summary>
        /// Removes the interaction.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        private void RemoveInteraction(IInteraction interaction)
        {
            // Detaches the label and the three handlers that AddInteraction attached. The ViewData
            // lists are left in place, which is why reattaching the same interaction finds its
            // lists and sets alreadyExecuted.
            try
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug(string.Format(CultureInfo.InvariantCulture, "RemoveInteraction({0})", interaction != null ? interaction.InteractionId : "null"));
                }

                if (interaction != null)
                {
                    if (this.sourceLabel != null)
                    {
                        this.sourceLabel.RemoveFormattedObject(interaction.FormattedObject);
                    }

                    interaction.ContextualConfigManager.MultipleElementDictionaryChanged -=
                        this.ContextualConfigManager_MultipleElementDictionaryChanged;

                    interaction.InteractionEvent -= this.interaction_InteractionEvent;

                    interaction.PropertyChanged -= this.interaction_PropertyChanged;
                }
            }
            catch (Exception e)
            {
                this.log.Error("RemoveInteraction , Exception", e);
            }
        }

        /// <summary>
        /// Handles the InteractionEvent event of the interaction control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Torravan.Desktop.Modules.Core.Model.Interactions.InteractionEventArgs"/> instance containing the event data.</param>
        private void interaction_InteractionEvent(object sender, InteractionEventArgs e)
        {
            // Runs under lockRefresh, so it cannot interleave with the queued detach-and-reattach
            // from a configuration change.
            lock (lockRefresh)
            {
                IInteraction iInteraction = sender as IInteraction;

                if (this.Interaction != null && iInteraction != null)
                {
                    IInteractionControlExtension interactionControlExtensionCaseDataHistoric =
                        this.container.Resolve<IInteractionControlExtension>(iInteraction.Type);
                    if (interactionControlExtensionCaseDataHistoric != null)
                    {
                        try
                        {
                            interactionControlExtensionCaseDataHistoric.InteractionUpdateCaseDataHistoric(this.Interaction,
                                this.ListOfCaseData);
                        }
                        catch (Exception ex)
                        {
                            this.log.Error("interaction_InteractionEvent InteractionUpdateCaseDataHistoric, Exception", ex);
                        }
                    }

                    if (iInteraction != null)
                    {
                        var willBeUpdated = true;

                        var container = this.container.Resolve<IManagerInteractionContainer>();
                        // When this view has a known display mode and the case is currently shown
                        // in another mode, willBeUpdated is false. Values are still applied, but
                        // InteractionUpdate will not append shared definitions to the list.
                        if (ViewDisplayMode != DisplayMode.Unknow && container.GetDisplayMode(this.Interaction.CaseId) != ViewDisplayMode)
                        {
                            willBeUpdated = false;
                        }

                        if (iInteraction.EntrepriseInteractionCurrent != null)
                        {
                            // The value pass runs only when the event reason contains all four
                            // flags at once: attached data changed, recording, recording paused
                            // and attached data received.
                            if ((e.ESDKInteraction.Header.CurrentContext.Reason & (IUIDataReason.AttachedDataChanged | IUIDataReason.IsRecording | IUIDataReason.IsRecordingPaused | IUIDataReason.AttachedDataReceived)) == (IUIDataReason.AttachedDataChanged | IUIDataReason.IsRecording | IUIDataReason.IsRecordingPaused | IUIDataReason.AttachedDataReceived))
                            {
                                this.InteractionUpdate(iInteraction, willBeUpdated);
                            }
                        }
                    }
                }
            }

            // The flags are recomputed after the lock is released, for every event, whether or not
            // values were updated.
            this.RefreshIsContainedInformation();
            this.RefreshReadOnlyMode();
            this.RefreshIsItPossibleToAddAdditionalCaseData();
        }

        /// <summary>
        /// Handles the PropertyChanged event of the interaction control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of the "UserData" property refreshes the values from the flat attached
            // data. A change of "IsRestoring" only recomputes read-only and can-add.
            if ("UserData" == e.PropertyName)
            {
                log.Debug("interaction_PropertyChanged... e.PropertyName = UserData... Attached Data changed on Idle Voice Interaction");
                
                IInteraction iInteraction = sender as IInteraction;

                if (iInteraction != null)
                {
                    this.InteractionUpdateFromGetAllAllAttachedData(iInteraction);
                }
            }
            else
            {
                if ("IsRestoring" == e.PropertyName)
                {
                    this.RefreshReadOnlyMode();
                    this.RefreshIsItPossibleToAddAdditionalCaseData();
                }
            }
        }

        /// <summary>
        /// Updates CaseData list
        /// </summary>
        /// <param name="interaction"></param>
        /// <param name="updateListOfCaseData"></param>
        private void InteractionUpdate(IInteraction interaction, bool updateListOfCaseData)
        {
            // Applies the current values to the definitions. First the helper fills system items.
            // Then each UserData key that matches an attached-data item sets that item's value and
            // shows it. Finally, any recorded key that received no value hides its item. It
            // returns early when the main list or the interaction is missing, and any exception is
            // logged.
            try
            {
                if (this.ListOfCaseData == null)
                {
                    return;
                }

                if (interaction == null)
                {
                    return;
                }

                // Preview interaction types take their values from GetAllAttachedData instead of
                // the enterprise UserData.
                if (interaction.Type == "InteractionPullPreview" || interaction.Type == "InteractionGMECallbackPreview")
                {
                    this.InteractionUpdateFromGetAllAllAttachedData(interaction);
                    return;
                }

                IAttributeDataManager<IDynamicAttribute> userData = null;

                if (interaction.EntrepriseInteractionCurrent != null)
                {
                    if (IsSharedInformation)
                    {
                        // A null sharedOptions means the shared definitions have not been built,
                        // for instance after Unload. They are rebuilt here and appended only when
                        // updateListOfCaseData allows.
                        if (sharedOptions == null)
                        {
                            var listOfcaseDataToRemove = new List<CaseData>();
                            this.ConfigureShareInformation(listOfcaseDataToRemove);
                            this.attachedDataKeys.Clear();

                            listOfcaseDataToRemove.Sort();

                            if (updateListOfCaseData)
                            {
                                lock (((ICollection)this.ListOfCaseData).SyncRoot)
                                {
                                    foreach (var caseData in listOfcaseDataToRemove)
                                    {
                                        this.ListOfCaseData.Add(caseData);
                                    }
                                }
                            }
                        }

                        userData = SharedUserData;
                    }
                    else
                    {
                        userData = interaction.EntrepriseInteractionCurrent.Data["UserData"];
                    }
                }

                string test;
                if (userData == null)
                {
                    test = "UserData is null";
                }
                else
                {
                    test = "UserData Count " + userData.AllKeys.Count();
                }

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("CaseData " + test + " " + interaction);
                }

                // Starts as a copy of every recorded definition key, and keys are struck off as
                // values arrive. With keys [A, B, C] and UserData holding A and C, only B remains
                // and is collapsed at the end.
                List<string> modifications = new List<string>(this.attachedDataKeys);
                var dataSource = this.ListOfCaseData as ObservableCollection<CaseData>;
                var additionalDataSource = this.ListOfAdditionalCaseData as ObservableCollection<CaseData>;
                List<string> alreadyDone = new List<string>();

                lock (((ICollection)this.attachedDataKeys).SyncRoot)
                {
                    foreach (var caseDatum in dataSource)
                    {
                        // A system item the helper updated is shown, marked as done and struck
                        // off. UserData then cannot overwrite it.
                        var systemCaseDataValueUpdated = caseDataHelper.UpdateSystemCaseDataValue(interaction, caseDatum);
                        if (systemCaseDataValueUpdated)
                        {
                            if (caseDatum.Visibility == Visibility.Collapsed)
                            {
                                caseDatum.Visibility = Visibility.Visible;
                            }

                            alreadyDone.Add(caseDatum.Key);
                            modifications.Remove(caseDatum.Key);
                        }
                    }
                }

                if (userData != null)
                {
                    lock (((ICollection)this.attachedDataKeys).SyncRoot)
                    {
                        foreach (var key in userData.AllKeys)
                        {
                            // Only attached-data items match. A UserData key with no matching
                            // definition is ignored, so unknown attached data never creates an
                            // item.
                            var caseData = dataSource.Cast<CaseData>().FirstOrDefault(data => data.Key == key && data.IsAttachedData);

                            object val = userData[key].Value;

                            if (caseData != null && !alreadyDone.Contains(caseData.Key))
                            {
                                // When the definition has been turned into an additional item, the
                                // value goes to that copy, so the displayed copy tracks the
                                // backend.
                                if (caseData.IsAlreadyUsed && additionalDataSource != null)
                                {
                                    var target = additionalDataSource.Cast<CaseData>().FirstOrDefault(data => data.Key == caseData.Key && data.IsAttachedData);
                                    if (target != null)
                                    {
                                        caseData = target;
                                    }
                                }

                                if( (val != null) && (caseData.AdvancedConfig != null) && caseData.AdvancedConfig.ContainsKey("display-type") )
                                {
                                    var floatSeparator = WindowsOptions.Default.CaseDataFloatSeparator;
                                    var displayType = caseData.AdvancedConfig["display-type"] as string;
                                    if (!string.IsNullOrEmpty(floatSeparator) && (floatSeparator.Length == 1) && (displayType == "float"))
                                    {
                                        var tmp = val.ToString();
                                        if (!string.IsNullOrEmpty(tmp))
                                        {
                                            // Reverses the conversion in SaveUpdateCaseData. With
                                            // configured "." and culture ",", a stored "3.5" is
                                            // shown as "3,5".
                                            val = tmp.Replace(floatSeparator, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                                        }
                                    }
                                }

                                // Both branches store the value. They differ only in whether a
                                // collapsed item is made visible and in the log wording.
                                if (caseData.Visibility == Visibility.Collapsed)
                                {
                                    caseData.Visibility = Visibility.Visible;
                                    caseData.DataValue = val;

                                    if ( log.IsDebugEnabled )
                                    {
                                        log.LogKeyValueDebug("\tAdded AttachedData {0}", key, val);
                                    }
                                }
                                else
                                {
                                    caseData.DataValue = val;

                                    if ( log.IsDebugEnabled )
                                    {
                                        log.LogKeyValueDebug("\tModified AttachedData {0}", key, val);
                                    }
                                }

                                modifications.Remove(key);
                            }
                        }
                    }
                }

                // Hides definitions whose key received no value in this pass. Already hidden items
                // are left as they are.
                foreach (var key in modifications)
                {
                    var caseData = dataSource.Cast<CaseData>().FirstOrDefault(data => data.Key == key && data.IsAttachedData);
                    if (caseData != null)
                    {
                        if (caseData.Visibility != Visibility.Collapsed)
                        {
                            caseData.Visibility = Visibility.Collapsed;

                            if ( log.IsDebugEnabled )
                            {
                                log.DebugFormat("\tRemoved AttachedData {0}", key);
                            }
                        }
                    }
                }

                // Notifies the list so bindings re-read it, and notifies the colors because the
                // shared-information state may have changed.
                this.OnPropertyChanged("ListOfCaseData");

                this.OnPropertyChanged("FrameColor");
                this.OnPropertyChanged("HeaderForegroundColor");

                this.RefreshIsItPossibleToAddAdditionalCaseData();
            }
            catch (Exception ex)
            {
                this.log.Error("InteractionUpdate " + interaction + " Exception:", ex);
            }
        }

        /// <summary>
        /// Same three-step pass as InteractionUpdate, but the values come from the flat collection
        /// returned by GetAllAttachedData. There is no early return for a missing list; a null data
        /// source ends in the catch block, which logs it. This pass does no float separator
        /// conversion and does not raise ListOfCaseData.
        /// </summary>
        private void InteractionUpdateFromGetAllAllAttachedData(IInteraction interaction)
        {
            log.Debug("InteractionUpdateFromGetAllAllAttachedData... for OutboundPreviewInteraction & GMECallbackPreview Update");

            try
            {
                // A null result is only logged, and the pass continues. System items are still
                // updated, and every recorded key is then hidden because none receives a value.
                KeyValueCollection userData = interaction.GetAllAttachedData();

                if (userData == null)
                {
                    log.Debug("No attached data");
                }
                else
                {
                    log.DebugFormat("{0} attached data", userData.Count);
                }

                var dataSource = this.ListOfCaseData as ObservableCollection<CaseData>;
                var additionalDataSource = this.ListOfAdditionalCaseData as ObservableCollection<CaseData>;

                List<string> modifications = new List<string>(this.attachedDataKeys);
                List<string> alreadyDone = new List<string>();

                lock (((ICollection)this.attachedDataKeys).SyncRoot)
                {
                    foreach (var caseDatum in dataSource)
                    {
                        var systemCaseDataValueUpdated = caseDataHelper.UpdateSystemCaseDataValue(interaction, caseDatum);
                        if (systemCaseDataValueUpdated)
                        {
                            if (caseDatum.Visibility == Visibility.Collapsed)
                            {
                                caseDatum.Visibility = Visibility.Visible;
                            }

                            alreadyDone.Add(caseDatum.Key);
                            modifications.Remove(caseDatum.Key);
                        }
                    }
                }

            if (userData != null)
            {
                lock (((ICollection)this.attachedDataKeys).SyncRoot)
                {
                    // Matching and the redirect to an additional copy follow InteractionUpdate,
                    // except that each value is taken as is, with no separator swap.
                    foreach (string key in userData.Keys)
                    {
                        var caseData = dataSource.Cast<CaseData>().FirstOrDefault(data => data.Key == key && data.IsAttachedData);
                        object val = userData[key];

                        if (caseData != null && !alreadyDone.Contains(caseData.Key))
                        {
                            if (caseData.IsAlreadyUsed && additionalDataSource != null)
                            {
                                var target = additionalDataSource.Cast<CaseData>().FirstOrDefault(data => data.Key == caseData.Key && data.IsAttachedData);
                                if (target != null)
                                {
                                    caseData = target;
                                }
                            }

                                if (caseData.Visibility == Visibility.Collapsed)
                                {
                                    caseData.Visibility = Visibility.Visible;
                                    caseData.DataValue = val;

                                    if ( log.IsDebugEnabled )
                                    {
                                        log.LogKeyValueDebug("\tAdded AttachedData {0}", key, val);
                                    }
                                }
                                else
                                {
                                    caseData.DataValue = val;

                                    if ( log.IsDebugEnabled )
                                    {
                                        log.LogKeyValueDebug("\tModified AttachedData {0}", key, val);
                                    }
                                }

                                modifications.Remove(key);
                        }
                    }
                }
            }

            // Keys absent from the flat attached data hide their items, just as in
            // InteractionUpdate.
            foreach (var key in modifications)
            {
                var caseData = dataSource.Cast<CaseData>().FirstOrDefault(data => data.Key == key && data.IsAttachedData);
                if (caseData != null)
                {
                    if (caseData.Visibility != Visibility.Collapsed)
                    {
                        caseData.Visibility = Visibility.Collapsed;

                        if ( log.IsDebugEnabled )
                        {
                            log.DebugFormat("\tRemoved AttachedData {0}", key);
                        }
                    }
                }
            }

            // Only the colors are notified here. The items change through their own properties
            // rather than through a list notification.
            this.OnPropertyChanged("FrameColor");
            this.OnPropertyChanged("HeaderForegroundColor");

            }
            catch (Exception ex)
            {
                this.log.Error("OutboundPreOutboundPreviewInteractionUpdate " + interaction + " Exception:", ex);
            }
        }

        /// <summary>
        /// Refreshes value of IsContainedInformation
        /// </summary>
        private void RefreshIsContainedInformation()
        {
            // The flag is true when any item in either list is visible, and false otherwise. When
            // the main list is null the flag keeps its previous value.
            if (this.ListOfCaseData != null)
            {
                var dataSource = this.ListOfCaseData as ObservableCollection<CaseData>;

                var binded = dataSource.Cast<CaseData>().Where(data => data.Visibility == Visibility.Visible).FirstOrDefault();
                if (binded != null)
                {
                    this.IsContainingVisibleInformation = true;
                    return;
                }

                var additionalDataSource = this.ListOfAdditionalCaseData as ObservableCollection<CaseData>;
                if (additionalDataSource != null)
                {
                    var additionalBinded = additionalDataSource.Cast<CaseData>().Where(data => data.Visibility == Visibility.Visible).FirstOrDefault();
                    if (additionalBinded != null)
                    {
                        this.IsContainingVisibleInformation = true;
                        return;
                    }
                }

                this.IsContainingVisibleInformation = false;
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Executes the property changed action.
        /// </summary>
        /// <param name="info">The info.</param>
        private void OnPropertyChanged(string info)
        {
            // Raises the named change on whichever thread calls it. Callers that change bound
            // state from other threads rely on the binding layer to handle this.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        /// <summary>
        /// Apply ReadOnly on Additional Case Data
        /// </summary>
        private void RefreshReadOnlyOfAdditionalCaseData()
        {
            // One-way propagation: when ReadOnly is true, every additional item becomes read-only.
            // When it is false, the items keep their own settings.
            var additionalDataSource = this.ListOfAdditionalCaseData as ObservableCollection<CaseData>;
            if (additionalDataSource != null)
            {
                if (this.ReadOnly)
                {
                    foreach (var data in additionalDataSource)
                    {
                        data.ReadOnly = true;
                    }
                }
            }
        }
    }
}
