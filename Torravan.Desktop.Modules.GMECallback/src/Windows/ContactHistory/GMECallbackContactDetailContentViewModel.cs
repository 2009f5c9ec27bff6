/*
 * Holds the case data and display options that a contact history detail view shows for a
 * GMECallback interaction. The constructor loads options from the "StaticCaseData" configuration.
 * CreateDetailDocument turns the interaction's attributes into the case data list and replaces
 * those options with ones resolved from the interaction's own context. Load empties the current
 * list and Unload does nothing. The editing members do nothing and validation always passes, so
 * the model acts as read-only display data. Each instance takes a distinct Id from a counter
 * shared by every instance.
 */
namespace Torravan.Desktop.Modules.GMECallback.Windows.ContactHistory
{
    using Torravan.Desktop.Infrastructure.Configuration;
    using Torravan.Desktop.Modules.Contacts.IWInteraction;

    using System.Collections.Generic;
    using System.ComponentModel;

    using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
    using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
    using DependencyInjection = Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint;
    using Microsoft.Practices.Unity;
    using Torravan.Desktop.Modules.Core.Utils.Interaction;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Enterprise.Commons.Collections;
    using Torravan.Desktop.Modules.Windows.Views.Common;

    /// <summary>
    /// This class is bound to a UserControl window that shows the GMECallback information when a GMECallback interaction is highlighted.
    /// </summary>
    internal class GMECallbackContactDetailContentViewModel : IGMECallbackContactDetailContentViewModel
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private readonly Torravan.Platform.Commons.Logging.ILogger log;
        
        /// <summary>
        /// Instance of unity container.
        /// </summary>
        private readonly IUnityContainer container;

        private string interactionDetails;

        /// <summary>
        /// Counter shared by every instance; it is read and advanced only inside GetUniqueId under
        /// idNumLock.
        /// </summary>
        private static int idNum = 0;

        /// <summary>
        /// Assigned by a field initializer, so the Id exists before the constructor body runs; the
        /// first instance gets 0, the next 1, and so on.
        /// </summary>
        private int id = GetUniqueId();

        static private object idNumLock = new object();

        /// <summary>
        /// Configuration and options from the "StaticCaseData" section; callbackOptions starts as
        /// this same object and is replaced per interaction in CreateDetailDocument.
        /// </summary>
        private readonly IConfigManager configManagerStatic;
        private GMECallbackOptions callbackOptions;
        private GMECallbackOptions callbackOptionsStatic;


        /// <summary>
        /// Initializes a new instance of the <see cref="GMECallbackContactDetailContentViewModel"/> class.
        /// </summary>
        /// <param name="log">The logger.</param>
        public GMECallbackContactDetailContentViewModel(Torravan.Platform.Commons.Logging.ILogger log, IUnityContainer container, IConfigManager configManager)
        {
            this.log = log.CreateChildLogger("GMECallbackContactDetailContentViewModel");
            this.log.Debug("GMECallbackContactDetailContentViewModel()");
            this.container = container;
            configManagerStatic = configManager.CreateConfigManager("StaticCaseData");
            callbackOptionsStatic = GMECallbackOptions.CreateNewInstance(configManagerStatic);
            this.callbackOptions = callbackOptionsStatic;
        }

        #region IGMECallbackContactDetailContentViewModel Members
        /// <summary>
        /// Gets the interaction details.
        /// </summary>
        /// <value>The interaction details.</value>
        public string InteractionDetails
        {
            get
            {
                return this.interactionDetails;
            }

            private set
            {
                // Raises the notification only on a real change; assigning an equal string is
                // silent.
                if (this.interactionDetails != value)
                {
                    this.interactionDetails = value;
                    this.OnPropertyChanged("InteractionDetails");
                }
            }
        }

        /// <summary>
        /// Creates the detail document.
        /// </summary>
        /// <param name="interactionContent"></param>
        public void CreateDetailDocument(IIWInteractionContent interactionContent)
        {

          // Both levels must be non-null; otherwise the list and the options keep whatever they
          // held before.
          if (interactionContent.InteractionAttributes != null && interactionContent.InteractionAttributes.AllAttributes != null)
          {
            // The helpers below take the enterprise KeyValueCollection type, so the attribute map
            // is converted once and the result is reused for both the case data and the contextual
            // configuration.
            KeyValueCollection ixnAtt = KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(interactionContent.InteractionAttributes.AllAttributes);

            // Going through the property setter raises "ListOfCaseData", so a bound view rebinds
            // to the new list.
            this.ListOfCaseData = GMECallbackHelper.GetGMECallbackInformationToDisplay(ixnAtt);

            // The configuration manager comes from the interaction's attributes, so options can
            // differ per interaction instead of using the static ones from construction.
            IConfigManager configManagerCtx = ModelHelper.GetContextualConfigManager(this.container, ixnAtt);
            this.callbackOptions = GMECallbackHelper.GetGMECallbackOptions(this.container, configManagerCtx);

            // Raised after callbackOptions is swapped so bindings on these names re-read their
            // values.
            OnPropertyChanged("HeaderForegroundColor");
            OnPropertyChanged("FrameColor");

          }
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        public void Load()
        {
            // Clears the existing list in place and raises no PropertyChanged; a null list is
            // skipped.
            if (ListOfCaseData != null)
            {
                ListOfCaseData.Clear();
            }
        }

        /// <summary>
        /// Unloads this instance.
        /// </summary>
        public void Unload()
        {
        }

        public void SetEditableCurrentValue(CaseData caseData, object value)
        {
            // Not used
        }

        /// <summary>
        /// Always valid, so nothing in this model blocks a save or close that checks it.
        /// </summary>
        public bool IsCaseDataListValid()
        {
            return true;
        }

        public void DiscardEditedValues()
        {
        }
        #endregion

        /// <summary>
        /// Gets a new unique ID.
        /// </summary>
        /// <returns>The ID.</returns>
        static private int GetUniqueId()
        {
            int uniqueId;

            // The lock makes read-and-increment atomic, so instances built on different threads
            // never share an Id.
            lock (idNumLock)
            {
                // Postfix increment: the value before the increment is returned.
                uniqueId = idNum++;
            }

            return uniqueId;
        }

        #region IGenericDataViewModel Members
        /// <summary>
        /// Gets the unique _id.
        /// </summary>
        public int Id
        {
            get { return id; }
        }

        bool isReadOnly;
        public bool ReadOnly
        {
            get { return isReadOnly; }
            set 
            {
              if (this.isReadOnly != value)
              {
                this.isReadOnly = value;
                OnPropertyChanged("ReadOnly");
              }
            }
        }

        #endregion


        /// <summary>
        /// Forces the refresh of the list of case data bound to the view.
        /// </summary>
        public void RefreshListOfCaseData()
        {
            // Raises the notification without replacing the list, for when items were changed
            // inside the same list.
            this.OnPropertyChanged("ListOfCaseData");
        }



        #region Private Variables
        private IList<CaseData> _ListOfCaseData;
        private IList<CaseData> _ListOfAdditionalCaseData;
        #endregion

        #region Public Property
        public IList<CaseData> ListOfCaseData
        {
            get
            {
                return _ListOfCaseData;
            }
            set
            {
                // Unlike ReadOnly, this raises a notification even when the same list is assigned
                // again.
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
        #endregion
        /// <summary>
        /// Editing operations do nothing in this read-only model.
        /// </summary>
        public void SaveUpdateCaseData(CaseData caseData)
        {
        }
        public void RemoveAdditionalCaseData(CaseData caseData)
        {
        }
        public void AddAdditionalCaseData(CaseData caseData)
        {
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
