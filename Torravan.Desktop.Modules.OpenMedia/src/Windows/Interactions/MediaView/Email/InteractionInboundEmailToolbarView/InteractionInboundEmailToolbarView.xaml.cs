/*
 * Builds the toolbar for an inbound email interaction and turns each button press or key gesture
 * into a command on its view model. Ten static routed commands are bound in the constructor to
 * paired Executed and CanExecute handlers, and each button Click handler calls the same Executed
 * method directly. Create must run before any command: it takes the interaction from the Context
 * dictionary, styles the buttons, registers key bindings and loads the model, and Destroy undoes
 * the registration and unloads. Most Executed handlers copy Context into a fresh dictionary, add
 * interaction and workbin data, and then either run an asynchronous model command or a named chain
 * of command. Forwarding is a two-step mode driven by the interaction's IsForwarding flag, which
 * Forward sets and which Complete Forward and Cancel Forward then act on.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Windows.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionInboundEmailToolbarView
{
    /// <summary>
    /// Interaction logic for InteractionInboundEmailToolbarView.xaml
    /// </summary>
    public partial class InteractionInboundEmailToolbarView : ToolBar, IInteractionInboundEmailToolbarView
    {
        /// <summary>
        /// Services are resolved from this container when a handler runs, not in the constructor:
        /// the keyboard manager, command manager, event aggregator and interaction manager.
        /// </summary>
        private IUnityContainer container;
        private readonly IViewManager viewManager;
        private readonly ILogger log;

        /// <summary>
        /// These commands are static, so every toolbar instance shares them, but each instance
        /// binds them to its own handlers in the constructor; Text holds the command's name.
        /// </summary>
        public static RoutedUICommand ReplyRoutedCommand = new RoutedUICommand { Text = "InteractionInboundEmailToolbarView.ReplyRoutedCommand" };
        public static RoutedUICommand ReplyAllRoutedCommand = new RoutedUICommand { Text = "InteractionInboundEmailToolbarView.ReplyAllRoutedCommand" };
        public static RoutedUICommand SaveInWorkbinRoutedCommand = new RoutedUICommand { Text = "InteractionInboundEmailToolbarView.SaveInWorkbinRoutedCommand" };
        public static RoutedUICommand TransferRoutedCommand = new RoutedUICommand { Text = "InteractionInboundEmailToolbarView.TransferRoutedCommand" };
        public static RoutedUICommand InLineForwardRoutedCommand = new RoutedUICommand { Text = "InteractionInboundEmailToolbarView.InLineForwardRoutedCommand" };
        public static RoutedUICommand ForwardRoutedCommand = new RoutedUICommand { Text = "InteractionInboundEmailToolbarView.ForwardRoutedCommand" };
        public static RoutedUICommand CompleteForwardRoutedCommand = new RoutedUICommand { Text = "InteractionInboundEmailToolbarView.CompleteForwardRoutedCommand" };
        public static RoutedUICommand CancelForwardRoutedCommand = new RoutedUICommand { Text = "InteractionInboundEmailToolbarView.CancelForwardRoutedCommand" };
        public static RoutedUICommand PrintRoutedCommand = new RoutedUICommand { Text = "InteractionInboundEmailToolbarView.PrintRoutedCommand" };
        public static RoutedUICommand PutBackRoutedCommand = new RoutedUICommand { Text = "InteractionInboundEmailToolbarView.PutBackRoutedCommand" };

        public InteractionInboundEmailToolbarView(IInteractionInboundEmailToolbarViewModel viewModel,
                                                  IUnityContainer container,
                                                  IViewManager viewManager,
                                                  ILogger log)
        {
            // Model is stored as the DataContext, and it is set before InitializeComponent so the
            // XAML bindings already find the view model when they are created.
            Model = viewModel;
            this.container = container;
            this.viewManager = viewManager;
            // Messages from this view go to a child logger named after the class.
            this.log = log.CreateChildLogger("InteractionInboundEmailToolbarView");
            this.log.Debug("InteractionInboundEmailToolbarView()");

            InitializeComponent();

            // In WPF, NaN for Width and Height means auto size, so the toolbar sizes to its
            // content rather than to a fixed size.
            Width = double.NaN;
            Height = double.NaN;

            // Each command gets its own Executed and CanExecute pair; WPF queries CanExecute again
            // as input and focus change, which is what enables or greys out the matching buttons.
            CommandBindings.AddRange(new List<CommandBinding>
            {
                new CommandBinding(ReplyRoutedCommand, ExecutedReplyCommand, CanExecuteReplyCommand),
                new CommandBinding(ReplyAllRoutedCommand, ExecutedReplyAllCommand, CanExecuteReplyAllCommand),
                new CommandBinding(SaveInWorkbinRoutedCommand, ExecutedSaveInWorkbinCommand, CanExecuteSaveInWorkbinCommand),
                new CommandBinding(TransferRoutedCommand, ExecutedTransferCommand, CanExecuteTransferCommand),
                new CommandBinding(InLineForwardRoutedCommand, ExecutedInLineForwardCommand, CanExecuteInLineForwardCommand),
                new CommandBinding(ForwardRoutedCommand, ExecutedForwardCommand, CanExecuteForwardCommand),
                new CommandBinding(CompleteForwardRoutedCommand, ExecutedCompleteForwardCommand, CanExecuteCompleteForwardCommand),
                new CommandBinding(CancelForwardRoutedCommand, ExecutedCancelForwardCommand, CanExecuteCancelForwardCommand),
                new CommandBinding(PrintRoutedCommand, ExecutedPrintCommand, CanExecutePrintCommand),
                new CommandBinding(PutBackRoutedCommand, ExecutedPutBackCommand, CanExecutePutBackCommand)
            });
        }

		#region IInteractionInboundEmailToolbarView Members

		/// <summary>
		/// Create reads the interaction from Context, and the Reply, Reply All, Transfer, In-Line
		/// Forward and Forward handlers copy it, so it is expected to be a string-keyed dictionary.
		/// </summary>
		public object Context { get; set; }
        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Order matters: the interaction is set before the button style is applied and before
        /// Load, and keyboard registration needs the command bindings added by the constructor.
        /// </summary>
        public void Create()
        {
            // When Context is not a dictionary, props is null, Model.Interaction keeps its
            // previous value and SetButtonStyle is given null.
            var props = Context as IDictionary<string, object>;
            if (props != null)
                Model.Interaction = props.TryGetValue("Interaction") as IInteractionInboundEmail;

            HelperToolbarFramework.SetButtonStyle(props, Model);

            // Registers this toolbar's command bindings with the keyboard manager so key gestures
            // reach the same handlers as the buttons; Destroy must unregister it.
            container.Resolve<Torravan.Desktop.Infrastructure.Inputs.IKeyboardManager>().RegisterCommandAndKeyBinding(this);

            Model.Load();
        }

        /// <summary>
        /// Mirrors Create in reverse: it removes the keyboard registration first and then unloads
        /// the model.
        /// </summary>
        public void Destroy()
        {
            container.Resolve<Torravan.Desktop.Infrastructure.Inputs.IKeyboardManager>().UnregisterCommandAndKeyBinding(this);

            Model.Unload();
        }

        /// <summary>
        /// The getter yields null when DataContext holds something other than this view model type,
        /// which is why every CanExecute handler tests Model for null first.
        /// </summary>
        public IInteractionInboundEmailToolbarViewModel Model
        {
            get { return DataContext as IInteractionInboundEmailToolbarViewModel; }
            set { DataContext = value; }
        }

        #endregion

        #region Events Handlers

        /// <summary>
        /// Click handlers pass null event args; none of the Executed methods reads e, so a click
        /// and a routed command take the same path.
        /// </summary>
        private void buttonReplyEmail_Click(object sender, RoutedEventArgs e)
        {
            ExecutedReplyCommand(sender, null);
        }

        /// <summary>
        /// Copying Context keeps the shared dictionary unchanged when keys are added; the copy
        /// constructor needs Context to be a dictionary, and Add throws if Context already has any
        /// of the keys added below.
        /// </summary>
        public void ExecutedReplyCommand(object sender, ExecutedRoutedEventArgs e)
        {
            var data = new Dictionary<string, object>(Context as IDictionary<string, object>);
            data.Add("Button", buttonReplyEmail);
            // The case and bundle ids travel as UserData so the reply can be linked to the same
            // case and bundle.
            data.Add("UserData", new KeyValueCollection {
                {"IW_CaseUid", Model.Interaction.CaseId},
                {"IW_BundleUid", Model.Interaction.BundleId}
            });
            data.Add("CommandParameter", Model.Interaction);
            // The reply is aimed at the in-progress workbin configured for the "email" media type,
            // passed both by id and by option name.
            data.Add("WorkbinId", WorkbinsOptions.Default.GetInProgressWorkbinId("email"));
            data.Add("WorkbinOptionName", WorkbinsOptions.Default.GetInProgressWorkbinOptionName("email"));
            // When the option to move inbound mail to the in-progress workbin on reply is on, the
            // flag is passed as the string "true", not as a bool.
            if (OpenMediaOptions.Default.EmailMoveInboundToInProgressWorkbinOnReply)
            {
                data.Add("IgnoreInteractionFromWorkbinId", "true");
            }
            // Runs the model's ReplyCommand with the built data, passing the reply button along
            // with it.
            InteractionUtils.ExecuteAsynchronousCommand(Model.ReplyCommand, data, buttonReplyEmail, true);
        }

        public void CanExecuteReplyCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is enabled only for a loaded, visible toolbar whose interaction allows a
            // reply and has no other email action running; any false term disables the button.
            e.CanExecute = Model != null && Model.Interaction != null && Model.Interaction.IsItPossibleToReplyEmail && IsVisible && !Model.Interaction.IsEmailActionInProgress;
        }

        private void buttonReplyAllEmail_Click(object sender, RoutedEventArgs e)
        {
            ExecutedReplyAllCommand(sender, null);
            // Marking the click handled stops it from bubbling on to parent elements after the
            // command has run.
            e.Handled = true;
        }

        /// <summary>
        /// Same data as Reply plus "ReplyAll" set to the string "true"; both run the same
        /// ReplyCommand, so this key is what sets the two apart.
        /// </summary>
        public void ExecutedReplyAllCommand(object sender, ExecutedRoutedEventArgs e)
        {
            var data = new Dictionary<string, object>(Context as IDictionary<string, object>);
            data.Add("Button", buttonReplyEmail);
            data.Add("UserData", new KeyValueCollection {
                {"IW_CaseUid", Model.Interaction.CaseId},
                {"IW_BundleUid", Model.Interaction.BundleId}
            });
            data.Add("CommandParameter", Model.Interaction);
            data.Add("WorkbinId", WorkbinsOptions.Default.GetInProgressWorkbinId("email"));
            data.Add("WorkbinOptionName", WorkbinsOptions.Default.GetInProgressWorkbinOptionName("email"));
            data.Add("ReplyAll", "true");
            if (OpenMediaOptions.Default.EmailMoveInboundToInProgressWorkbinOnReply)
            {
                data.Add("IgnoreInteractionFromWorkbinId", "true");
            }
            InteractionUtils.ExecuteAsynchronousCommand(Model.ReplyCommand, data, buttonReplyAllEmail, true);
        }

        public void CanExecuteReplyAllCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // Same rule as Reply, but it checks IsItPossibleToReplyAllEmail.
            e.CanExecute = Model != null && Model.Interaction != null && Model.Interaction.IsItPossibleToReplyAllEmail && IsVisible && !Model.Interaction.IsEmailActionInProgress;
        }

        private void buttonSaveInInProgressWorkbin_PreviewMouseMove(object sender, RoutedEventArgs e)
        {
            // Refreshes the button's label from the model each time the mouse moves over it.
            Model.InitSaveInWorkbinLabel();
        }

        private void buttonSaveInInProgressWorkbin_Click(object sender, RoutedEventArgs e)
        {
            ExecutedSaveInWorkbinCommand(sender, null);
        }

        public void ExecutedSaveInWorkbinCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Unlike Reply, the data here is built fresh rather than copied from Context, and
            // holds only the interaction and the email in-progress workbin id and option name.
            InteractionUtils.ExecuteAsynchronousCommand(Model.MoveToWorkbinCommand, new Dictionary<string, object> {
                                                                                        {"CommandParameter", Model.Interaction},
                                                                                        {"WorkbinId", WorkbinsOptions.Default.GetInProgressWorkbinId("email")},
                                                    {"WorkbinOptionName", WorkbinsOptions.Default.GetInProgressWorkbinOptionName("email")}
                                                                                        },
                                              buttonSaveInInProgressWorkbin, true);
        }

        public void CanExecuteSaveInWorkbinCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // The casts need the interaction to implement both IInteractionEmail and
            // IInteractionOpenMedia. Save and Put Back are mutually exclusive: both need
            // IsItPossibleToMoveEmailToWorkbin, but Save needs put-back to be impossible; for an
            // interaction that can do both, Put Back is enabled and Save is disabled.
            e.CanExecute = Model != null && Model.Interaction != null && ((IInteractionEmail)Model.Interaction).IsItPossibleToMoveEmailToWorkbin &&
                           !((IInteractionOpenMedia)Model.Interaction).IsItPossibleToPutBackInOriginalSource && IsVisible && !Model.Interaction.IsEmailActionInProgress;
        }

        private void buttonTransferEmail_Click(object sender, RoutedEventArgs e)
        {
            ExecutedTransferCommand(sender, null);
        }

        public void ExecutedTransferCommand(object sender, ExecutedRoutedEventArgs e)
        {
            var data = new Dictionary<string, object>(Context as IDictionary<string, object>);
            data.Add("Button", buttonTransferEmail);
            // Transfer does not call a model command: it opens the interaction through the chain
            // of command named "TeamCommunicatorOpenInteraction", with the one-step transfer
            // dialer as the action target.
            data.Add("ActionTarget", Desktop.Modules.Windows.Interactions.ActionTarget.OneStepTransferDialer);
            // UserData here is a plain dictionary carrying only the case id; the bundle id is sent
            // as null.
            data.Add("UserData", new Dictionary<string, object> { { "IW_CaseUid", Model.Interaction.CaseId }, { "IW_BundleUid", null } });
            data.Add("CommandParameter", Model.Interaction);

            var chainOfCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("TeamCommunicatorOpenInteraction");
            // If no chain of command has that name, the transfer does nothing and reports nothing.
            if (chainOfCommand != null)
                chainOfCommand.Execute(data);
        }

        public void CanExecuteTransferCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model != null && Model.Interaction != null && ((IInteractionOpenMedia)Model.Interaction).IsItPossibleToOneStepTransfer && IsVisible && !Model.Interaction.IsEmailActionInProgress;
        }

        private void buttonInLineForwardEmail_Click(object sender, RoutedEventArgs e)
        {
            ExecutedInLineForwardCommand(sender, null);
            e.Handled = true;
        }

        public void ExecutedInLineForwardCommand(object sender, ExecutedRoutedEventArgs e)
        {
            var data = new Dictionary<string, object>(Context as IDictionary<string, object>);
            // The forward button is the default; when any other sender raises the command, such as
            // the toolbar itself after a key gesture, the split forward button is reported and
            // passed instead.
            Button item = buttonInLineForwardEmail;
            if (sender is Button == false)
            {
                item = splitButtonForwardEmail;
            }
            data.Add("Button", item);
            data.Add("UserData", new KeyValueCollection {
                {"IW_CaseUid", Model.Interaction.CaseId},
                {"IW_BundleUid", Model.Interaction.BundleId}
            });
            data.Add("CommandParameter", Model.Interaction);
            // From here the data matches Reply: the case and bundle ids, the interaction, the
            // email in-progress workbin and the optional "IgnoreInteractionFromWorkbinId" flag,
            // with InLineForwardCommand run at the end.
            data.Add("WorkbinId", WorkbinsOptions.Default.GetInProgressWorkbinId("email"));
            data.Add("WorkbinOptionName", WorkbinsOptions.Default.GetInProgressWorkbinOptionName("email"));
            if (OpenMediaOptions.Default.EmailMoveInboundToInProgressWorkbinOnReply)
            {
                data.Add("IgnoreInteractionFromWorkbinId", "true");
            }
            InteractionUtils.ExecuteAsynchronousCommand(Model.InLineForwardCommand, data, item, true);
        }

        public void CanExecuteInLineForwardCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // The rule is the same as for Reply, but it checks IsItPossibleToInLineForward.
            e.CanExecute = Model != null && Model.Interaction != null && Model.Interaction.IsItPossibleToInLineForward && IsVisible && !Model.Interaction.IsEmailActionInProgress;
        }

        private void buttonForwardEmail_Click(object sender, RoutedEventArgs e)
        {
            ExecutedForwardCommand(sender, null);
            e.Handled = true;
        }

        public void ExecutedForwardCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Forward works in one of two modes. If in-line forward is possible or any of the
            // multiple-To, Cc or instructions options is on, it only switches the interaction into
            // forwarding mode; otherwise it opens the interaction through the chain of command.
            if (Model.Interaction != null)
            {
                if (Model.Interaction.IsItPossibleToInLineForward ||
                    OpenMediaOptions.Default.EmailForwardEnableMultipleToAddresses ||
                    OpenMediaOptions.Default.EmailForwardEnableCcAddresses ||
                    OpenMediaOptions.Default.EmailForwardEnableInstructions)
                {
                    // A mandatory disposition code with no selected value blocks forwarding mode.
                    // It publishes one event that expands the disposition code view for this
                    // interaction and a second that raises the
                    // "Warning.DispositionCode.IsMandatory" alert with the code's label, then
                    // returns with IsForwarding unchanged.
                    if (Model.Interaction.DispositionCode != null
                        && Model.Interaction.DispositionCode.IsMandatoryOnForwardEmailAction
                        && Model.Interaction.DispositionCode.SelectedDispositionCodeValue == null)
                    {
                        container.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().
                                GetEvent<Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView.DispositionCodeEvent>()
                                .Publish(new Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView.DispositionCodeAlert
                                {
                                    ExpandView = true,
                                    InteractionId = Model.Interaction.InteractionId
                                });
                        container.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().
                        GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>()
                        .Publish(new Torravan.Desktop.Infrastructure.Events.AlertWarning(Model.Interaction.CaseId)
                        {
                            Id = "Warning.DispositionCode.IsMandatory",
                            Target = "Text",
                            Parameters = new object[] { Model.Interaction.DispositionCode.Label }
                        });
                        return;
                    }
                    // Setting IsForwarding makes Complete Forward and Cancel Forward executable
                    // and is the whole effect of this path; the destination is sent later by
                    // Complete Forward.
                    Model.Interaction.IsForwarding = true;
                    return;
                }
            }

            // The chain-of-command path uses the Forward action target and limits the objects it
            // can pick to "Contact".
            var data = new Dictionary<string, object>(Context as IDictionary<string, object>);
            data.Add("Button", buttonForwardEmail);
            data.Add("ActionTarget", Desktop.Modules.Windows.Interactions.ActionTarget.Forward);
            data.Add("ObjectFilter", "Contact");
            data.Add("UserData", new Dictionary<string, object> { { "IW_CaseUid", Model.Interaction.CaseId }, { "IW_BundleUid", null } });
            data.Add("CommandParameter", Model.Interaction);

            var chainOfCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("TeamCommunicatorOpenInteraction");
            if (chainOfCommand != null)
                chainOfCommand.Execute(data);
        }

        public void CanExecuteForwardCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // Forward is enabled only for a visible toolbar whose interaction allows a forward and
            // has no other email action running.
            e.CanExecute = Model != null && Model.Interaction != null && Model.Interaction.IsItPossibleToForward && IsVisible && !Model.Interaction.IsEmailActionInProgress;
        }

        private void buttonCompleteForwardEmail_Click(object sender, RoutedEventArgs e)
        {
            ExecutedCompleteForwardCommand(sender, null);
            e.Handled = true;
        }

        public void ExecutedCompleteForwardCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // This is the same disposition code check as in Forward: with a mandatory code left
            // unselected, both events are published and nothing is sent.
            if (Model.Interaction != null && Model.Interaction.DispositionCode != null
                && Model.Interaction.DispositionCode.IsMandatoryOnForwardEmailAction
                && Model.Interaction.DispositionCode.SelectedDispositionCodeValue == null)
            {
                container.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().
                        GetEvent<Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView.DispositionCodeEvent>()
                        .Publish(new Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView.DispositionCodeAlert
                        {
                            ExpandView = true,
                            InteractionId = Model.Interaction.InteractionId
                        });
                container.Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>().
                GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>()
                .Publish(new Torravan.Desktop.Infrastructure.Events.AlertWarning(Model.Interaction.CaseId)
                {
                    Id = "Warning.DispositionCode.IsMandatory",
                    Target = "Text",
                    Parameters = new object[] { Model.Interaction.DispositionCode.Label }
                });
                return;
            }
            var interactionManager = container.Resolve<IInteractionManager>();

            if (Model.Interaction == null)
                return;

            // The forward details entered by the agent are not held by this toolbar. They are read
            // from the bundle's UserData under the key "InteractionInboundEmailForwardViewModel",
            // so UserData must be a string-keyed dictionary.
            IInteractionsBundle bundle = interactionManager.GetBundleById(Model.Interaction.BundleId);
            var viewModel = ((IDictionary<string, object>)bundle.UserData).TryGetValue("InteractionInboundEmailForwardViewModel") as Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound.InteractionInboundEmailForwardView.IInteractionInboundEmailForwardViewModel;
            // If the bundle holds no forward view model, nothing is sent. Otherwise
            // CompleteForwardCommand receives the To, Cc and Instructions values as Destination,
            // FwdCc and FwdInstructions.
            if (viewModel != null)
                Torravan.Desktop.WPFCommon.Utils.ExecuteAsynchronousCommand(Model.CompleteForwardCommand,
                                                                              new Dictionary<string, object>
                                                                              {
                                                                                  {"CommandParameter", Model.Interaction},
                                                                                  {"Destination", viewModel.To},
                                                                                  {"FwdCc", viewModel.Cc},
                                                                                  {"FwdInstructions", viewModel.Instructions}
                                                                              },
                                                                              buttonCompleteForward);
        }

        public void CanExecuteCompleteForwardCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // Complete Forward is enabled only while the interaction is in forwarding mode, can
            // still be forwarded and the toolbar is visible.
            e.CanExecute = Model != null && Model.Interaction != null &&
                           Model.Interaction.IsForwarding && Model.Interaction.IsItPossibleToForward && IsVisible;
        }

        private void buttonCancelForwardEmail_Click(object sender, RoutedEventArgs e)
        {
            ExecutedCancelForwardCommand(sender, null);
            e.Handled = true;
        }

        public void ExecutedCancelForwardCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (Model.Interaction != null)
            {
                // Clearing IsForwarding leaves forwarding mode, so on the next query Complete
                // Forward and Cancel Forward turn disabled.
                Model.Interaction.IsForwarding = false;
            }
        }

        public void CanExecuteCancelForwardCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // Cancel Forward only needs forwarding mode and a visible toolbar; no other permission
            // is checked.
            e.CanExecute = Model != null && Model.Interaction != null &&
                           Model.Interaction.IsForwarding && IsVisible;
        }

        private void buttonPrintEmail_Click(object sender, RoutedEventArgs e)
        {
            ExecutedPrintCommand(sender, null);
        }

        public void ExecutedPrintCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Runs the model's PrintCommand with only the interaction as its parameter, through
            // the three-argument Utils helper rather than InteractionUtils.
            Torravan.Desktop.WPFCommon.Utils.ExecuteAsynchronousCommand(Model.PrintCommand,
                                                                              new Dictionary<string, object>
                                                                                  {
                                                                                      {
                                                                                          "CommandParameter",
                                                                                          Model.Interaction
                                                                                          }
                                                                                  }, buttonPrintEmail);
        }

        public void CanExecutePrintCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model != null && Model.Interaction != null && ((IInteractionEmail)Model.Interaction).IsItPossibleToPrintEmail && IsVisible && !Model.Interaction.IsEmailActionInProgress;
        }

        private void buttonPutBackToOriginalSource_Click(object sender, RoutedEventArgs e)
        {
            ExecutedPutBackCommand(sender, null);
        }

        public void ExecutedPutBackCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Put Back runs the model's PutBackCommand with the literal Destination "__BACK__"
            // instead of a workbin id.
            InteractionUtils.ExecuteAsynchronousCommand(Model.PutBackCommand, new Dictionary<string, object> {
                                                                                  {"CommandParameter", Model.Interaction},
                                                                                  {"Destination", "__BACK__"}
                                                                              },
                                                      buttonPutBackToOriginalSource, true);
        }

        public void CanExecutePutBackCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // This is the mirror of the Save in Workbin rule: it needs both put-back and
            // move-to-workbin to be possible, with a visible toolbar and no email action running.
            e.CanExecute = Model != null && Model.Interaction != null && ((IInteractionOpenMedia)Model.Interaction).IsItPossibleToPutBackInOriginalSource &&
                           ((IInteractionEmail)Model.Interaction).IsItPossibleToMoveEmailToWorkbin && IsVisible && !Model.Interaction.IsEmailActionInProgress;
        }

        #endregion

        #region IView Members

        public int SortIndex
        {
            // Every instance returns the same constant 30.
            get { return 30; }
        }

        #endregion
    }
}
