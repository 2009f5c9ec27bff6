/*
 * Toolbar view for a previewed outbound record: it hosts call, reject and cancel commands, keeps
 * the phone combo box in step with the view model's SelectedPhoneNumber, and runs an auto-dial
 * countdown that places the call at zero. Create must run after Context is set; it reads the
 * interaction from Context, subscribes to model and interaction changes, then calls at once,
 * starts the countdown, or does nothing while a call is in progress. Reschedule or add-number work
 * flagged on the interaction pauses the countdown, and clearing those flags resumes it from the
 * remaining seconds. Destroy undoes the timer, subscriptions and key bindings.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torravan.Desktop.Modules.Outbound.Model.Campaign;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Desktop.WPFCommon.Controls;
using System.Resources;
using System.Reflection;


namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar
{
    using Utils = Torravan.Desktop.WPFCommon.Utils;

    public partial class InteractionPreviewToolbarView : IInteractionPreviewToolbarView, ISortableItem
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;
        public int SortIndex
        {
            get { return 30; }
        }

        /// <summary>
        /// Set by Create and null before it, which is why the command handlers check it.
        /// </summary>
        private IInteractionPreview interaction;
        private readonly IEventAggregator aggregator;
        private SubscriptionToken subscriptionTokenActionEventHandler;
        /// <summary>
        /// Absolute deadline; each tick derives the remaining seconds from it instead of counting
        /// ticks, so late or missed ticks do not make the countdown drift.
        /// </summary>
        private DateTime autoDialEndDate;
        /// <summary>
        /// -1 until the first tick; the tick clamps it to 0 once the deadline has passed.
        /// </summary>
        private int timeLeftInt = -1;
        /// <summary>
        /// Non-null only while a countdown callback is registered; ResetAutoDialTimer unregisters
        /// it and sets it back to null.
        /// </summary>
        private ISecondTimer autoDialTimer;
        /// <summary>
        /// True from openNewNumberDialog until the closed-without-call event is handled; while it
        /// is set, choosing the add-number entry again does not open a second dialog.
        /// </summary>
        private bool opened;

        public InteractionPreviewToolbarView(IInteractionPreviewToolbarViewModel viewModel, ICampaignManager campaignManager, IUnityContainer container, ILogger logger, IEventAggregator aggregator)
        {
            this.container = container;
            Model = viewModel;
            log = logger.CreateChildLogger("InteractionPreviewToolbarView");
            log.Debug("InteractionPreviewToolbarView");
            this.aggregator = aggregator;
            // The last argument keeps a strong reference to this view in the aggregator, so it
            // stays subscribed until Destroy unsubscribes. Publisher-thread delivery is why
            // ActionEventHandler marshals itself onto the UI thread.
            subscriptionTokenActionEventHandler = aggregator.GetEvent<GenericViewEvent>().Subscribe(ActionEventHandler, ThreadOption.PublisherThread, true);

            InitializeComponent();
            // NaN width and height mean Auto in WPF, so the toolbar sizes to its content whatever
            // the XAML set.
            this.Width = double.NaN;
            this.Height = double.NaN;
            // These bindings route the three command objects, whether raised by buttons or by the
            // key bindings registered in Create, to the Executed and CanExecute handlers below.
            this.CommandBindings.AddRange(new System.Collections.Generic.List<CommandBinding>
                                              {
                                                  new CommandBinding(CallRecordRoutedCommand,
                                                                          ExecutedCallRecordCommand,
                                                                          CanExecuteCallRecordCommand),
                                                  new CommandBinding(RejectRecordRoutedCommand,
                                                                          ExecutedRejectRecordCommand,
                                                                          CanExecuteRejectRecordCommand),
                                                  new CommandBinding(CancelRecordRoutedCommand,
                                                                          ExecutedCancelRecordCommand,
                                                                          CanExecuteCancelRecordCommand)
                                              });
        }

        /// <summary>
        /// Static, so every toolbar instance shares the same command objects; each instance's
        /// CommandBindings decide which view handles them.
        /// </summary>
        public static RoutedUICommand CallRecordRoutedCommand = new RoutedUICommand { Text = "InteractionPreviewToolbarView.CallRecordCommand" };
        public static RoutedUICommand RejectRecordRoutedCommand = new RoutedUICommand { Text = "InteractionPreviewToolbarView.RejectRecordCommand" };
        public static RoutedUICommand CancelRecordRoutedCommand = new RoutedUICommand { Text = "InteractionPreviewToolbarView.CancelRecordCommand" };
        public static RoutedUICommand MarkDoneRoutedCommand = new RoutedUICommand { Text = "InteractionPreviewToolbarView.MarkDoneCommand" };
        public static RoutedUICommand MarkDoneAndGetNextRoutedCommand = new RoutedUICommand { Text = "InteractionPreviewToolbarView.MarkDoneAndGetNextCommand" };

        #region IToolbar Members

        public IRegionManager RegionManager { get; set; }
        public object Context { get; set; }

        /// <summary>
        /// Does nothing unless Context is an IDictionary&lt;string, object&gt;; the dictionary is
        /// expected to hold an IInteractionPreview under "Interaction", because the Bundle
        /// assignment dereferences it at once.
        /// </summary>
        public void Create()
        {
            var parameters = Context as IDictionary<string, object>;
            if (parameters != null)
            {
                interaction = parameters.TryGetValue("Interaction") as IInteractionPreview;
                interaction.Bundle = parameters.TryGetValue("Bundle") as IInteractionsBundle;

                // Only the presence of the key matters; its value is ignored.
                IsInsideInteractionWindow = parameters.ContainsKey("BundleView");

                container.Resolve<IKeyboardManager>().RegisterCommandAndKeyBinding(this);

                HelperToolbarFramework.SetButtonStyle(parameters, Model);

                var notification = Model as INotifyPropertyChanged;
                if (notification != null)
                {
                    // Subscribing before Model.Initialize lets any SelectedPhoneNumber change
                    // raised during initialization already update the combo box.
                    notification.PropertyChanged += model_PropertyChanged;
                }

                Model.Interaction = interaction;
                Model.Initialize();

                var oNotification = Model.Interaction as INotifyPropertyChanged;
                if (oNotification != null)
                {
                    oNotification.PropertyChanged += interaction_PropertyChanged;
                }

                // Example: with duration 0, IsItPossibleToCallRecord true and AutoDialTimeLeft 5,
                // the call is placed now; with duration 10, a 10-second countdown starts; with a
                // call in progress, nothing happens.
                if (!interaction.IsCallInProgress())
                {
                    if (interaction.AutoDialTimerDuration == 0)
                    {
                        if (interaction.IsItPossibleToCallRecord && interaction.AutoDialTimeLeft != 0)
                        {
                            log.Debug("[.outbound.preview.autodial.] Create... Call Not in progress + AutoDialTime = 0... call selected phone number");
                            // Zeroing AutoDialTimeLeft marks the auto dial as used, so a later
                            // Create for the same interaction fails the nonzero check above and
                            // does not dial again.
                            interaction.AutoDialTimeLeft = 0; // to be sure that it is
                            ExecutedCallRecordCommand(ButtonCallRecord,null);
                        }
                        else
                            log.Debug("[.outbound.preview.autodial.] Create... Call Not in progress + AutoDialTime = 0... BUT IsItPossibleToCallRecord is false or call already done... Nothing");
                    }
                    else // wait n seconds before producing call
                    {
                        log.Debug("[.outbound.preview.autodial.] Create... Call Not in progress + AutoDialTime != 0... InitializeAutoDialTimer...");
                        InitializeAutoDialTimer();
                    }
                }
                else
                    log.Debug("[.outbound.preview.autodial.] Toolbar... Call in progress... nothing...");
            }
        }

        public void Destroy()
        {
            // The timer is stopped first so that no pending tick can place a call while the view
            // is being torn down.
            ResetAutoDialTimer();
            var notification = Model as INotifyPropertyChanged;
            if (notification != null)
            {
                notification.PropertyChanged -= model_PropertyChanged;
            }

            var oNotification = Model.Interaction as INotifyPropertyChanged;
            if (oNotification != null)
            {
                oNotification.PropertyChanged -= interaction_PropertyChanged;
            }

            container.Resolve<IKeyboardManager>().UnregisterCommandAndKeyBinding(this);

            if (aggregator != null)
            {
                aggregator.GetEvent<GenericViewEvent>().Unsubscribe(ActionEventHandler);
            }

            // Released last, after every handler on the model and its interaction has been
            // detached.
            Model.Release();
        }

        /// <summary>
        /// Starts a full countdown. Example: a duration of 15 sets the deadline to now plus 15
        /// seconds and shows 15 in AutoDialTimeLeft before the first tick.
        /// </summary>
        private void InitializeAutoDialTimer()
        {
            if (interaction == null) return;
            if (interaction.AutoDialTimerDuration > 0)
            {
                log.Debug("[.outbound.preview.autodial.] InitializeAutoDialTimer... AutoDialTimerDuration = " + interaction.AutoDialTimerDuration + " > 0... launch auto dial timer");
                autoDialEndDate = DateTime.Now.AddSeconds(interaction.AutoDialTimerDuration);
                interaction.AutoDialTimeLeft = interaction.AutoDialTimerDuration;
                autoDialTimer = container.Resolve<ISecondTimer>();
                autoDialTimer.Register(autoDialTimer_Tick);
            }
            else
                log.Debug("[.outbound.preview.autodial.] InitializeAutoDialTimer... AutoDialTimerDuration = " + interaction.AutoDialTimerDuration + " <= 0... do not launch auto dial timer");
        }

        /// <summary>
        /// Resumes rather than restarts: the deadline is based on the remaining AutoDialTimeLeft,
        /// so a countdown paused at 7 resumes with now plus 7, not the full duration.
        /// </summary>
        private void GoOnAutoDialTimerFromCurrentTimeLeft()
        {
            if (interaction.AutoDialTimerDuration > 0)
            {
                log.Debug("[.outbound.preview.autodial.] GoOnAutoDialTimerFromCurrentTimeLeft... AutoDialTimerDuration = " + interaction.AutoDialTimerDuration + " > 0... go on with auto dial timer for " + interaction.AutoDialTimeLeft + " seconds");
                autoDialEndDate = DateTime.Now.AddSeconds(interaction.AutoDialTimeLeft);
                autoDialTimer = container.Resolve<ISecondTimer>();
                autoDialTimer.Register(autoDialTimer_Tick);
            }
            else
                log.Debug("[.outbound.preview.autodial.] GoOnAutoDialTimerFromCurrentTimeLeft... AutoDialTimerDuration = " + interaction.AutoDialTimerDuration + " <= 0... no auto dial timer");
        }

        /// <summary>
        /// Remaining time is truncated, so 6.8 seconds gives 6, and AutoDialTimeLeft is only ever
        /// lowered, never raised. At or past the deadline it dials only if AutoDialTimeLeft was
        /// still nonzero, no call is in progress and calling is still possible; otherwise it just
        /// stops the timer.
        /// </summary>
        private void autoDialTimer_Tick(object state)
        {
            var timeLeft = autoDialEndDate - DateTime.Now;
            timeLeftInt = (int)timeLeft.TotalSeconds;
            if (timeLeftInt > 0)
            {
                if (timeLeftInt < interaction.AutoDialTimeLeft)
                {
                    interaction.AutoDialTimeLeft = timeLeftInt;
                }
            }
            else
            {
                timeLeftInt = 0;
                if (interaction.AutoDialTimeLeft != 0)
                {
                    interaction.AutoDialTimeLeft = 0;
                    // The callback is unregistered before dialing so that the next tick cannot
                    // place the call a second time.
                    autoDialTimer.Unregister(autoDialTimer_Tick);

                    // 48959 >> possible call cancelled or rejected => do not produce call
                    if (!interaction.IsCallInProgress() && interaction.IsItPossibleToCallRecord)
                    {
                        log.Debug("[.outbound.preview.autodial.] autoDialTimer_Tick... previous AutoDialTimeLeft != 0... ExecutedCallRecordCommand !!");
                        ExecutedCallRecordCommand(ButtonCallRecord, null);
                    }
                    else
                    {
                        log.Debug("[.outbound.preview.autodial.] autoDialTimer_Tick... previous AutoDialTimeLeft != 0... IsCallInProgress or Not PossibleToCallRecord... ResetAutoDialTimer !!");
                        ResetAutoDialTimer();
                    }
                }
                else
                {
                    ResetAutoDialTimer();
                }
            }
        }

        /// <summary>
        /// Calling it again does nothing, because the field is null after the first call.
        /// </summary>
        private void ResetAutoDialTimer()
        {
            if (autoDialTimer != null)
            {
                autoDialTimer.Unregister(autoDialTimer_Tick);
                autoDialTimer = null;
            }
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// When the main view is presented inside of an Interaction window.
        /// </summary>
        public static readonly DependencyProperty IsInsideInteractionWindowProperty = DependencyProperty.Register(
             "IsInsideInteractionWindow", typeof(bool), typeof(InteractionPreviewToolbarView), new UIPropertyMetadata(true));

        #endregion

        #region IInteractionPreviewToolbarView implementation

        public IInteractionPreviewToolbarViewModel Model
        {
            // Backed by DataContext, so it returns null when DataContext holds another type and
            // changes whenever DataContext is replaced.
            get { return DataContext as IInteractionPreviewToolbarViewModel; }
            set
            {
                DataContext = value;
            }
        }

        public bool IsInsideInteractionWindow
        {
            get { return (bool)GetValue(IsInsideInteractionWindowProperty); }
            set { SetValue(IsInsideInteractionWindowProperty, value); }
        }

        #endregion

        private void ButtonCallRecord_Click(object sender, RoutedEventArgs e)
        {
            log.Debug("ButtonMakeCall_Click");
            ExecutedCallRecordCommand(sender, null);
        }

        /// <summary>
        /// Stopping the countdown first means a manual call, by click or shortcut, cancels any
        /// pending auto dial instead of running alongside it. The chained assignment then clears
        /// both the cancelled and rejected flags.
        /// </summary>
        public void ExecutedCallRecordCommand(object sender, ExecutedRoutedEventArgs e)
        {
            ResetAutoDialTimer(); // reset the auto dial timer if needed for this call record even though call record was manually triggered
            Model.CallOutboundPreviewRecord();

            if (interaction != null)
                interaction.IsRecordCancelled = interaction.IsRecordRejected = false;
        }

        public void CanExecuteCallRecordCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // The IsVisible check means a hidden toolbar does not accept the command, even through
            // a key binding.
            e.CanExecute = Model != null && Model.Interaction != null && Model.Interaction.IsItPossibleToCallRecord && IsVisible;
        }

        private void ButtonRejectRecord_Click(object sender, RoutedEventArgs e)
        {
            log.Debug("ButtonReject_Click");
            ExecutedRejectRecordCommand(sender, null);
        }

        /// <summary>
        /// Reject and cancel differ only in which flag ends up true; the two flags are always
        /// written as opposites, and both paths stop the countdown.
        /// </summary>
        public void ExecutedRejectRecordCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (interaction != null)
            {
                ResetAutoDialTimer();
                interaction.UpdatePossiblesAfterDecline();
                interaction.IsRecordCancelled = false;
                interaction.IsRecordRejected = true;
            }
        }

        public void CanExecuteRejectRecordCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model != null && Model.Interaction != null && Model.Interaction.IsItPossibleToRejectRecord && IsVisible;
        }

        private void ButtonCancelRecord_Click(object sender, RoutedEventArgs e)
        {
            log.Debug("ButtonCancel_Click");
            ExecutedCancelRecordCommand(sender, null);
        }

        public void ExecutedCancelRecordCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (interaction != null)
            {
                ResetAutoDialTimer();
                interaction.UpdatePossiblesAfterDecline();
                interaction.IsRecordCancelled = true;
                interaction.IsRecordRejected = false;
            }
        }

        public void CanExecuteCancelRecordCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model != null && Model.Interaction != null && Model.Interaction.IsItPossibleToCancelRecord && IsVisible;
        }

        /// <summary>
        /// Property changes may arrive on another thread; the handler re-posts itself to this
        /// view's dispatcher and does its work there. Only SelectedPhoneNumber is handled, and a
        /// null value leaves the combo selection unchanged.
        /// </summary>
        private void model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new PropertyChangedEventHandler(model_PropertyChanged), sender, e);
                return;
            }

            if (e.PropertyName == "SelectedPhoneNumber")
            {
                log.Debug("[.outbound.] model_PropertyChanged... ComboBoxOutboundRecordPhones.SelectedValue = " + ComboBoxOutboundRecordPhones.SelectedValue + ", Model.SelectedPhoneNumber =  " + Model.SelectedPhoneNumber);
                if (Model.SelectedPhoneNumber != null)
                {
                    log.Debug("[.outbound.] model_PropertyChanged... ComboBoxOutboundRecordPhones.SelectedValue = Model.SelectedPhoneNumber = " + Model.SelectedPhoneNumber);
                    ComboBoxOutboundRecordPhones.SelectedValue = Model.SelectedPhoneNumber;
                }
                else
                {
                    log.Debug("[.outbound.] model_PropertyChanged... (Model.SelectedPhoneNumber is null DO NOT select anything in combo!!");
                }
            }
        }

        private void interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new PropertyChangedEventHandler(interaction_PropertyChanged), sender, e);
                return;
            }

            // This local shadows the field: the flags are read from the sender, while the
            // auto-dial values are read from the toolbar's own interaction through
            // this.interaction.
            var interaction = sender as IInteractionPreview;
            if (interaction == null)
            {
                return;
            }

            if (e.PropertyName == "IsRecordRescheduleInProgress" || e.PropertyName == "IsRecordRescheduled" || e.PropertyName == "IsAddNewPhoneNumberInProgress")
            {
                log.Debug("[.outbound.preview.autodial.] interaction_PropertyChanged... PropertyName = " + e.PropertyName);

                // If any of the three flags is set, the countdown pauses. Once all are clear and
                // time remains, it resumes from the seconds left.
                if (interaction.IsRecordRescheduleInProgress || interaction.IsRecordRescheduled || interaction.IsAddNewPhoneNumberInProgress)
                {
                    log.Debug("[.outbound.preview.autodial.] interaction_PropertyChanged... IsRecordRescheduleInProgress || IsRecordRescheduled || IsAddNewPhoneNumberInProgress == true... reset timer!!");
                    ResetAutoDialTimer();
                }
                else
                {
                    if (this.interaction.AutoDialTimerDuration > 0 && this.interaction.AutoDialTimeLeft > 0)
                    {
                        log.Debug("[.outbound.preview.autodial.] interaction_PropertyChanged...  watch if auto dial timer was stopped before its end to go on with it ..?");
                        GoOnAutoDialTimerFromCurrentTimeLeft();
                    }
                }
            }
        }

        /// <summary>
        /// A null or empty selection is ignored. Choosing the add-number entry opens the dialog, or
        /// does nothing if one is already open, and never reaches the model. Any other value
        /// becomes Model.SelectedPhoneNumber.
        /// </summary>
        private void ComboBoxOutboundRecordPhones_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedPhones = sender as ComboBox;
            if (selectedPhones == null)
            {
                return;
            }

            var newSelectedValue = selectedPhones.SelectedValue as string;
            if (string.IsNullOrEmpty(newSelectedValue))
            {
                log.Debug("[.outbound.] ComboBoxOutboundRecordPhones_SelectionChanged... newSelectedValue is null or empty... RETURN ! ");
                return;
            }

            // With one entry or none, the label check is skipped and the selected value goes
            // straight to the model.
            if ((Model.AvailablePhonesOrNewNumber != null) && (Model.AvailablePhonesOrNewNumber.Count > 1))
            {
                if (newSelectedValue == InteractionPreviewToolbarViewModel.ADD_NEW_NUMBER_LABEL)
                {
                    // Add number is already opened
                    if (opened == true)
                        return;
            log.Debug("[.outbound.] ComboBoxOutboundRecordPhones_SelectionChanged... newSelectedValue == ADD_NEW_NUMBER_LABEL... >> Open Dialog - Model.SelectedPhoneNumber = " + Model.SelectedPhoneNumber);

                    openNewNumberDialog();
                    return;
                }
            }
            Model.SelectedPhoneNumber = newSelectedValue;
            log.Debug("[.outbound.] ComboBoxOutboundRecordPhones_SelectionChanged... Model.SelectedPhoneNumber = " + Model.SelectedPhoneNumber);
        }

        #region Action event handling

        /// <summary>
        /// Called on the publisher's thread; it re-posts itself to the application dispatcher at
        /// Send priority and returns, so the handling below always runs on the UI thread. Only
        /// events targeted at "InteractionPreviewToolbarView" are handled.
        /// </summary>
        public void ActionEventHandler(object EventObject)
        {
            if (Application.Current == null) return;
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new ActionEventHandlerDelegate(ActionEventHandler), EventObject);
                return;
            }

            var ge = EventObject as GenericEvent;
            if (ge != null && ge.Target == "InteractionPreviewToolbarView")
            {
                foreach (var o in ge.Action)
                {
                    var ga = o as GenericAction;
                    if (ga != null)
                    {
                        var action = ga.Action as string;
                        var option = ga.Parameters;
                        if (action != null)
                            switch (action)
                            {
                                case "AddOutboundRecordNumberDialogClosedWithoutMakeCall":

                                    log.Debug("[.outbound.] ActionEventHandler... AddOutboundRecordNumberDialogClosedWithoutMakeCall...");

                                    // The combo box is restored only if the dialog was opened and
                                    // a previous number exists. Clearing
                                    // IsAddNewPhoneNumberInProgress can then resume the countdown
                                    // through interaction_PropertyChanged. Otherwise opened stays
                                    // set.
                                    if (opened && !(string.IsNullOrEmpty(Model.SelectedPhoneNumber)))
                                    {
                                        log.Debug("[.outbound.] ActionEventHandler... AddOutboundRecordNumberDialogClosedWithoutMakeCall... select previous record number in the combo (ComboBoxOutboundRecordPhones.SelectedValue = " + ComboBoxOutboundRecordPhones.SelectedValue
                                                                    + ", Model.SelectedPhoneNumber = " + Model.SelectedPhoneNumber + ")");
                                        ComboBoxOutboundRecordPhones.SelectedValue = Model.SelectedPhoneNumber;
                                        opened = false;
                                        Model.Interaction.IsAddNewPhoneNumberInProgress = false;
                                    }
                                    else
                                    {
                                        log.Debug("[.outbound.] ActionEventHandler... AddOutboundRecordNumberDialogClosedWithoutMakeCall... DO NOTHING : opened = " + opened + " ComboBoxOutboundRecordPhones.SelectedValue = " + ComboBoxOutboundRecordPhones.SelectedValue
                                                                    + ", Model.SelectedPhoneNumber = " + Model.SelectedPhoneNumber);
                                    }
                                    break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// The Context dictionary is copied, so the added entries do not change this toolbar's own
        /// Context. Dictionary.Add throws ArgumentException if Context already holds any of these
        /// keys.
        /// </summary>
        protected void openNewNumberDialog()
        {
            var args = new Dictionary<string, object>(Context as IDictionary<string, object>);
            args.Add("UserData", new KeyValueCollection
                {
                    { "IW_CaseUid", Model.Interaction.CaseId },
                    { "IW_BundleUid", Model.Interaction.BundleId }
                });
            args.Add("CommandParameter", Model.Interaction);
            args.Add("OutboundRecord", Model.OutboundRecord);

            opened = true;
            // If the interaction raises PropertyChanged for this flag, interaction_PropertyChanged
            // pauses the countdown before the dialog command runs.
            Model.Interaction.IsAddNewPhoneNumberInProgress = true;
            Utils.ExecuteAsynchronousCommand(Model.NewOutboundRecordNumberCommand, args);
        }

        /// <summary>
        /// Dispatcher.BeginInvoke takes a Delegate, and a method group cannot convert to Delegate
        /// directly, so this delegate type gives ActionEventHandler a concrete signature.
        /// </summary>
        private delegate void ActionEventHandlerDelegate(object EventObject);
        #endregion

    }


}
