using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Callback.Model.Interactions;
using Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackToolbar;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackReschedule
{
    /// <summary>
    /// The reschedule button of a callback (or of the voice call made from it): the numbers the
    /// callback may be called back on, the window the agent picks in the reschedule control,
    /// and the reschedule itself, which writes the new window and number into the callback's
    /// "WCB_" data and places it in the reschedule queue.
    /// </summary>
    public class InteractionCallbackRescheduleToolbarViewModel : IInteractionCallbackRescheduleToolbarViewModel, INotifyPropertyChanged
    {
        private const string kUserDataKey = "InteractionCallbackRescheduleToolbarViewModel";
        private readonly ILogger log;
        private readonly IUnityContainer container;
        private IInteraction interaction;
        private ButtonStyle buttonStyle;

        public InteractionCallbackRescheduleToolbarViewModel(ILogger log, IUnityContainer container)
        {
            this.log = log.CreateChildLogger("InteractionCallbackRescheduleToolbarViewModel");
            this.container = container;
        }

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

        public IInteractionCallback ParentCallbackInteraction { get; set; }

        /// <summary>
        /// The callback itself, or the voice call made from it (whose parent callback is then
        /// the one rescheduled).
        /// </summary>
        public IInteraction Interaction
        {
            get { return interaction; }
            set
            {
                if (interaction == value) return;
                interaction = value;
                ParentCallbackInteraction = value as IInteractionCallback;
                if (ParentCallbackInteraction == null && value != null && value.HasParentCallback)
                {
                    ParentCallbackInteraction = container.Resolve<IInteractionManager>().GetInteractionById(value.ParentIWCallbackId) as IInteractionCallback;
                }
                OnPropertyChanged("Interaction");
            }
        }

        public ICaseView CaseView { get; set; }
        public RescheduleControl RescheduleControl { get; set; }

        public bool TransferInfo { get; set; }
        public bool TransferInfoAddPhoneAsNewNumber { get; set; }
        public string TransferInfoSavedSelectedPhoneValue { get; set; }
        public string TransferInfoSavedNewPhoneNumber { get; set; }

        public ObservableCollection<string> PhoneNumbers { get; set; }
        public string SelectedPhoneNumber { get { return RescheduleControl != null ? RescheduleControl.GetSelectedPhoneNumber() : null; } }
        public string CurrentSelectedPhoneNumber { get { return RescheduleControl != null ? RescheduleControl.SelectedPhoneValue : null; } }
        public string CurrentNewPhoneNumber { get { return RescheduleControl != null ? RescheduleControl.GetNewNumberToAdd() : null; } }

        /// <summary>
        /// The reschedule command finds this view model in the callback's user data.
        /// </summary>
        public void Load()
        {
            if (ParentCallbackInteraction != null) ParentCallbackInteraction.UserData[kUserDataKey] = this;
            LoadPhoneNumbers();
        }

        public void Unload()
        {
            if (ParentCallbackInteraction != null && ParentCallbackInteraction.UserData.TryGetValue(kUserDataKey) == (object)this)
            {
                ParentCallbackInteraction.UserData.Remove(kUserDataKey);
            }
        }

        /// <summary>
        /// The callback's number (that of its web callback, else the one the callback wizard
        /// attached).
        /// </summary>
        public void LoadPhoneNumbers()
        {
            PhoneNumbers = new ObservableCollection<string>();
            if (ParentCallbackInteraction != null)
            {
                string number = ParentCallbackInteraction.EntrepriseCallbackInteractionCurrent != null ? ParentCallbackInteraction.EntrepriseCallbackInteractionCurrent.CbPhoneNumber : null;
                if (string.IsNullOrEmpty(number)) number = ParentCallbackInteraction.GetAttachedData("WCB_CUSTOMER_NUMBER") as string;
                if (!string.IsNullOrEmpty(number)) PhoneNumbers.Add(number);
            }
            log.Debug("[.Callback.Reschedule.] LoadPhoneNumbers... " + PhoneNumbers.Count + " number(s)");
            if (RescheduleControl != null)
            {
                RescheduleControl.PhonesSource = PhoneNumbers;
                RescheduleControl.UpdatePhonesSourceOrNewPhone();
            }
            OnPropertyChanged("PhoneNumbers");
        }

        /// <summary>
        /// Puts back in the control the choices saved when it last closed.
        /// </summary>
        public void InitializeParametersBeforeOpen()
        {
            if (!TransferInfo || RescheduleControl == null) return;
            RescheduleControl.SavedSelectedPhoneValue = TransferInfoSavedSelectedPhoneValue;
            RescheduleControl.SavedNewPhoneNumber = TransferInfoSavedNewPhoneNumber;
            RescheduleControl.AddPhoneAsNewNumber = TransferInfoAddPhoneAsNewNumber;
        }

        /// <summary>
        /// Keeps the control's choices and marks the callback rescheduled as the control says.
        /// </summary>
        public void SaveParametersBeforeClose()
        {
            if (RescheduleControl == null) return;
            TransferInfo = true;
            TransferInfoSavedSelectedPhoneValue = CurrentSelectedPhoneNumber;
            TransferInfoSavedNewPhoneNumber = CurrentNewPhoneNumber;
            TransferInfoAddPhoneAsNewNumber = RescheduleControl.AddPhoneAsNewNumber;
            if (ParentCallbackInteraction != null)
            {
                // The toolbar the agent used (of the case's several) is the one the reschedule command finds.
                ParentCallbackInteraction.UserData[kUserDataKey] = this;
                ParentCallbackInteraction.IsRescheduled = RescheduleControl.Rescheduled;
                ParentCallbackInteraction.UpdatePossiblesAfterRescheduledChanged();
            }
        }

        /// <summary>
        /// True when the callback could not be rescheduled (no control, callback or number, or
        /// no place-in-queue command); the out value is the number it is to be called back on.
        /// </summary>
        public bool RescheduleCallback(out string rescheduledPhoneNumber)
        {
            rescheduledPhoneNumber = RescheduleControl != null && RescheduleControl.AddPhoneAsNewNumber ? CurrentNewPhoneNumber : SelectedPhoneNumber;
            if (RescheduleControl == null || ParentCallbackInteraction == null || string.IsNullOrEmpty(rescheduledPhoneNumber))
            {
                log.Debug("[.Callback.Reschedule.] RescheduleCallback... nothing to reschedule");
                return true;
            }
            IChainOfCommand placeInQueue = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionOpenMediaPlaceInQueue");
            if (placeInQueue == null) return true;

            var window = new KeyValueCollection();
            window.Add("WCB_START_TIME", RescheduleControl.SelectedFromDateTime.ToString(CultureInfo.CurrentCulture));
            window.Add("WCB_END_TIME", RescheduleControl.GetSelectedTillDateTime().ToString(CultureInfo.CurrentCulture));
            window.Add("WCB_CUSTOMER_NUMBER", rescheduledPhoneNumber);
            ParentCallbackInteraction.SetAttachedData(window);
            log.Debug("[.Callback.Reschedule.] RescheduleCallback... place in queue " + CallbackOptions.Default.CallbackRescheduleQueue);
            placeInQueue.BeginExecute(new Dictionary<string, object>
                {
                    { "CommandParameter", ParentCallbackInteraction },
                    { "Destination", CallbackOptions.Default.CallbackRescheduleQueue },
                    { "AutoCloseInteraction", true }
                }, ar => placeInQueue.EndExecute(ar), null);
            return false;
        }

        /// <summary>
        /// The picked window and number, kept in the callback's data while it is transferred.
        /// </summary>
        public KeyValueCollection GetRescheduleParametersToAddInAttachedDataBeforeTransfer()
        {
            var data = new KeyValueCollection();
            if (RescheduleControl == null) return data;
            data.Add("IW_WebCallbackRescheduleFromDateTime", RescheduleControl.SelectedFromDateTime.ToString(CultureInfo.InvariantCulture));
            data.Add("IW_WebCallbackRescheduleTillDateTime", RescheduleControl.GetSelectedTillDateTime().ToString(CultureInfo.InvariantCulture));
            data.Add("IW_WebCallbackRescheduleSelectedPhoneNumber", CurrentSelectedPhoneNumber ?? "");
            data.Add("IW_WebCallbackRescheduleAddPhoneAsNewNumber", RescheduleControl.AddPhoneAsNewNumber.ToString());
            data.Add("IW_WebCallbackRescheduleNewNumberToAdd", CurrentNewPhoneNumber ?? "");
            return data;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
