/*
 * Exposes a case and its main interaction to the bar, with FrameColor as the one derived value.
 * Setting MainInteraction moves the InteractionEvent subscription from the old interaction to the
 * new one and refreshes at once. After that, only events whose reason carries all three of
 * attributes-changed, property-updated and state-completed trigger a refresh, which raises
 * FrameColor. When the interaction is a marked consultation whose "UserData" holds a shared or
 * attached-data section, the frame colour comes from options built once from the attached data's
 * "Option." keys. Otherwise it comes from the contextual options for the main interaction.
 */
using System.ComponentModel;
using System.Windows.Media;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Unity;
using System;
using Torravan.Enterprise.Model.Interaction;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
using KeyValueCollection = Torravan.Platform.Commons.Collections.KeyValueCollection;
using Torravan.Enterprise.Model.ComponentModel;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    internal class InteractionkBarCaseViewModel : IInteractionkBarCaseViewModel, INotifyPropertyChanged
    {
        #region Private

        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IConfigManager configManager;

        /// <summary>
        /// Static, so numbering is shared by every instance of the view model.
        /// </summary>
        static int lastCaseId;
        private object createCaseIdSyncObject = new object();

        // Data case
        ICase @case;
        IInteraction mainInteraction;

        #endregion

        protected string CreateCaseId()
        {
            lock (createCaseIdSyncObject)
            {
                // D3 is a minimum width: 7 gives "CaseId007", while 1000 gives "CaseId1000".
                return String.Format("CaseId{0:D3}", lastCaseId++);
            }
        }

        /// <summary>
        /// Handlers run on whatever thread called the setter, since nothing here marshals to the
        /// dispatcher.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #region Constructor

        public InteractionkBarCaseViewModel(IUnityContainer container, ILogger log, IConfigManager configManager)
        {
            this.container = container;
            this.configManager = configManager;

            this.log = log.CreateChildLogger("InteractionkBarCaseViewModel");
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Raises "Case" only when a different case is assigned.
        /// </summary>
        public ICase Case
        {
            get
            {
                return @case;
            }
            set
            {
                if (@case != value)
                {
                    @case = value;

                    OnPropertyChanged("Case");
                }
            }
        }

        public IInteraction MainInteraction
        {
            get
            {
                return mainInteraction;
            }
            set
            {
                if (value != mainInteraction)
                {
                    if (mainInteraction != null)
                    {
                        // Unsubscribes from the outgoing interaction before replacing it, so its
                        // events stop refreshing this view model.
                        RemoveMainInteraction(mainInteraction);
                    }

                    mainInteraction = value;

                    if (mainInteraction != null)
                    {
                        SetMainInteraction(mainInteraction);
                    }

                    // FrameColor depends on mainInteraction, so it is raised on every change,
                    // including a change to null.
                    OnPropertyChanged("FrameColor");
                }
            }
        }

        /// <summary>
        /// Does nothing without a case. Otherwise it runs the command chain named
        /// "ForceToCloseCase" with the case id. A missing chain leaves only the warning logged.
        /// </summary>
        public void ForceToCloseCase()
        {
            if (Case != null)
            {
                log.WarnFormat("[ForceToClose] Force to close the caseId {0}", Case.CaseId);

                ICommandManager commandManager = container.Resolve<ICommandManager>();

                IChainOfCommand cmdForceToClose = commandManager.GetChainOfCommandByName("ForceToCloseCase");
                if (cmdForceToClose != null)
                {
                    cmdForceToClose.Execute(Case.CaseId);
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Promote to Caseview

        private void SetMainInteraction(IInteraction main)
        {
            if (main != null)
            {
                main.InteractionEvent += this.mainInteraction_InteractionEvent;
                InteractionUpdate(main);
            }
        }

        private void RemoveMainInteraction(IInteraction main)
        {
            if (main != null)
            {
                main.InteractionEvent -= this.mainInteraction_InteractionEvent;
            }
        }

        private void mainInteraction_InteractionEvent(object sender, InteractionEventArgs e)
        {
            IInteraction intParent = sender as IInteraction;
            // The refresh uses the sender, not MainInteraction, and needs the sender to be an
            // IInteraction with a current enterprise interaction.
            if (MainInteraction != null
                && intParent != null && intParent.EntrepriseInteractionCurrent != null)
            {
                // Reasons for Event completed (Commit), Terminaison, AttributUpdated, ....
                if ((e.ESDKInteraction.Header.CurrentContext.Reason & (MediaManagementReason.AttributesChanged | MediaManagementReason.PropertyUpdated | MediaManagementReason.StateCompleted )) == (MediaManagementReason.AttributesChanged | MediaManagementReason.PropertyUpdated | MediaManagementReason.StateCompleted))
                {
                    // All three reason flags must be present: masking a reason that carries only
                    // AttributesChanged and StateCompleted leaves two of the three flags, which
                    // does not equal the full mask, so the event is ignored.
                    InteractionUpdate(intParent);
                }
            }
        }

        /// <summary>
        /// True only for a consultation-marked interaction whose "UserData" contains a
        /// "SharedInformation" or an "IWAttachedDataInformation" collection. Any exception is
        /// logged and counts as false.
        /// </summary>
        bool IsSharedInformation
        {
            get
            {
                if (mainInteraction != null && mainInteraction.EntrepriseInteractionCurrent != null && mainInteraction.IsMarkedConsultation)
                {
                    try
                    {
                        IAttributeDataManager<IDynamicAttribute> userData = mainInteraction.EntrepriseInteractionCurrent.Data["UserData"];
                        if (userData != null)
                        {
                            IAttributeDataManager<IDynamicAttribute> sharedInformation = userData.GetElementAsCollection("SharedInformation");
                            if (sharedInformation != null)
                                return true;

                            IAttributeDataManager<IDynamicAttribute> sharedAttachedData = userData.GetElementAsCollection("IWAttachedDataInformation");
                            if (sharedAttachedData != null)
                                return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("IsSharedInformation, Exception", ex);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the "UserData" nested inside "SharedInformation" when that section exists,
        /// otherwise the top-level "UserData". Unlike IsSharedInformation, it does not check the
        /// consultation mark. It returns null after an exception.
        /// </summary>
        IAttributeDataManager<IDynamicAttribute> SharedUserData
        {
            get
            {
                if (mainInteraction != null && mainInteraction.EntrepriseInteractionCurrent != null)
                {
                    try
                    {
                        IAttributeDataManager<IDynamicAttribute> userData = mainInteraction.EntrepriseInteractionCurrent.Data["UserData"];
                        if (userData != null)
                        {
                            IAttributeDataManager<IDynamicAttribute> sharedInformation = userData.GetElementAsCollection("SharedInformation");
                            return (sharedInformation != null) ? sharedInformation.GetElementAsCollection("UserData") : userData;
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("SharedUserData, Exception", ex);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Looks for "IWAttachedDataInformation" under whichever user data SharedUserData selected.
        /// </summary>
        IAttributeDataManager<IDynamicAttribute> AttachedDataInformation
        {
            get
            {
                IAttributeDataManager<IDynamicAttribute> userData = SharedUserData;
                if (userData != null)
                {
                    try
                    {
                        return userData.GetElementAsCollection("IWAttachedDataInformation");
                    }
                    catch (Exception ex)
                    {
                        log.Error("AttachedDataInformation, Exception", ex);
                    }
                }
                return null;
            }
        }

        IConfigManager configManagerSharedInformation;
        IConfigDictionary configSharedAttachedData;
        /// <summary>
        /// A null value here means ConfigureShareInformation has not run yet, and both callers test
        /// it for that reason.
        /// </summary>
        CoreOptions sharedOptions;

        void ConfigureShareInformation()
        {
            configSharedAttachedData = container.Resolve<IConfigDictionary>("ConfigAttachedData");
            configManagerSharedInformation = configManager.CreateConfigManager("SharedInformation");
            // The attached-data dictionary is appended to the chain of a config manager created
            // for "SharedInformation", and sharedOptions is built from that manager.
            configManagerSharedInformation.DictionaryChain.Add(configSharedAttachedData);

            sharedOptions = CoreOptions.CreateNewInstance(configManagerSharedInformation);

            KeyValueCollection data = new KeyValueCollection();
            IAttributeDataManager<IDynamicAttribute> attachedData = AttachedDataInformation;
            if (attachedData != null)
            {
                foreach (string attName in attachedData.AllKeys)
                {
                    // The prefix is stripped, so an attribute named "Option.X" is stored as "X"
                    // with its string value.
                    if (attName.StartsWith("Option."))
                    {
                        data.Add(attName.Substring("Option.".Length), attachedData.GetElementAsString(attName));
                    }
                }
                // This cast throws InvalidCastException if the dictionary registered as
                // "ConfigAttachedData" does not implement IConfigAttachedData. Without attached
                // data, its AttachedData is left unchanged.
                IConfigAttachedData attachedDataupdate = (IConfigAttachedData)configSharedAttachedData;
                attachedDataupdate.AttachedData = data;
            }
        }

        /// <summary>
        /// Builds the shared configuration on the first shared update only, and raises FrameColor
        /// even when there is no current enterprise interaction. Exceptions are logged with the
        /// interaction's text and are not rethrown.
        /// </summary>
        void InteractionUpdate(IInteraction interaction)
        {
            try
            {
                if (interaction.EntrepriseInteractionCurrent != null)
                {
                    if (IsSharedInformation)
                    {
                        if (sharedOptions == null)
                            ConfigureShareInformation();
                        IAttributeDataManager<IDynamicAttribute> userData = SharedUserData;
                        // Load Shared Data configuration
                    }
                    else
                    {
                        IAttributeDataManager<IDynamicAttribute> userData = interaction.EntrepriseInteractionCurrent.Data["UserData"];
                    }
                }
                OnPropertyChanged("FrameColor");
            }
            catch (Exception ex)
            {
                log.Error("InteractionUpdate " + interaction.ToString() + " Exception:", ex);
            }
        }
        #endregion

        /// <summary>
        /// ConfigureShareInformation runs only while sharedOptions is null, and this class never
        /// sets it back to null. The attached data read the first time therefore fixes the shared
        /// frame colour for this view model's lifetime.
        /// </summary>
        public SolidColorBrush FrameColor
        {
            get
            {
                if (IsSharedInformation)
                {
                    if (sharedOptions == null)
                        ConfigureShareInformation();
                    return sharedOptions.InteractionCaseDataFrameColor;
                }
                return CoreOptions.GetContextualInstance(mainInteraction).InteractionCaseDataFrameColor;
            }
        }

    }
}
