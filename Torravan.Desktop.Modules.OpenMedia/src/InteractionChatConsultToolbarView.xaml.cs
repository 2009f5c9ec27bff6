using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using IView = Torravan.Desktop.Infrastructure.IView;
using Utils = Torravan.Desktop.WPFCommon.Utils;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.
	InteractionChatConsultToolbarView
{
	/*
	 * InteractionChatConsultToolbarView
	 */

	/// <summary>
	/// Interaction Chat Consult Toolbar View
	/// </summary>
	public partial class InteractionChatConsultToolbarView :
		ToolBar, IInteractionChatConsultToolbarView, IView, ISortableItem
	{
		#region Private fields

		/// <summary>
		/// Resolved for the keyboard manager in both Create and Destroy, so the container must stay
		/// alive as long as the view.
		/// </summary>
		private IUnityContainer container;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="InteractionChatConsultToolbarView"/> class.
		/// </summary>
		/// <param name="viewModel">The view model.</param>
		/// <param name="container">The container.</param>
		public InteractionChatConsultToolbarView(IInteractionChatConsultToolbarViewModel
			viewModel, IUnityContainer container)
		{
			// Set the data context for the view.
			Model = viewModel;
			// DataContext is assigned before InitializeComponent, so the XAML bindings find the
			// view model as soon as they are created.
			this.container = container;
			InitializeComponent();

			// Undefine the width and the height
			// The size of the toolbar will be calculated by HelperToolbarFramework
			// It will set a fixed size of the button of the toolbar, if we don't do that you could see a shift of the buttons
			Width = double.NaN;
			// NaN means auto size in WPF, which leaves HelperToolbarFramework to fix the button
			// sizes.
			Height = double.NaN;
			// Init the routed commands
			CommandBindings.AddRange(new List<CommandBinding>
				                         {
					                         // End command
					                         new CommandBinding(EndRoutedCommand,
					                                            ExecutedEndCommand,
					                                            CanExecuteEndCommand),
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

		/// <summary>
		/// Gets the sort index for ordering the buttons.
		/// </summary>
		/// <value>The index of the sort.</value>
		public int SortIndex
		{
			get
			{
				// Constant ordering key for ISortableItem; the chat toolbar returns the same 20.
				return 20;
			}
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Creates this instance.
		/// </summary>
		public void Create()
		{
			// Analyze the context
			var dictionaryContext = Context as IDictionary<string, object>;
			// With a non-dictionary Context, Interaction stays unset and no keyboard binding is
			// registered, but Model.Initialize still runs.
			if (dictionaryContext != null)
			{
				// Get the Interaction object from the context
				Model.Interaction = dictionaryContext.TryGetValue("Interaction") as IInteractionChatConsult;

				// To know if the command is in the InteractionWindow or in the Matrix
				// If the view is bound to the workspace we don't care about the seconde parameter
				IsInsideInteractionWindow = dictionaryContext.ContainsKey("BundleView");
				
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
		#endregion

		#region Public Properties

		/// <summary>
		/// Interaction Chat Consult Toolbar View Model
		/// </summary>
		public IInteractionChatConsultToolbarViewModel Model
		{
			get
			{
				// Yields null if DataContext is later replaced by an object of another type.
				return DataContext as IInteractionChatConsultToolbarViewModel;
			}
			set
			{
				DataContext = value;
			}
		}

		/// <summary>
		/// Is inside the interaction window
		/// </summary>
		public bool IsInsideInteractionWindow
		{
			get
			{
				// Defaults to true from the property metadata until Create sets it.
				return (bool)GetValue(IsInsideInteractionWindowProperty);
			}
			set
			{
				SetValue(IsInsideInteractionWindowProperty, value);
			}
		}

		/// <summary>
		/// Identifies the IsInsideInteractionWindow dependency property.
		/// </summary>
		public static readonly DependencyProperty IsInsideInteractionWindowProperty =
			DependencyProperty.Register("IsInsideInteractionWindow", typeof(bool),
			                            typeof(InteractionChatConsultToolbarView),
			                            new UIPropertyMetadata(true));
		#endregion

		#region End command

		/// <summary>
		/// Buttons the end chat command_ click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
		private void buttonEndChatConsultation_Click(object sender, RoutedEventArgs e)
		{
			// Clicking calls the handler directly with null args, bypassing CanExecuteEndCommand;
			// the handler never reads e.
			ExecutedEndCommand(sender, null);
		}

		/// <summary>
		/// End routed command
		/// </summary>
		public static RoutedUICommand EndRoutedCommand = new RoutedUICommand { Text = "InteractionChatConsultToolbarView.EndRoutedCommand" };

		/// <summary>
		/// Executeds the end command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.ExecutedRoutedEventArgs"/> instance containing the event data.</param>
		public void ExecutedEndCommand(object sender, ExecutedRoutedEventArgs e)
		{
			// The view must be attached to a presentation source, because RootVisual is read from
			// FromVisual's result.
			var dictionary = new Dictionary<string, object> { {"CommandParameter", Model.Interaction },
				                                              // To display question that need parent window, we need to provide a visual element
				                                              // we give the root window
														      { "ConfirmParentWindow", PresentationSource.FromVisual(this).RootVisual } };
			// The prompt chain runs first on the same dictionary and may add a "PromptForEnd"
			// entry that decides whether the release below happens.
			Model.PromptForEndChatConsultationCommand.Execute(dictionary);
			bool prompted = false;
			// A missing key, a null value or a non-bool value all count as not prompted, so the
			// release proceeds.
			if (dictionary.ContainsKey("PromptForEnd"))
			{
				try
				{
					// A null or non-bool value makes this unboxing throw; the catch below maps
					// that to false.
					prompted = (bool) dictionary["PromptForEnd"];
				}
				catch (Exception)
				{
					prompted = false;
				}
			}
			if (!prompted)
			{
				// Call the command only if we own the party
				if (Model.Interaction.MyVisibility == Enterprise.Model.
					ComponentModel.Visibility.CompletelyVisible)
				{
					Utils.ExecuteAsynchronousCommand(Model.ReleaseChatConsultCommand,
				                                    new Dictionary<string, object>
					                                    {
						                                    {"CommandParameter", Model.Interaction }
					                                    }, buttonEndChatConsultation);
				}
				else
				{
					// First get the mine to release
					var parties = new Torravan.Desktop.Modules.Core.Model.Interactions
						.IInteractionParty[Model.Interaction.InteractionParties.Count];
					// The loop walks a snapshot array rather than the live party collection, which
					// the asynchronous commands below may change.
					Model.Interaction.InteractionParties.CopyTo(parties, 0);
					for (int i = 0; i < parties.Length; i++)
					{
						var chatParty = parties[i] as IChatParty;
						// Each non-supervisor party gets its own delete command. For example,
						// three parties with one supervisor issue two deletions.
						if (!chatParty.IsSupervisor)
						{ // release chat consult if I am party of interaction
							Utils.ExecuteAsynchronousCommand(Model.DeletePartyFromChatConsultationCommand,
															 new Dictionary<string, object>
																 {
																	 {"CommandParameter", chatParty}
																 },
															 buttonEndChatConsultation);
						}
					}
				}
			}
		}

		/// <summary>
		/// Can execute end command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.CanExecuteRoutedEventArgs"/> instance containing the event data.</param>
		public void CanExecuteEndCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			// IsVisible disables the shortcut while this toolbar is hidden.
			e.CanExecute = Model != null &&
			               Model.Interaction != null &&
						   Model.Interaction.IsItPossibleToReleaseChatConsult &&
			               IsVisible;
		}
		#endregion
	}
}
