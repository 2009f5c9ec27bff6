using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Collections;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using IView = Torravan.Desktop.Infrastructure.IView;
using Utils = Torravan.Desktop.WPFCommon.Utils;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.
	InteractionChatToolbarView
{
	/*
	 * InteractionChatToolbarView
	 */

	/// <summary>
	/// Interaction Chat Toolbar View
	/// </summary>
	public partial class InteractionChatToolbarView :
		ToolBar, IInteractionChatToolbarView, IView, ISortableItem
	{
		#region Private fields

		/// <summary>
		/// Used in Create and Destroy for the keyboard manager, and in the transfer and conference
		/// handlers for the command manager.
		/// </summary>
		private IUnityContainer container;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="InteractionChatToolbarView"/> class.
		/// </summary>
		/// <param name="viewModel">The view model.</param>
		/// <param name="container">The container.</param>
		public InteractionChatToolbarView(IInteractionChatToolbarViewModel
			viewModel, IUnityContainer container)
		{
			// Set the data context for the view.
			Model = viewModel;
			// DataContext is set before InitializeComponent, so the XAML bindings resolve against
			// the view model immediately.
			this.container = container;
			InitializeComponent();

			// Undefine the width and the height
			// The size of the toolbar will be calculated by HelperToolbarFramework
			// It will set a fixed size of the button of the toolbar, if we don't do that you could see a shift of the buttons
			Width = double.NaN;
			// NaN means auto size, which leaves HelperToolbarFramework to size the buttons.
			Height = double.NaN;
			// Init the routed commands
			CommandBindings.AddRange(new List<CommandBinding>
				                         {
					                         // End command
					                         new CommandBinding(EndRoutedCommand,
					                                            ExecutedEndCommand,
					                                            CanExecuteEndCommand),
					                         // Transfer command
					                         new CommandBinding(TransferRoutedCommand,
					                                            ExecutedTransferCommand,
					                                            CanExecuteTransferCommand),
					                         // Conference command
					                         new CommandBinding(ConferenceRoutedCommand,
					                                            ExecutedConferenceCommand,
					                                            CanExecuteConferenceCommand)
				                         });
}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the region manager.
		/// </summary>
		/// <value>The region manager.</value>
		public IRegionManager RegionManager { get; set; }

		/// <summary>
		/// Gets or sets the context object.
		/// This is the context it is bound to. e.g. WorkspaceView
		/// </summary>
		/// <value>The context object.</value>
		public object Context { get; set; }
		#endregion

		#region Public methods

		/// <summary>
		/// Creates this instance.
		/// </summary>
		public void Create()
		{
			// Analyze the context
			var dictionaryContext = Context as IDictionary<string, object>;
			// Without a dictionary context, no interaction, button style or keyboard binding is
			// set up, yet Model.Initialize still runs.
			if (dictionaryContext != null)
			{
				// Get the Interaction object from the context
				Model.Interaction = dictionaryContext.TryGetValue("Interaction") as IInteractionChat;
				
				// Apply the content of the toolbar button style source in the local toolbar button style properties
				HelperToolbarFramework.SetButtonStyle(dictionaryContext, Model);

				// Register the specific command
				container.Resolve<IKeyboardManager>().RegisterCommandAndKeyBinding(this);
			}

			// Initialize the Model
			Model.Initialize();
		}

		/// <summary>
		/// Destroys this instance.
		/// </summary>
		public void Destroy()
		{
			// Unregister the specific command
			container.Resolve<IKeyboardManager>().UnregisterCommandAndKeyBinding(this);

			// Release the Model
			Model.Release();
		}

		/// <summary>
		/// Gets the sort index for ordering the buttons.
		/// </summary>
		/// <value>The index of the sort.</value>
		public int SortIndex
		{
			get
			{
				// Same ordering key as the consult toolbar.
				return 20;
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Interaction Chat Toolbar View Model
		/// </summary>
		public IInteractionChatToolbarViewModel Model
		{
			get
			{
				return DataContext as IInteractionChatToolbarViewModel;
			}
			set
			{
				DataContext = value;
			}
		}
		#endregion

		#region End command

		/// <summary>
		/// Buttons the end chat command_ click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void ButtonEndChatCommand_Click(object sender, RoutedEventArgs e)
		{
			// Clicking bypasses CanExecuteEndCommand. Unlike transfer and conference, e.Handled is
			// left unset here, so the Click event keeps bubbling.
			ExecutedEndCommand(sender, null);
		}

		/// <summary>
		/// End routed command
		/// </summary>
		public static RoutedUICommand EndRoutedCommand = new RoutedUICommand { Text = "InteractionChatToolbarView.EndRoutedCommand" };

		/// <summary>
		/// Executeds the end command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
		public void ExecutedEndCommand(object sender, ExecutedRoutedEventArgs e)
		{
			// Release is dispatched directly with no prompt step. RootVisual requires the view to
			// be attached to a presentation source.
			Utils.ExecuteAsynchronousCommand(Model.ReleaseChatCommand,
				                             new Dictionary<string, object>
					                             {
						                             {"CommandParameter", Model.Interaction },
						                             // To display question that need parent window, we need to provide a visual element
						                             // we give the root window
						                             { "ConfirmParentWindow", PresentationSource.FromVisual(this).RootVisual }
					                             }, buttonEndChat);
		}

		/// <summary>
		/// Can execute end command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
		public void CanExecuteEndCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			// IsVisible keeps the shortcut inactive while the toolbar is hidden.
			e.CanExecute = Model != null &&
			               Model.Interaction != null &&
						   Model.Interaction.IsItPossibleToReleaseChat &&
			               IsVisible;
		}
		#endregion

		#region Transfer command

		/// <summary>
		/// Buttons the transfer chat_ click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void buttonTransferChat_Click(object sender, RoutedEventArgs e)
		{
			ExecutedTransferCommand(sender, null);
			// Stops the Click event from bubbling to parent elements.
			e.Handled = true;
		}

		/// <summary>
		/// Transfer routed command
		/// </summary>
		public static RoutedUICommand TransferRoutedCommand = new RoutedUICommand { Text = "InteractionChatToolbarView.TransferRoutedCommand" };

		/// <summary>
		/// Executeds the transfer command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
		public void ExecutedTransferCommand(object sender, ExecutedRoutedEventArgs e)
		{
			// Context must be an IDictionary<string, object>; the copy leaves the shared context
			// untouched. The context must not already hold any key added below, because Add throws
			// on duplicates.
			var dictionary = new Dictionary<string, object>(Context as IDictionary<string, object>);
			dictionary.Add("Button", buttonTransferChat);
			// Switch to pending communication and add our object to the workspace
			dictionary.Add("ActionTarget", ActionTarget.SwitchTransfer);
			// Transfer sends a plain dictionary holding the external case id, whereas conference
			// sends a KeyValueCollection holding CaseId.
			dictionary.Add("UserData", new Dictionary<string, object>
				                           {
					                           { "IW_CaseUid", Model.Interaction.ExternalCaseId },
											   { "IW_BundleUid", null }
				                           });
			dictionary.Add("CaseUID", Model.Interaction.CaseId);
			dictionary.Add("CommandParameter", Model.Interaction);
			// The routed command executes only when one-step transfer is possible, so this flag
			// can be added only on the direct Click path.
			if (!Model.Interaction.IsItPossibleToOneStepTransfer)
			{
				dictionary.Add("ShowActiveConsultationsOnly", true);
			}
			// The chain is looked up on every call; if no chain has this name, the action does
			// nothing.
			var command = container.Resolve<ICommandManager>().
				GetChainOfCommandByName("TeamCommunicatorOpenInteraction");
			if (command != null)
			{
				command.Execute(dictionary);
			}
		}

		/// <summary>
		/// Can execute transfer command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
		public void CanExecuteTransferCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			// The transfer button's keyboard route depends on one-step transfer being possible and
			// on the toolbar being visible.
			e.CanExecute = Model != null &&
						   Model.Interaction != null &&
						   Model.Interaction.IsItPossibleToOneStepTransfer &&
						   IsVisible;
		}
		#endregion

		#region Conference command

		/// <summary>
		/// Buttons the conference chat_ click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void buttonConferenceChat_Click(object sender, RoutedEventArgs e)
		{
			ExecutedConferenceCommand(sender, null);
			// Stops the Click event from bubbling to parent elements.
			e.Handled = true;
		}

		/// <summary>
		/// Conference routed command
		/// </summary>
		public static RoutedUICommand ConferenceRoutedCommand = new RoutedUICommand { Text = "InteractionChatToolbarView.ConferenceRoutedCommand" };

		/// <summary>
		/// Executeds the conference command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
		public void ExecutedConferenceCommand(object sender, ExecutedRoutedEventArgs e)
		{
			// Same preconditions as transfer: a dictionary context with none of the keys added
			// below already present.
			var dictionary = new Dictionary<string, object>(Context as IDictionary<string, object>);
			dictionary.Add("Button", buttonConferenceChat);
			// Switch to pending communication and add our object to the workspace
			dictionary.Add("ActionTarget", ActionTarget.SwitchConference);
			var userData = new KeyValueCollection();
			userData.Add("IW_CaseUid", Model.Interaction.CaseId);
			dictionary.Add("UserData", userData);
			dictionary.Add("CaseUID", Model.Interaction.CaseId);
			dictionary.Add("CommandParameter", Model.Interaction);
			// Because CanExecuteConferenceCommand requires one-step conference, this flag is
			// reached only through the button click.
			if (!Model.Interaction.IsItPossibleToOneStepConference)
			{
				dictionary.Add("ShowActiveConsultationsOnly", true);
			}
			// When the chain is missing, the action silently does nothing.
			var command = container.Resolve<ICommandManager>().
				GetChainOfCommandByName("TeamCommunicatorOpenInteraction");
			if (command != null)
			{
				command.Execute(dictionary);
			}
		}

		/// <summary>
		/// Can execute conference command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
		public void CanExecuteConferenceCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			// The conference button's keyboard route depends on one-step conference being possible
			// and on the toolbar being visible.
			e.CanExecute = Model != null &&
			               Model.Interaction != null &&
			               Model.Interaction.IsItPossibleToOneStepConference &&
			               IsVisible;
		}
		#endregion
	}
}
