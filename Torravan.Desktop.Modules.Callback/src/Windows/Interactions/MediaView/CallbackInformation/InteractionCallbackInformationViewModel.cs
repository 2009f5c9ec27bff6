/*
 * Shows the callback details of one interaction in a generic data view and decides whether there
 * are any details to show. Assigning Interaction is what drives it. The setter moves the event
 * subscriptions from the previous interaction to the new one, looks up the bundle, stores this
 * view model in the interaction's UserData, and calls DisplayCallbackInformation. That method sets
 * HasCallbackInformation and replaces ListOfCaseData with the entries built by CallbackHelper. The
 * frame and header brushes are read from the CallbackOptions instance for the current interaction
 * each time they are requested. Release detaches the handlers and empties the list.
 */
using System.Windows;
using System;
using System.ComponentModel;
using System.Windows.Media;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;

using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Callback.Model.Interactions;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Commands;
using System.Collections.Generic;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackInformation
{
    /// <summary>
    /// Implementation de l'interface interactionview pour le template InteractionFrame
    /// </summary>
	public class InteractionCallbackInformationViewModel : IInteractionCallbackInformationViewModel, IGenericDataViewModel, INotifyPropertyChanged
	{
		#region private datas

		private readonly ILogger log;
		private readonly IUnityContainer container;

		private readonly IViewManager viewManager;

		private readonly IInteractionManager interactionManager;
		private readonly IEventAggregator eventAggregator;

        private IInteractionsBundle bundle;
		private IInteraction interaction;

        private bool hasCallbackInformation;
        private bool isReadOnly;
        #endregion

        #region constructor

		/// <summary>
		/// Initialise a new instance of the <see cref="InteractionCallbackInformationViewModel"/> class.
		/// </summary>
		/// <param name="logger"></param>
		/// <param name="container">The _container.</param>
		/// <param name="viewManager">The _view manager.</param>
		/// <param name="interactionManager"></param>
		/// <param name="eventAggregator"></param>
		public InteractionCallbackInformationViewModel(ILogger logger,IUnityContainer container, IViewManager viewManager,
		                                       IInteractionManager interactionManager,IEventAggregator eventAggregator)
		{
			log = logger.CreateChildLogger("InteractionCallbackInformationViewModel");
			log.Debug("InteractionCallbackInformationViewModel()");

			this.container = container;
			this.viewManager = viewManager;
			
			this.interactionManager = interactionManager;
			this.eventAggregator = eventAggregator;
		}

		#endregion

		#region IInteractionCallbackInformationView Members

        /// <summary>
        /// Get the color of the frame for New
        /// </summary>
        public SolidColorBrush FrameColor
        {
            get { return CallbackOptions.GetContextualInstance(Interaction).CallbackInformationFrameColor; }
        }

        /// <summary>
        /// Get the Foreground color of the button for New
        /// </summary>
        public SolidColorBrush HeaderForegroundColor
        {
            get { return CallbackOptions.GetContextualInstance(Interaction).CallbackInformationHeaderForegroundColor; }
        }

		
		/// <summary>
		/// Recuperer l'interaction en cours modèle pour la vue
		/// </summary>
		/// <value>The interaction</value>
		public IInteraction Interaction
		{
			get { return interaction; }
			set
			{
				// Assigning the same instance again does nothing, so handlers are not attached
				// twice and the display is not rebuilt.
				if (interaction != value)
				{
					// Detach from the previous interaction first so that it stops calling into
					// this view model once it is replaced.
					if (interaction != null)
					{
						interaction.InteractionEvent -= interaction_InteractionEvent;
						interaction.PropertyChanged -= interaction_PropertyChanged;
					}

					// Any exception thrown below is logged and swallowed. The new value stays
					// stored in the field even if a later step fails.
					try
					{
						interaction = value;
                        OnPropertyChanged("Interaction");
	                            
						if (interaction != null)
						{
							if (!string.IsNullOrEmpty(interaction.InteractionId)) log.DebugFormat("[.Callback.Info.] New interaction set: {0}",interaction.InteractionId);

							// The bundle is looked up from the manager by the interaction's
							// BundleId and is replaced on every new interaction.
							bundle = interactionManager.GetBundleById(interaction.BundleId);

							interaction.InteractionEvent += interaction_InteractionEvent;
							interaction.PropertyChanged += interaction_PropertyChanged;

							// Registers this instance in the interaction's UserData under a fixed
							// key, so code holding only the interaction can reach this view model.
							// This is skipped when UserData is null.
							if (interaction.UserData != null) interaction.UserData["InteractionCallbackInformationViewModel"] = this;

                            // This runs only for a non-null interaction.
                            // DisplayCallbackInformation reads Interaction without a null check.
                            DisplayCallbackInformation();
						}
					}
					catch (Exception ex)
					{
						log.Error("Exception while setting interaction", ex);
					}
				}
			}
		}

        public bool HasCallbackInformation
        {
            get { return hasCallbackInformation; }
            set
            {
                // Notification is raised only on a real change, unlike the list setters, which
                // always notify.
                if (value != hasCallbackInformation)
                {
                    hasCallbackInformation = value;
                    OnPropertyChanged("HasCallbackInformation");
                }
            }
        }

		/// <summary>
		/// Initialize the viewmodel
		/// </summary>
		public void Initialize()
		{
			
		}

		/// <summary>
		/// Deactivate the viewmodel.
		/// </summary>
		public void Release()
		{
			log.Debug("Release");

			if (interaction != null)
			{
				interaction.InteractionEvent -= interaction_InteractionEvent;
				interaction.PropertyChanged -= interaction_PropertyChanged;
			}

            // Empties the current list in place rather than replacing it, so any binding that
            // holds this same list instance also sees it become empty.
            if (ListOfCaseData != null) ListOfCaseData.Clear();

		}
		
		
		/// <summary>
		/// Get/Set readOnly mode
		/// </summary>
		/// <value></value>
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
        /// Raises the change notification without replacing the list, so bindings re-read the same
        /// list reference.
        /// </summary>
        public void RefreshListOfCaseData()
        {
            // try to force list to refresh
            OnPropertyChanged("ListOfCaseData");
        }

        private IList<CaseData> _ListOfCaseData;
        public IList<CaseData> ListOfCaseData
        {
            get { return _ListOfCaseData; }
            set
            {
                // The setter notifies even when the same reference is assigned again.
                _ListOfCaseData = value;
                OnPropertyChanged("ListOfCaseData");
            }
        }

        public void SaveUpdateCaseData(CaseData caseData)
        {

            log.Debug("SaveUpdateCaseData");
            IList<CaseData> cd = ListOfCaseData;
        }

        public void RemoveCaseData(CaseData caseData)
        {

        }

        public void AddCaseData(CaseData caseData)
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
        {
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name and does nothing when there are no
        /// subscribers.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void interaction_InteractionEvent(object sender, InteractionEventArgs e)
        {
        }

        private void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Fill the callback information to display for the current interaction
        /// </summary>
        protected void DisplayCallbackInformation()
        {
            // Clearing first means entries left from the previous interaction do not stay visible,
            // even when the method returns early below.
            if (ListOfCaseData != null) ListOfCaseData.Clear();

            bool isConsult = false;

            // A callback interaction that has a current enterprise callback goes straight to the
            // display step. Anything else can qualify only as a marked consultation.
            IInteractionCallback callback = this.Interaction as IInteractionCallback;
            if (callback == null || callback.EntrepriseCallbackInteractionCurrent == null)
            {
                if (this.Interaction.IsMarkedConsultation)
                {
                    // When the parent interaction itself has a parent callback, the method returns
                    // without touching HasCallbackInformation, so the flag keeps its previous
                    // value.
                    if (this.Interaction.ParentInteraction != null && this.Interaction.ParentInteraction.HasParentCallback)
                    {
                        //In this case it means an attended transfer
                        //We do not want to display the callback info...
                        return;
                    }

                    // A consultation qualifies only if it carries a non-empty WCB_CALLBACK_ID
                    // attached value. For example, a consultation without that value leaves
                    // isConsult false, and the next block sets the flag to false.
                    string attachedCallbackId = this.Interaction.GetAttachedData("WCB_CALLBACK_ID") as string;

                    if (!string.IsNullOrEmpty(attachedCallbackId))
                    {
                        log.Debug("[.Callback.Info.]DisplayCallbackInformation: Interaction is a consultation containing WCB_ attached data... display callback info!");
                        isConsult = true;
                    }
                }

              

                if (!isConsult)
                {
                    this.HasCallbackInformation = false;
                    log.Debug("[.Callback.Info.]DisplayCallbackInformation: Interaction is not callback returns!");
                    return;
                }
            }

            // The flag is raised before the list is filled, so a view bound to it becomes visible
            // and then receives the ListOfCaseData notification from the setter.
            this.HasCallbackInformation = true;

            ListOfCaseData = CallbackHelper.GetCallbackInformationToDisplay(this.Interaction);
        }

        /// <summary>
        /// This counter is shared by all instances of the class. The lock makes sure instances
        /// built at the same time on different threads get distinct numbers.
        /// </summary>
        private static int idNum = 0;
        private static object idNumLock = new object();

        private static int GetUniqueId()
        {
            int num;
            lock (idNumLock)
            {
                // Post-increment returns the old value, so the first instance gets 0, the second
                // gets 1, and so on.
                num = idNum++;
            }
            return num;
        }

        /// <summary>
        /// The field initializer runs once per construction, so Id stays fixed for the life of the
        /// instance.
        /// </summary>
        private int id = GetUniqueId();

        public int Id
        {
            get { return id; }
        }

        private IList<CaseData> _ListOfAdditionalCaseData;
        public IList<CaseData> ListOfAdditionalCaseData
        {
            get { return _ListOfAdditionalCaseData; }
            set
            {
                // This setter follows the same pattern as ListOfCaseData and notifies on every
                // assignment.
                _ListOfAdditionalCaseData = value;
                OnPropertyChanged("ListOfAdditionalCaseData");
            }
        }

        public void RemoveAdditionalCaseData(CaseData caseData)
        {

        }

        public void AddAdditionalCaseData(CaseData caseData)
        {

        }
        #endregion
    }
}
