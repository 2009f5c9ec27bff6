/*
 * Shows a team lead's toolbar for monitoring voice and chat interactions, forwarding each action
 * to a command on its view model. The constructor binds five shared routed commands to Executed
 * and CanExecute handlers; each Executed handler runs a view-model command asynchronously with the
 * voice or chat interaction as a named parameter. Create must be called after Context is set: it
 * copies the interactions bundle into the model, registers keyboard bindings and styles the
 * buttons. Destroy clears the bundle and unregisters the bindings. Button clicks reuse the
 * Executed handlers, while the mute and coach buttons run command chains looked up by name.
 */
#pragma warning disable 1591

namespace Torravan.Desktop.Modules.TeamLead.Views.Interactions.Toolbar
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
    using Torravan.Platform.Commons.Logging;
	using Microsoft.Practices.Unity;
	using Torravan.Desktop.Infrastructure;
	using Torravan.Desktop.Infrastructure.Commands;
	using Torravan.Desktop.Infrastructure.Inputs;
	using Torravan.Desktop.Infrastructure.ViewManager;
	using Torravan.Desktop.Modules.Core.Model.Interactions;
	using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
	using Torravan.Desktop.WPFCommon;

	public partial class TeamLeadToolbarView : ToolBar, ITeamLeadToolbarView
    {
        /// <summary>
        /// Static, so every toolbar instance and any key binding share the same command objects;
        /// each one is paired with its handlers in the constructor.
        /// </summary>
        public static RoutedUICommand SwitchToBargeInVoiceCommand = new RoutedUICommand { Text = "TeamLeadToolbarView.SwitchToBargeInVoiceCommand" };
        public static RoutedUICommand EndMonitoringVoiceCommand = new RoutedUICommand { Text = "TeamLeadToolbarView.EndMonitoringVoiceCommand" };
        public static RoutedUICommand SwitchToBargeInChatCommand = new RoutedUICommand { Text = "TeamLeadToolbarView.SwitchToBargeInChatCommand" };
        public static RoutedUICommand EndMonitoringChatCommand = new RoutedUICommand { Text = "TeamLeadToolbarView.EndMonitoringChatCommand" };
        public static RoutedUICommand EndMonitoringCommand = new RoutedUICommand { Text = "TeamLeadToolbarView.EndMonitoringCommand" };

        /// <summary>
        /// Used to resolve the keyboard manager and command manager when they are needed, not at
        /// construction.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IViewManager viewManager;

        public TeamLeadToolbarView(ITeamLeadToolbarViewModel viewModel, ILogger log, IUnityContainer container, IViewManager viewManager)
        {
            this.container = container;
            this.log = log.CreateChildLogger("TeamLeadToolbarView");
            log.Debug("TeamLeadToolbarView()");
            this.viewManager = viewManager;
            // Model stores the view model in DataContext, so it is in place before
            // InitializeComponent loads the XAML bindings.
            this.Model = viewModel;
            this.Model = viewModel;
            InitializeComponent();
            // NaN lets WPF size the toolbar from its content instead of a fixed width and height.
            this.Width = Double.NaN;
            this.Height = Double.NaN;
            // WPF queries each CanExecute handler to enable or disable the controls bound to that
            // command, and calls the Executed handler when the command fires.
            this.CommandBindings.AddRange(
                new List<CommandBinding>
                    {
                        new CommandBinding(
                            SwitchToBargeInVoiceCommand,
                            ExecutedSwitchToBargeInVoiceCommand,
                            CanExecuteSwitchToBargeInVoiceCommand),
                        new CommandBinding(
                            EndMonitoringVoiceCommand,
                            ExecutedEndMonitoringVoiceCommand,
                            CanExecuteEndMonitoringVoiceCommand),
                        new CommandBinding(
                            SwitchToBargeInChatCommand,
                            ExecutedSwitchToBargeInChatCommand,
                            CanExecuteSwitchToBargeInChatCommand),
                        new CommandBinding(
                            EndMonitoringChatCommand,
                            ExecutedEndMonitoringChatCommand,
                            CanExecuteEndMonitoringChatCommand),
                        new CommandBinding(
                            EndMonitoringCommand,
                            ExecutedEndMonitoringCommand,
                            CanExecuteEndMonitoringCommand),
                    });
        }

	    /// <summary>
	    /// Context is expected to be set by the caller before Create reads it.
	    /// </summary>
	    public Microsoft.Practices.Composite.Regions.IRegionManager RegionManager { get; set; }

	    public object Context { get; set; }

	    /// <summary>
		/// Creates a view.
		/// </summary>
		public void Create()
		{
            // When Context is not a string-keyed dictionary, the model's bundle is left as it was
            // and a null dictionary is passed on to SetButtonStyle.
            var dict = Context as IDictionary<string, object>;
            if (dict != null)
			{
                // A "Bundle" entry that is not an IInteractionsBundle becomes null through the as
                // cast.
                Model.Bundle = dict.TryGetValue("Bundle") as IInteractionsBundle;
            }

            // Create and Destroy must be paired, because Destroy unregisters this same view from
            // the keyboard manager.
            this.container.Resolve<IKeyboardManager>().RegisterCommandAndKeyBinding(this);
			HelperToolbarFramework.SetButtonStyle(dict, this.Model);
		}

		/// <summary>
		/// Destroys the view.
		/// </summary>
		public void Destroy()
		{
            this.Model.Bundle = null;
            this.container.Resolve<IKeyboardManager>().UnregisterCommandAndKeyBinding(this);
		}

		/// <summary>
		/// Returns null whenever DataContext holds something other than the view model, which is
		/// why every CanExecute handler checks Model for null.
		/// </summary>
		public ITeamLeadToolbarViewModel Model
		{
			get { return DataContext as ITeamLeadToolbarViewModel; }
			set { DataContext = value; }
		}

        /// <summary>
        /// Calls the Executed handler directly with null event args; it is safe here only because
        /// the Executed handlers never read e, and the CanExecute check is not consulted on this
        /// path.
        /// </summary>
        private void ButtonSwitchToBargeInVoice_Click(object sender, RoutedEventArgs e)
        {
            ExecutedSwitchToBargeInVoiceCommand(sender, null);
        }

        /// <summary>
        /// Sends a one-entry parameter dictionary keyed "MediaVoiceParameter" holding the model's
        /// voice interaction, and hands the button to the helper along with it.
        /// </summary>
        public void ExecutedSwitchToBargeInVoiceCommand(object sender, ExecutedRoutedEventArgs e)
        {
            WPFCommon.Utils.ExecuteAsynchronousCommand(
                    Model.SwitchToBargeInVoiceCommand,
                    new Dictionary<string, object>{ { "MediaVoiceParameter", Model.InteractionVoice } },
                    buttonSwitchToBargeInVoice);
        }

        public void CanExecuteSwitchToBargeInVoiceCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // True only when a model is present, the model allows barge-in on voice and the
            // toolbar is visible, so a hidden toolbar reports the command as unavailable.
            e.CanExecute = Model != null && Model.IsItPossibleToBargeInVoice && this.IsVisible;
        }

        private void ButtonEndMonitoringVoice_Click(object sender, RoutedEventArgs e)
        {
            ExecutedEndMonitoringVoiceCommand(sender, null);
        }

        /// <summary>
        /// Uses the same "MediaVoiceParameter" key as barge-in, but runs the model's
        /// stop-monitoring voice command.
        /// </summary>
        public void ExecutedEndMonitoringVoiceCommand(object sender, ExecutedRoutedEventArgs e)
        {
            WPFCommon.Utils.ExecuteAsynchronousCommand(
                    Model.StopMonitoringVoiceCommand,
                    new Dictionary<string, object> { { "MediaVoiceParameter", Model.InteractionVoice } },
                    buttonEndMonitoringVoice);
        }

        public void CanExecuteEndMonitoringVoiceCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model != null && Model.IsItPossibleToStopMonitoringVoice && this.IsVisible;
        }

        private void ButtonSwitchToBargeInChat_Click(object sender, RoutedEventArgs e)
        {
            ExecutedSwitchToBargeInChatCommand(sender, null);
        }

        /// <summary>
        /// Chat counterpart of the voice barge-in: the chat interaction is passed under
        /// "MediaChatParameter".
        /// </summary>
        public void ExecutedSwitchToBargeInChatCommand(object sender, ExecutedRoutedEventArgs e)
        {
            WPFCommon.Utils.ExecuteAsynchronousCommand(
                    Model.SwitchToBargeInChatCommand,
                    new Dictionary<string, object> { { "MediaChatParameter", Model.InteractionChat } },
                    buttonSwitchToBargeInChat);
        }

        public void CanExecuteSwitchToBargeInChatCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model != null && Model.IsItPossibleToBargeInChat && this.IsVisible;
        }

        private void ButtonEndMonitoringChat_Click(object sender, RoutedEventArgs e)
        {
            ExecutedEndMonitoringChatCommand(sender, null);
        }

        /// <summary>
        /// Passes the chat interaction under "MediaChatParameter" to the model's stop-monitoring
        /// chat command.
        /// </summary>
        public void ExecutedEndMonitoringChatCommand(object sender, ExecutedRoutedEventArgs e)
        {
            WPFCommon.Utils.ExecuteAsynchronousCommand(
                    Model.StopMonitoringChatCommand,
                    new Dictionary<string, object> { { "MediaChatParameter", Model.InteractionChat } },
                    buttonEndMonitoringChat);
        }

        public void CanExecuteEndMonitoringChatCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model != null && Model.IsItPossibleToStopMonitoringChat && this.IsVisible;
        }

        private void ButtonEndMonitoring_Click(object sender, RoutedEventArgs e)
        {
            ExecutedEndMonitoringCommand(sender, null);
        }

        public void ExecutedEndMonitoringCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Unlike the per-media commands, passes both interactions at once, under the keys
            // "InteractionChat" and "InteractionVoice".
            WPFCommon.Utils.ExecuteAsynchronousCommand(
                Model.StopMonitoringCommand,
                new Dictionary<string, object> { { "InteractionChat", Model.InteractionChat }, { "InteractionVoice", Model.InteractionVoice } },
                buttonEndMonitoring);
        }

        public void CanExecuteEndMonitoringCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only when a model is present, the model allows stopping all monitoring and
            // the toolbar is visible.
            e.CanExecute = Model != null && Model.IsItPossibleToStopMonitoring && this.IsVisible;
        }

        #region Supervisor mode

        private void ButtonSwitchToMute_Click(object sender, RoutedEventArgs e)
        {
            // Resolves the command manager on every click and runs the chain named
            // "TeamLeadSetSupervisorMuteVoice"; unlike the toolbar commands, no CanExecute check
            // or button is involved.
            ICommandManager commandManager = this.container.Resolve<ICommandManager>();

            WPFCommon.Utils.ExecuteAsynchronousCommand(
                commandManager.GetChainOfCommandByName("TeamLeadSetSupervisorMuteVoice"),
                new Dictionary<string, object> { { "MediaVoiceParameter", Model.InteractionVoice } });
        }        

        private void ButtonSwitchToCoach_Click(object sender, RoutedEventArgs e)
        {
            // Same path as mute, but runs the "TeamLeadSetSupervisorCoachVoice" chain with the
            // voice interaction as parameter.
            ICommandManager commandManager = this.container.Resolve<ICommandManager>();

            WPFCommon.Utils.ExecuteAsynchronousCommand(
                commandManager.GetChainOfCommandByName("TeamLeadSetSupervisorCoachVoice"),
                new Dictionary<string, object> { { "MediaVoiceParameter", Model.InteractionVoice } });
        }

        #endregion Supervisor mode
    }
}
