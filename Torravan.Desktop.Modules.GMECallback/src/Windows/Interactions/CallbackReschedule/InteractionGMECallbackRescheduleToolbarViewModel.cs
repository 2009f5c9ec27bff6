/*
 * View model behind the callback reschedule toolbar: it binds one interaction at a time to a
 * RescheduleControl and keeps that interaction's scheduling flags current. Assigning Interaction
 * detaches from the previous one, pushes the interaction, its contact and the attached customer
 * number into the control, then recomputes the flags. Later changes to those flags or to
 * EntrepriseInteraction trigger another recompute. When the contact is not yet in UserData, a
 * collection-change handler waits for it to arrive. Calls that reach the control are re-posted to
 * the WPF dispatcher when made off the UI thread, and Unload removes both event subscriptions.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Threading;
using Tomers.WPF.Localization;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.Properties;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.Infrastructure;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Composite.Events;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackReschedule
{
    public class InteractionGMECallbackRescheduleToolbarViewModel : IInteractionGMECallbackRescheduleToolbarViewModel, IButtonStyle, INotifyPropertyChanged
    {
        #region Members

        protected enum RescheduleSteps
        {
            NOT_STARTED = 0,
            STARTED = 1,
            ERROR_EMPTY_NEW_NUMBER = 2,

            ERROR_RESCHEDULED_CALLBACK = 10,
            RESCHEDULE_ERROR = 11,
            CALLBACK_RESCHEDULED = 12
        }

        private readonly IUnityContainer container = null;
        private readonly ILogger log = null;
        private readonly IEventAggregator eventAggregator = null;
        private readonly IInteractionManager interactionManager = null;
        private readonly ICommandManager commandManager = null;
        private Dictionary<string, string> phoneNumbersDictionary = new Dictionary<string, string>();
        private TimeZoneInfo contactTzi = TimeZoneInfo.Local;

        /// <summary>
        /// Refetched by BundleId on every UpdateFromInteraction call for a non-null interaction.
        /// </summary>
        private IInteractionsBundle bundle = null;
        /// <summary>
        /// Overwritten on every search that finds the Contact.Object key, even with null when the
        /// stored value is not an IIWContact.
        /// </summary>
        private IIWContact associatedContact = null;

        RescheduleSteps rescheduleCommandStatus = RescheduleSteps.NOT_STARTED;

        #endregion

        #region Constructor

        public InteractionGMECallbackRescheduleToolbarViewModel(IUnityContainer container, ILogger log, IEventAggregator eventAggregator, IInteractionManager interactionManager, ICommandManager commandManager)
        {
            this.container = container;
            // log prefix each trace with the type name.
            this.log = log.CreateChildLogger("InteractionGMECallbackRescheduleToolbarViewModel");

            // The debug level is checked on the logger passed in, not on the child logger.
            if (log.IsDebugEnabled)
                this.log.Debug("InteractionGMECallbackRescheduleToolbarViewModel()");

            this.eventAggregator = eventAggregator;
            this.interactionManager = interactionManager;
            this.commandManager = commandManager;

            // The command chain is resolved once here by name, so it stays the same for the
            // lifetime of the view model.
            NewGMECallbackCommand = commandManager.GetChainOfCommandByName("InteractionAddNewCallback");
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Delegate types used to re-post each Set...ToRescheduleControl method to the dispatcher
        /// together with its argument.
        /// </summary>
        private delegate void SetInteractionContextToRescheduleControlDelegate(Core.Model.Interactions.IInteraction anInteraction);
        private delegate void SetContactContextToRescheduleControlDelegate(IIWContact interactionContact);
        private delegate void SetPhoneNumberContextToRescheduleControlDelegate(string phoneNumber);

        public ButtonStyle ButtonStyle
        {
            get { return buttonStyle; }
            set
            {
                if (buttonStyle != value)
                {
                    buttonStyle = value;
                    OnPropertyChanged("ButtonStyle");
                }
            }
        }
        private ButtonStyle buttonStyle;

        public IInteraction Interaction
        {
            get
            {
                return interaction;
            }
            set
            {
                // Assigning the same interaction again does nothing, so there is no recompute and
                // no duplicate subscription.
                if (interaction != value)
                {
                    // Detach from the old interaction first, or it would keep calling back into
                    // this view model after being replaced.
                    if (interaction != null)
                    {
                        interaction.PropertyChanged -= interaction_PropertyChanged;
                    }

                    interaction = value;
                    // The control context is filled before subscribing, while the flag recompute
                    // runs after, so the recompute's own flag changes can come back through
                    // interaction_PropertyChanged; with a null value both calls do nothing beyond
                    // logging.
                    UpdateFromInteraction();

                    if (interaction != null)
                    {
                        interaction.PropertyChanged += interaction_PropertyChanged;
                    }

                    UpdateSchedulePossibles();

                    OnPropertyChanged("Interaction");
                }
            }
        }
        private IInteraction interaction;

        public ICaseView CaseView
        {
            get
            {
                return caseView;
            }

            set
            {
                if (caseView != value)
                {
                    caseView = value;
                    OnPropertyChanged("CaseView");
                }
            }
        }
        private ICaseView caseView;

        public RescheduleControl RescheduleControl
        {
            get
            {
                return rescheduleControl;
            }
            set
            {
                if (value != rescheduleControl)
                {
                    rescheduleControl = value;
                    OnPropertyChanged("RescheduleControl");
                }
            }
        }
        private RescheduleControl rescheduleControl;

        public IChainOfCommand NewGMECallbackCommand { get; private set; }

        public string ToolTipButtonNewGMECallback
        {
            get
            {
                // Translates with the default "New Callback {0}" and fills the placeholder with an
                // empty string, so the default text becomes "New Callback " with a trailing space.
                return string.Format((string)LanguageDictionary.Current.Translate("GMECallback.RescheduleToolbarView.NewCallback", "ToolTip", "New Callback {0}", typeof(string)), "");
            }
        }

        public string PropertiesNameButtonNewGMECallback
        {
            get
            {
                // Same formatting as the tooltip, but it reads the Name entry of the same
                // translation key.
                return string.Format((string)LanguageDictionary.Current.Translate("GMECallback.RescheduleToolbarView.NewCallback", "Name", "New Callback {0}", typeof(string)), "");
            }
        }

        public string CurrentInstructions
        {
            get { return currentInstructions; }
            set
            {
                if (value != currentInstructions)
                {
                    currentInstructions = value;
                    OnPropertyChanged("CurrentInstructions");
                }
            }
        }
        private string currentInstructions;

        public DateTime CurrentSelectedDateTime
        {
            get { return currentSelectedDateTime; }
            set
            {
                if (value != currentSelectedDateTime)
                {
                    currentSelectedDateTime = value;
                    OnPropertyChanged("CurrentSelectedDateTime");
                }
            }
        }
        private DateTime currentSelectedDateTime;

        public bool IsDateSelected
        {
            get { return isDateSelected; }
            set
            {
                if (value != isDateSelected)
                {
                    isDateSelected = value;
                    OnPropertyChanged("IsDateSelected");
                }
            }
        }
        private bool isDateSelected;

        public bool IsTimeSlotSelected
        {
            get { return isTimeSlotSelected; }
            set
            {
                if (value != isTimeSlotSelected)
                {
                    isTimeSlotSelected = value;
                    OnPropertyChanged("IsTimeSlotSelected");
                }
            }
        }
        private bool isTimeSlotSelected;

        public Dictionary<string, object> AvailableSlotsDict
        {
            get { return availableSlotsDict; }
            set
            {
                if (value != availableSlotsDict)
                {
                    availableSlotsDict = value;
                    OnPropertyChanged("availableSlotsDict");
                }
            }
        }

        private Dictionary<string, object> availableSlotsDict;

        #endregion

        #region Public methods

        /// <summary>
        /// Nothing is set up here; all wiring happens when Interaction is assigned.
        /// </summary>
        public void Load()
        {
        }

        public void Unload()
        {
            // Unsubscribe to events...
            if (Interaction != null && Interaction.UserData != null)
            {
                ((INotifyCollectionChanged)Interaction.UserData).CollectionChanged -= InteractionUserData_CollectionChanged;
            }

            if (Interaction != null)
            {
                Interaction.PropertyChanged -= interaction_PropertyChanged;
            }

            if (phoneNumbersDictionary != null)
                phoneNumbersDictionary.Clear();

            // Clearing Interaction last runs the setter, which finds the handlers already removed
            // and, with null, only logs.
            Interaction = null;
        }

        /// <summary>
        /// Fills the control only when IsCallFromGMECallback is true, in the order interaction,
        /// contact, customer number; when re-posted from another thread they are queued at the same
        /// priority and reach the control in that order.
        /// </summary>
        public void UpdateFromInteraction()
        {
            log.Debug("[.GMECallback.Reschedule.] " + Interaction + " updateFromInteraction... ");

            if (Interaction != null)
            {
                bundle = interactionManager.GetBundleById(Interaction.BundleId);

                if (Interaction.IsCallFromGMECallback())
                {
                    log.Debug("[.GMECallback.Reschedule.] " + Interaction + " updateFromInteraction... Interaction.IsCallFromGMECallback()");

                    SetInteractionContextToRescheduleControl(Interaction);

                    bool searchContactCallbackResult = SearchContactInInteractionUserData();
                    // With no contact found, a listener is attached only when UserData exists but
                    // lacks Contact.Object. If the key exists but holds something other than an
                    // IIWContact, neither branch applies and no listener is attached.
                    if (!searchContactCallbackResult)
                    {
                        if (Interaction.UserData == null)
                        {
                            log.Debug("[.GMECallback.Reschedule.] " + Interaction + " updateFromInteraction... Interaction.IsCallFromGMECallback()... Interaction.UserData == NULL !!");
                        }
                        else if (!Interaction.UserData.ContainsKey("Contact.Object"))
                        {
                            log.Debug("[.GMECallback.Reschedule.] " + Interaction + " updateFromInteraction... Interaction.IsCallFromGMECallback()... !Interaction.UserData.ContainsKey(InteractionUserData.ContactObject) !!");
                            ((INotifyCollectionChanged)Interaction.UserData).CollectionChanged += new NotifyCollectionChangedEventHandler(InteractionUserData_CollectionChanged);
                        }
                    }

                    // The as-cast yields null when the key is missing or holds another type, and
                    // SetPhoneNumberContextToRescheduleControl ignores a null or empty number.
                    string GmsCustomerNumberInAttachedData = Interaction.GetAttachedData("GMS_Customer_Number") as string;
                    log.Debug("[.GMECallback.Reschedule.] LoadPhoneNumbers... get GME Callback phone number in attached data returns " + GmsCustomerNumberInAttachedData);
                    SetPhoneNumberContextToRescheduleControl(GmsCustomerNumberInAttachedData);
                }
                // Stored for every non-null interaction, not only for calls from a callback, under
                // a key named after this type.
                if (interaction.UserData != null)
                    interaction.UserData["InteractionGMECallbackRescheduleToolbarViewModel"] = this;
            }
        }

        /// <summary>
        /// Writes the flags in only two cases; any other interaction keeps its flags unchanged.
        /// </summary>
        public void UpdateSchedulePossibles()
        {
            if (interaction != null)
            {
                // Outside the main bundle, submitting a new callback is always switched off, and
                // rescheduling is switched off too when the call came from a callback.
                if (!interactionManager.IsMainInteractionInMainBundle(interaction)) // It's a transfer or consultation bundle...
                {
                    log.Debug("[.GMECallback.Reschedule.] UpdateSchedulePossibles... IsMainInteractionInMainBundle = FALSE >> set IsItPossibleToReschedule & IsItPossibleToSubmitNewCallback to FALSE!!");
                    if(Interaction.IsCallFromGMECallback())
                        interaction.IsItPossibleToReschedule = false;
                    interaction.IsItPossibleToSubmitNewCallback = false;
                }
                else if (Interaction.IsCallFromGMECallback() && !interaction.IsItPossibleToReschedule)
                {
          
                    // Example: a non-consultation with canRescheduleCurrentCallback true gives
                    // true, and then the new-number flag follows canRescheduleOnNewNumber; a
                    // consultation gives false for both, since the next line reads this result.
                    interaction.IsItPossibleToReschedule = !interaction.IsMarkedConsultation && GMECallbackOptions.Default.Task["InteractionWorkspace.Callback.canRescheduleCurrentCallback"];
                    log.Debug("[.GMECallback.Reschedule.] UpdateSchedulePossibles... IsMainInteractionInMainBundle = TRUE & IsCallFromGMECallback = true >> IsMarkedConsultation: " + interaction.IsMarkedConsultation + ", GMECallbackCanRescheduleCurrentCallback: " + GMECallbackOptions.Default.Task["InteractionWorkspace.Callback.canRescheduleCurrentCallback"]);
                    interaction.IsItPossibleToRescheduleOnNewNumber = interaction.IsItPossibleToReschedule && GMECallbackOptions.Default.Task["InteractionWorkspace.Callback.canRescheduleOnNewNumber"];
                    // A call from a callback never offers a new callback in the main bundle
                    // either.
                    interaction.IsItPossibleToSubmitNewCallback = false;
                }
                log.Debug("[.GMECallback.Reschedule.] UpdateSchedulePossibles...  IsItPossibleToReschedule: " + interaction.IsItPossibleToReschedule + " IsItPossibleToSubmitNewCallback: " + interaction.IsItPossibleToSubmitNewCallback + ", Type: " + interaction.Type + ", IsCallFromGMECallback: " + interaction.IsCallFromGMECallback());
            }
        }

        #endregion

        #region Public methods to override

        #region Search contact

        /// <summary>
        /// Returns true only when Contact.Object holds an IIWContact, which is then handed to the
        /// control; a missing key, a wrong type or a missing interaction returns false.
        /// </summary>
        public bool SearchContactInInteractionUserData()
        {
            if (Interaction != null && Interaction.UserData != null && Interaction.UserData.ContainsKey("Contact.Object"))
            {
                log.Debug("[.GMECallback.Reschedule.] " + Interaction + " SearchContactInInteractionUserData... Interaction.IsCallFromGMECallback()... Interaction.UserData != null) && (Interaction.UserData.ContainsKey(InteractionUserData.ContactObject)");

                IIWContact contact = Interaction.UserData["Contact.Object"] as IIWContact;
                associatedContact = contact;
                if (associatedContact != null)
                {
                    log.Debug("[.GMECallback.Reschedule.] " + Interaction + " SearchContactInInteractionUserData... Interaction.IsCallFromGMECallback()... Interaction.UserData != null) && (Interaction.UserData.ContainsKey(InteractionUserData.ContactObject)... associatedContact != null");
                    SetContactContextToRescheduleControl(contact);
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Set context for Reschedule Control

        /// <summary>
        /// Returns early when there is no WPF application. Off the UI thread the call is queued at
        /// Send priority and returns at once, so the caller continues before the control is
        /// updated; on the UI thread the control is updated directly.
        /// </summary>
        public void SetInteractionContextToRescheduleControl(Core.Model.Interactions.IInteraction anInteraction)
        {
            if (Application.Current == null)
                return;

            // In case we're not in the right thread, invoke the method using the dispatcher...
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new SetInteractionContextToRescheduleControlDelegate(SetInteractionContextToRescheduleControl), anInteraction);
                return;
            }

            // A null interaction or a missing RescheduleControl leaves the control untouched.
            if (anInteraction != null)
            {
                log.Debug("[.GMECallback.Reschedule.] " + anInteraction + " SetInteractionContextToRescheduleControl... ");
                if (RescheduleControl != null)
                    RescheduleControl.SetContextInteraction(anInteraction);
            }
        }

        /// <summary>
        /// Same dispatcher handling as SetInteractionContextToRescheduleControl; a null contact or
        /// a missing control is ignored.
        /// </summary>
        public void SetContactContextToRescheduleControl(IIWContact interactionContact)
        {
            if (Application.Current == null)
                return;

            // In case we're not in the right thread, invoke the method using the dispatcher...
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new SetContactContextToRescheduleControlDelegate(SetContactContextToRescheduleControl), interactionContact);
                return;
            }

            if (interactionContact != null)
            {
                log.Debug("[.GMECallback.Reschedule.] SetContactContextToRescheduleControl... ");
                if (RescheduleControl != null)
                    RescheduleControl.SetContextContact(interactionContact);
            }
        }

        public void SetPhoneNumberContextToRescheduleControl(string phoneNumber)
        {
            if (Application.Current == null)
                return;

            // In case we're not in the right thread, invoke the method using the dispatcher...
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new SetPhoneNumberContextToRescheduleControlDelegate(SetPhoneNumberContextToRescheduleControl), phoneNumber);
                return;
            }

            // A null or empty number is ignored, leaving whatever number the control already
            // holds.
            if (!string.IsNullOrEmpty(phoneNumber))
            {
                if (RescheduleControl != null)
                    RescheduleControl.SetContextPhoneNumber(phoneNumber);
            }
        }

        #endregion

        #endregion

        #region Private methods

        private void InteractionUserData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            log.Debug("[.GMECallback.Reschedule.] " + Interaction + " InteractionUserData_CollectionChanged... ");

            // Only additions or replacements can bring the contact in; removals, moves and resets
            // are ignored.
            if (NotifyCollectionChangedAction.Add.Equals(e.Action) || NotifyCollectionChangedAction.Replace.Equals(e.Action))
            {
                // The foreach casts every new item, so each one must be a KeyValuePair<string,
                // object>.
                foreach (KeyValuePair<string, object> item in e.NewItems)
                {
                    if ("Contact.Object".Equals(item.Key))
                    {
                        log.Debug("[.GMECallback.Reschedule.] " + Interaction + " InteractionUserData_CollectionChanged... callsSearchContactInInteractionUserData ! ");
                        SearchContactInInteractionUserData();
                        // One search per notification is enough, even when several items arrive
                        // together.
                        break;
                    }
                }
            }
        }

        private void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Unlike the Set methods, a missing application does not stop this handler; it then
            // runs on the calling thread.
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new PropertyChangedEventHandler(interaction_PropertyChanged), sender, e);
                return;
            }
            if (e.PropertyName == "IsItPossibleToSubmitNewCallback" || e.PropertyName == "IsItPossibleToReschedule")
            {
                // A recompute runs only when at least one flag is true, so UpdateSchedulePossibles
                // setting both to false outside the main bundle does not call itself back.
                if (Interaction.IsItPossibleToSubmitNewCallback || Interaction.IsItPossibleToReschedule)
                {
                    log.Debug("[.GMECallback.Reschedule.] " + Interaction + " interaction_PropertyChanged... property IsItPossibleToSubmitNewCallback = " + Interaction.IsItPossibleToSubmitNewCallback + ", IsItPossibleToReschedule = " + Interaction.IsItPossibleToReschedule + "... call UpdateSchedulePossibles");
                    UpdateSchedulePossibles();
                }
            }
            else if (e.PropertyName == "EntrepriseInteraction")
            {
                // Any EntrepriseInteraction change recomputes the flags, whatever their current
                // values.
                log.Debug("[.GMECallback.Reschedule.] " + Interaction + " interaction_PropertyChanged... property EntrepriseInteraction... call UpdateSchedulePossibles");
                UpdateSchedulePossibles();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Starts with an empty delegate so OnPropertyChanged can raise the event without a null
        /// check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Public methods

        public void InitializeParametersBeforeOpen()
        {
            // RescheduleControl must already be set, because it is used without a null check.
            RescheduleControl.NewCallbackViewFirstInit();
        }

        public void SaveParametersBeforeClose()
        {
            log.Debug("[.GMECallback.Reschedule.] " + Interaction + " SaveParametersBeforeClose... ");
            if (interaction != null)
            {
                if (interaction.UserData != null)
                {
                    log.Debug("[.GMECallback.Reschedule.] " + Interaction + " SaveParametersBeforeClose... save this InteractionGMECallbackRescheduleToolbarViewModel in interaction.UserData");
                    // Stores this instance again under the same key that UpdateFromInteraction
                    // uses.
                    interaction.UserData["InteractionGMECallbackRescheduleToolbarViewModel"] = this;
                }
                // RescheduleControl must be set whenever an interaction is present. The flag is
                // written only when it differs, which avoids a redundant set on the interaction.
                if (RescheduleControl.Rescheduled != interaction.IsRescheduled)
                {
                    interaction.IsRescheduled = RescheduleControl.Rescheduled;
                }
            }
        }

        /// <summary>
        /// Returns the control's SavedCallbackData with the current interaction id added under
        /// IW_ParentInteractionsUCS when that key is absent; an id already present is kept.
        /// Example: saved data without the key and an interaction with id A comes back containing
        /// IW_ParentInteractionsUCS = A. The result is null when the control is missing or its data
        /// is null.
        /// </summary>
        public Dictionary<string, object> GetDataToScheduleCallback()
        {
            if (RescheduleControl != null)
            {
                log.Debug("[.GMECallback.Reschedule.] GetDataToScheduleCallback... returns RescheduleControl.SavedCallbackData");
                Dictionary<string, object> data = RescheduleControl.SavedCallbackData;
                if (data != null && !data.ContainsKey("IW_ParentInteractionsUCS") && Interaction != null)
                {
                    log.Debug("[.GMECallback.Reschedule.] GetDataToScheduleCallback... returns RescheduleControl.SavedCallbackData But add IW_ParentInteractionsUCS...");
                    data.Add("IW_ParentInteractionsUCS", Interaction.InteractionId);
                }
                else
                {
                    // These checks only log; the data is returned exactly as the control gave it.
                    if (data == null)
                    {
                        log.Debug("[.GMECallback.Reschedule.] GetDataToScheduleCallback... returns RescheduleControl.SavedCallbackData But CAN'T add IW_ParentInteractionsUCS because data == null !!");
                    }
                    else if (data.ContainsKey("IW_ParentInteractionsUCS"))
                    {
                        log.Debug("[.GMECallback.Reschedule.] GetDataToScheduleCallback... returns RescheduleControl.SavedCallbackData But CAN'T add IW_ParentInteractionsUCS because data already contains ParentId Key !!");
                    }

                    if (Interaction == null)
                    {
                        log.Debug("[.GMECallback.Reschedule.] GetDataToScheduleCallback... returns RescheduleControl.SavedCallbackData But CAN'T add IW_ParentInteractionsUCS because Interaction == null !!");
                    }
                }
                return data;
            }
            log.Debug("[.GMECallback.Reschedule.] GetDataToScheduleCallback... RescheduleControl == null returns NULL");
            return null;
        }


        public KeyValueCollection GetRescheduleParametersToAddInAttachedDataBeforeTransfer()
        {
            log.Debug("[.GMECallback.Reschedule.Transf.] " + Interaction + " GetRescheduleParametersToAddInAttachedData... ");
            // Always returns null after logging, so callers get no reschedule parameters to attach
            // before a transfer.
            return null;
        }

        #endregion
    }
}
