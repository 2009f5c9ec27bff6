/*
 * The view model behind the callback contact detail content. It exposes the callback rows as
 * ListOfCaseData, provides frame and header brushes, and serves as the model of the generic data
 * view in read-only form. It starts with options read through the "StaticCaseData" config manager.
 * CreateDetailDocument converts the interaction's attributes, builds the rows through
 * CallbackHelper, and replaces the options with ones from a contextual config manager, raising
 * change notices so bound colors refresh. The editing members required by the interface do nothing
 * here, IsCaseDataListValid always reports true, and each instance gets a sequential Id.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Callback.Model.Interactions;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils.Interaction;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;

namespace Torravan.Desktop.Modules.Callback.Windows.History
{
    internal class CallbackContactDetailContentViewModel : ICallbackContactDetailContentViewModel
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private string interactionDetails;

        private IConfigManager configManagerStatic;
        private CallbackOptions callbackOptions;
        private CallbackOptions callbackOptionsStatic;



        /// <summary>
        /// The counter is shared by all instances and starts at 0. The lock gives instances built
        /// on different threads distinct ids.
        /// </summary>
        private static int idNum = 0;
        private static object idNumLock = new object();
        private static int GetUniqueId()
        {
            int id;
            lock (idNumLock)
            {
                id = idNum++;
            }
            return id;
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so Id is set even if the
        /// constructor later throws.
        /// </summary>
        int id = GetUniqueId();

        public int Id
        {
            get { return id; }
        }
        #region constructor

        public CallbackContactDetailContentViewModel(IUnityContainer container, ILogger log, IConfigManager configManager)
        {
            this.log = log.CreateChildLogger("CallbackContactDetailContentViewModel");
            this.log.Debug("CallbackContactDetailContentViewModel()");
            this.container = container;


            // These static options stay in effect until CreateDetailDocument supplies contextual
            // ones.
            configManagerStatic = configManager.CreateConfigManager("StaticCaseData");
            callbackOptionsStatic = CallbackOptions.CreateNewInstance(configManagerStatic);
            this.callbackOptions = callbackOptionsStatic;
        }
        #endregion

        #region colors

        /// <summary>
        /// Gets the color code for the frame of the callback information.
        /// </summary>
        /// <value>The frame color.</value>
        public SolidColorBrush FrameColor
        {
            get
            {
                // The brush comes from whichever options are current, the static ones until
                // CreateDetailDocument has run.
                return callbackOptions.CallbackInformationFrameColor;
            }
        }

        /// <summary>
        /// Gets the foreground color of the header.
        /// </summary>
        /// <value>The color of the header foreground.</value>
        public SolidColorBrush HeaderForegroundColor
        {
            get
            {
                return callbackOptions.CallbackInformationHeaderForegroundColor;
            }
        }
        #endregion

        /// <summary>
        /// Gets the interaction details for this view.
        /// </summary>
        /// <value>The interaction details.</value>
        public string InteractionDetails
        {
            get { return interactionDetails; }
            private set
            {
                // A change notice is raised only when the text actually changes.
                if (interactionDetails != value)
                {
                    interactionDetails = value;
                    OnPropertyChanged("InteractionDetails");
                }
            }
        }

        /// <summary>
        /// Creates the detail document from the interaction content.
        /// </summary>
        /// <param name="interactionContent">Content of the interaction.</param>
        public void CreateDetailDocument(IIWInteractionContent interactionContent)
        {
            // When the attributes or their AllAttributes are null, nothing happens, and the
            // previous rows and options remain.
            if (interactionContent.InteractionAttributes != null)
            {
                if (interactionContent.InteractionAttributes.AllAttributes != null)
                {
                    // CallbackHelper expects the enterprise KeyValueCollection, so the attributes
                    // are converted first.
                    var callbackAttributes = Torravan.Enterprise.Commons.Collections.KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(interactionContent.InteractionAttributes.AllAttributes);

                    this.ListOfCaseData = CallbackHelper.GetCallbackInformationToDisplay(callbackAttributes);

                    // If no contextual config manager is found, GetCallbackOptions returns
                    // CallbackOptions.Default.
                    IConfigManager configManager = ModelHelper.GetContextualConfigManager(container, callbackAttributes);
                    callbackOptions = CallbackHelper.GetCallbackOptions(container, configManager);
                    // Both brush getters read callbackOptions, which was just replaced, so
                    // bindings must re-read them.
                    OnPropertyChanged("HeaderForegroundColor");
                    OnPropertyChanged("FrameColor");
                }
            }
        }

        /// <summary>
        /// Clears the current list in place instead of replacing it, so a binding to that
        /// collection sees it emptied. It does nothing while no list has been set.
        /// </summary>
        public void Load()
        {
            if(ListOfCaseData != null)
                this.ListOfCaseData.Clear();
        }

        public void Unload()
        {
        }

        public void SetEditableCurrentValue(CaseData caseData, object value)
        {
        }

        public bool IsCaseDataListValid()
        {
            return true;
        }

        public void DiscardEditedValues()
        {}


        bool isReadOnly;
        /// <summary>
        /// The hosting view sets this to true in its Create before attaching the model.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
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

        /// <summary>
        /// Raises the notice without changing the list, so bindings read the same collection again.
        /// </summary>
        public void RefreshListOfCaseData()
        { OnPropertyChanged("ListOfCaseData");}

        IList<CaseData> _ListOfCaseData;
        public IList<CaseData> ListOfCaseData
        {
            get
            {
                return _ListOfCaseData;
            }
            set
            {
                // Unlike ReadOnly, this setter notifies even when the same list is assigned again.
                _ListOfCaseData = value;
                OnPropertyChanged("ListOfCaseData");
            }
        }

        IList<CaseData> _ListOfAdditionalCaseData;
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
        public void SaveUpdateCaseData(CaseData caseData)
        {
        }
        public void RemoveAdditionalCaseData(CaseData caseData)
        {
        }
        public void AddAdditionalCaseData(CaseData caseData)
        {
        }
        #region PropertyChanged
        /// <summary>
		/// Occurs when property values are changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Fires the property changed event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The check skips raising the event when there are no subscribers.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
