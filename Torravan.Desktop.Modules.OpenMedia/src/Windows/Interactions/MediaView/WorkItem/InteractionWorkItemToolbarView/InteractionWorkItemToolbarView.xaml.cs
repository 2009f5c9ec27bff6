/*
 * Hosts the work item toolbar with three commands: Transfer, Move To Workbin and Put Back. Each
 * command is a static RoutedUICommand that the constructor binds to an Executed/CanExecute pair;
 * the button click handlers call the same Executed methods directly. Create must run after Context
 * is set: it subscribes the view model to language changes, gives it the interaction and button
 * style from Context, registers keyboard bindings and fills the custom toolbar region. Destroy
 * undoes the keyboard, language and region steps. The Executed handlers pack the interaction into
 * parameter dictionaries and hand them to named command chains.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.WorkItem.InteractionWorkItemToolbarView
{
	public partial class InteractionWorkItemToolbarView : ToolBar, IInteractionWorkItemToolbarView
	{
		#region Public Fields

		/// <summary>
		/// Shared by every toolbar instance. Each instance attaches its own handlers through the
		/// CommandBindings added in the constructor.
		/// </summary>
		public static RoutedUICommand TransferRoutedCommand = new RoutedUICommand
		{
			Text = "InteractionWorkItemToolbarView.TransferRoutedCommand"
		};

		public static RoutedUICommand MoveToWorkbinRoutedCommand = new RoutedUICommand
		{
			Text = "InteractionWorkItemToolbarView.MoveToWorkbinRoutedCommand"
		};

		public static RoutedUICommand PutBackRoutedCommand = new RoutedUICommand
		{
			Text = "InteractionInboundEmailToolbarView.PutBackRoutedCommand"
		};

		#endregion Public Fields

		#region Private Fields

		private IUnityContainer container;
		private IViewManager viewManager;

		#endregion Private Fields

		#region Public Constructors

		public InteractionWorkItemToolbarView(IInteractionWorkItemToolbarViewModel interactionWorkItemToolbarViewModel
			, IUnityContainer container
			, IViewManager viewManager)
		{
			this.container = container;
			this.viewManager = viewManager;
			Model = interactionWorkItemToolbarViewModel;

			InitializeComponent();
			this.Width = double.NaN;
			this.Height = double.NaN;

			// These bindings attach this instance's handlers to the shared routed commands, so a
			// command routed to this toolbar runs against this instance's Model and Context.
			CommandBindings.AddRange(new List<CommandBinding>
			{
				new CommandBinding(TransferRoutedCommand,
					ExecutedTransferCommand, CanExecuteTransferCommand),
				new CommandBinding(MoveToWorkbinRoutedCommand, ExecutedMoveToWorkbinCommand, CanExecuteMoveToWorkbinCommand),
				new CommandBinding(PutBackRoutedCommand, ExecutedPutBackCommand, CanExecutePutBackCommand),
			});
		}

		#endregion Public Constructors

		#region Public Properties

		public object Context { get; set; }

		public Microsoft.Practices.Composite.Regions.IRegionManager RegionManager { get; set; }

		#endregion Public Properties

		#region Public Methods

		public void Create()
		{
			IDictionary<string, object> context = Context as IDictionary<string, object>;

			// Initialize subscribes the model to language changes before the interaction is
			// assigned. Destroy calls Release to remove that subscription, so the two calls must
			// stay paired.
			Model.Initialize();

			// Create requires Context to be a string-keyed dictionary. If the entry is not an
			// IInteractionOpenMedia, Interaction becomes null and every CanExecute check below
			// stays false.
			Model.Interaction = context.TryGetValue("Interaction") as IInteractionOpenMedia;

            context.SetButtonStyle(Model);

            // The keyboard manager is resolved from the container on each call; Destroy
            // unregisters this same toolbar instance.
            container.Resolve<IKeyboardManager>().RegisterCommandAndKeyBinding(this);

            // This region name must match the one in Destroy, so that the views added here are
            // removed again.
            viewManager.InstantiateViewsInRegion(this, "CustomWorkItemToolBarRegion");
		}

		public void Destroy()
		{
            container.Resolve<IKeyboardManager>().UnregisterCommandAndKeyBinding(this);
            Model.Release();

            viewManager.RemoveAllViewsInRegion(this, "CustomWorkItemToolBarRegion");
		}

		#endregion Public Methods

		#region Public Properties

		public IInteractionWorkItemToolbarViewModel Model
		{
			get { return DataContext as IInteractionWorkItemToolbarViewModel; }
			set { DataContext = value; }
		}

		#endregion Public Properties

		#region IToolbarPosition Members

		/// <summary>
		/// Fixed ordering value reported for the toolbar position; it does not vary with state.
		/// </summary>
		public int SortIndex
		{
			get { return 30; }
		}

		#endregion IToolbarPosition Members

		private void buttonTransfer_Click(object sender, 
			RoutedEventArgs e)
		{
			// Null event args are acceptable because ExecutedTransferCommand reads only Context
			// and Model. Marking the click handled stops it bubbling further.
			ExecutedTransferCommand(sender, null);
			e.Handled = true;
		}

		public void ExecutedTransferCommand(object sender, ExecutedRoutedEventArgs e)
		{
            // open teamcommunicator
            var map = new Dictionary<string, object>(Context as IDictionary<string, object>);
            // The map starts as a copy of Context, so Dictionary.Add throws if Context already
            // contains any of these keys, such as "Button" or "MediaType".
            map.Add("Button", buttonTransfer);
            map.Add("MediaType", Model.Interaction.MediaType);
            map.Add("ActionTarget", ActionTarget.TeamCommunicator);
            map.Add("UserData", new Dictionary<string, object> {
                {"IW_CaseUid", Model.Interaction.ExternalCaseId},
                {"IW_BundleUid", null},
            });
            map.Add("CaseUID", Model.Interaction.CaseId);
            map.Add("CommandParameter", Model.Interaction);

            // The chain is looked up by name on every transfer. When the lookup returns null, the
            // transfer does nothing.
            var cmd = container.Resolve<ICommandManager>().GetChainOfCommandByName("TeamCommunicatorOpenInteraction");
			if (cmd != null)
			{
				cmd.Execute(map);
			}
		}

		public void CanExecuteTransferCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			// All three CanExecute handlers require IsVisible, so a hidden toolbar disables its
			// commands and their shortcuts even when the interaction allows the action.
			e.CanExecute = (Model != null && Model.Interaction != null && Model.Interaction.IsItPossibleToOneStepTransfer && IsVisible);
		}

		#region Move To Workbin

		/// <summary>
		/// Rebuilds the target workbin name in the tooltip before it shows.
		/// InitMoveToWorkbinToolTip skips the lookup when the workbin id is unchanged.
		/// </summary>
		private void buttonMoveToWorkbin_PreviewMouseMove(object sender, RoutedEventArgs e)
		{
			Model.InitMoveToWorkbinToolTip();
		}

		private void buttonMoveToWorkbin_Click(object sender, RoutedEventArgs e)
		{
			ExecutedMoveToWorkbinCommand(sender, null);
		}

		public void ExecutedMoveToWorkbinCommand(object sender, ExecutedRoutedEventArgs e)
		{
			// The defaults use the "workitem" media type. When an interaction is present, its own
			// MediaType replaces both values, so each media type resolves its own in-progress
			// workbin.
			string workbinId = WorkbinsOptions.Default.GetInProgressWorkbinId("workitem");
			string workbinOptionName = WorkbinsOptions.Default.GetInProgressWorkbinOptionName("workitem");
			if (Model.Interaction != null)
			{
				workbinId = WorkbinsOptions.Default.GetInProgressWorkbinId(Model.Interaction.MediaType);
				workbinOptionName = WorkbinsOptions.Default.GetInProgressWorkbinOptionName(Model.Interaction.MediaType);
			}
            // The button is passed to Utils.ExecuteAsynchronousCommand along with the chain and
            // its parameter dictionary.
            Utils.ExecuteAsynchronousCommand(
                Model.MoveToWorkbinCommand, 
                new Dictionary<string, object>() 
                { 
                    { "CommandParameter", Model.Interaction } ,
                    { "WorkbinId", workbinId },
                    { "WorkbinOptionName", workbinOptionName },
                }, 
                buttonMoveToWorkbin);
		}

		public void CanExecuteMoveToWorkbinCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (Model != null && Model.Interaction != null && Model.Interaction.IsItPossibleToMoveToWorkbin && IsVisible);
		}

		#endregion Move To Workbin

		#region Put Back To OriginalSource

		private void buttonPutBackToOriginalSource_Click(object sender, RoutedEventArgs e)
		{
			ExecutedPutBackCommand(sender, null);
		}

		public void ExecutedPutBackCommand(object sender, ExecutedRoutedEventArgs e)
		{
            // The interaction goes in CommandParameter, as with move to workbin, and the fixed
            // value "__BACK__" is sent as Destination.
            Utils.ExecuteAsynchronousCommand(
                Model.PutBackCommand,
                new Dictionary<string, object>() 
                { 
                    { "CommandParameter", Model.Interaction },
                    { "Destination", "__BACK__" }
                }, 
                buttonPutBackToOriginalSource);
		}

		public void CanExecutePutBackCommand(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (Model != null && Model.Interaction != null && Model.Interaction.IsItPossibleToPutBackInOriginalSource && IsVisible);
		}

		#endregion Put Back To OriginalSource
	}
}
