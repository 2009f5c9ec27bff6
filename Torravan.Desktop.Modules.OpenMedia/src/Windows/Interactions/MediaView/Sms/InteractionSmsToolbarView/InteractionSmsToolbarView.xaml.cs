/*
 * Toolbar for an SMS interaction that exposes two routed commands, delete and one-step transfer,
 * and binds them to handlers in the constructor. The view model is stored as the DataContext so
 * that XAML bindings and the handlers read the same object. Create must run before either command
 * executes: it loads the interaction from the Context dictionary, applies the button style,
 * registers keyboard bindings and initializes the model. Destroy reverses this. Each Executed
 * handler copies Context into a new dictionary, adds its own keys and hands it to a command chain.
 * The CanExecute handlers enable a button only while the interaction allows the action and the
 * toolbar is visible.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.WPFCommon.Controls;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.Modules.Windows.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsToolbarView
{
    /// <summary>
    /// Toolbar of the SMS interaction view.
    /// </summary>
    public partial class InteractionSmsToolbarView : ToolBar, IInteractionSmsToolbarView, IView, ISortableItem
    {
        private IUnityContainer container;
        /// <summary>
        /// Static fields, so every toolbar instance shares the same command objects; the Text
        /// values are identifiers rather than display labels.
        /// </summary>
        public static RoutedUICommand DeleteRoutedCommand = new RoutedUICommand() { Text = "InteractionSmsToolbarView.DeleteRoutedCommand" };
        public static RoutedUICommand TransferRoutedCommand = new RoutedUICommand() { Text = "InteractionSmsToolbarView.TransferRoutedCommand" };

        public InteractionSmsToolbarView(IInteractionSmsToolbarViewModel viewModel, IUnityContainer container)
        {
            this.Model = viewModel;
            this.container = container;
            InitializeComponent();
            // NaN lets WPF size the toolbar to its content instead of using fixed dimensions.
            this.Width = double.NaN;
            this.Height = double.NaN;

            // Each binding pairs a routed command with its Executed and CanExecute handlers, so
            // commands raised inside this toolbar, including keyboard shortcuts, reach the methods
            // below.
            this.CommandBindings.AddRange(new List<CommandBinding>()
			{
				// Sms 
				new CommandBinding(DeleteRoutedCommand, ExecutedDeleteCommand, CanExecuteDeleteCommand),
				new CommandBinding(TransferRoutedCommand, ExecutedTransferCommand, CanExecuteTransferCommand)
			});
           }

        #region IView implementation

        public Microsoft.Practices.Composite.Regions.IRegionManager RegionManager
        {
            get;
            set;
        }

        public object Context
        {
            get;
            set;
        }

        public void Create()
        {
            IDictionary<string, object> contextDictionary = this.Context as IDictionary<string, object>;
            if (contextDictionary != null)
            {
                // The as cast leaves Interaction null when the stored value is not an
                // IInteractionSms, which makes both CanExecute handlers report false.
                Model.Interaction = contextDictionary.TryGetValue<string, object>("Interaction") as IInteractionSms;
                HelperToolbarFramework.SetButtonStyle(contextDictionary, this.Model);
                // Keyboard 
                container.Resolve<IKeyboardManager>().RegisterCommandAndKeyBinding(this);
            }
            // Runs even when Context is not a dictionary, so the model is initialized whether or
            // not an interaction was supplied.
            Model.Initialize();
        }
        public void Destroy()
        {
            // Keyboard
            container.Resolve<IKeyboardManager>().UnregisterCommandAndKeyBinding(this);

            Model.Release();
            // Clearing Context means a command executed after Destroy has no dictionary to copy.
            this.Context = null;
        }
        #endregion

        #region IInteractionSmsToolbarView implementation

        /// <summary>
        /// Backed by DataContext, so the getter returns null if DataContext is later set to
        /// something that is not this view model type.
        /// </summary>
        public IInteractionSmsToolbarViewModel Model
        {
            get
            {
                return this.DataContext as IInteractionSmsToolbarViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }
        #endregion

        #region ISortableItem

        public int SortIndex
        {
            get
            {
                // Constant ordering key for ISortableItem; every instance reports the same value.
                return 70;
            }
        }
        #endregion
       


        void buttonTransfer_Click(object sender, RoutedEventArgs e)
        {
            // Passes null event args; ExecutedTransferCommand never reads them.
            ExecutedTransferCommand(sender, null);
            e.Handled = true; // Do not pass events up VisualTree
        }
        public void ExecutedTransferCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The copy keeps the added keys out of the shared Context. Dictionary.Add throws if
            // Context already contains any of these keys, and the copy constructor throws if
            // Context is not a dictionary.
            Dictionary<string, object> dict = new Dictionary<string, object>(this.Context as IDictionary<string, object>);
            dict.Add("Button", buttonTransfer);
            dict.Add("ActionTarget", ActionTarget.OneStepTransferDialer);
            // The case id is sent under IW_CaseUid, and IW_BundleUid is included explicitly with a
            // null value.
            dict.Add("UserData", new Dictionary<string, object> { { "IW_CaseUid", Model.Interaction.ExternalCaseId }, { "IW_BundleUid", null } });
            dict.Add("CaseUID", Model.Interaction.CaseId);
            dict.Add("CommandParameter", Model.Interaction);

            // The chain is looked up by name on every click; if no chain is registered under that
            // name, the transfer silently does nothing.
            var chainOfCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("TeamCommunicatorOpenInteraction");
            if (chainOfCommand != null)
            {
                chainOfCommand.Execute(dict);
            }
        }
        public void CanExecuteTransferCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model != null && Model.Interaction != null && Model.Interaction.IsItPossibleToOneStepTransfer && this.IsVisible;
        }

        void ButtonDeleteSmsCommand_Click(object sender, RoutedEventArgs e)
        {
            ExecutedDeleteCommand(sender, null);
        }

        public void ExecutedDeleteCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>(this.Context as IDictionary<string, object>);
            parameters.Add("Button", buttonDeleteSms);
            parameters.Add("ActionToConfirm", "DeleteSms");
            // The root visual of the toolbar's presentation source is passed as the owner for the
            // confirmation dialog.
            parameters.Add("ConfirmParentWindow", PresentationSource.FromVisual(this).RootVisual);
            parameters.Add("CommandParameter", Model.Interaction);

            // Unlike transfer, delete runs the model's chain through the asynchronous helper,
            // passing the button alongside the parameters.
            Torravan.Desktop.WPFCommon.Utils.ExecuteAsynchronousCommand(this.Model.DeleteSmsCommand, parameters, buttonDeleteSms);
        }
        public void CanExecuteDeleteCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = Model != null && Model.Interaction != null && Model.Interaction.IsItPossibleToDeleteSms && this.IsVisible;
        }
    }
}
