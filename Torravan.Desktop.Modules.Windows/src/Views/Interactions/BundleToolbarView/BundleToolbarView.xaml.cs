/*
 * A WPF toolbar that offers two actions on an interactions bundle: marking it done and starting a
 * consultation. Create reads the Context dictionary to set the view model's bundle, the
 * IsInsideInteractionWindow flag and the button style, fills the custom button region and
 * registers keyboard bindings. Destroy undoes the last two steps in reverse order. Mark-done runs
 * the "BundleClose" chain asynchronously, keeping its button disabled until the callback
 * re-enables it on the UI thread. Consult runs the "TeamCommunicatorOpenInteraction" chain
 * synchronously with a copy of the context. Both CanExecute checks need a bundle that allows the
 * action, a visible toolbar and no email action in progress.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleToolbarView
{
    /// <summary>
    /// Interaction logic for BundleToolbarView.xaml
    /// </summary>
    public partial class BundleToolbarView : ToolBar, IBundleToolbarView
    {
        #region declaration

        /// <summary>
        /// Used to resolve the keyboard manager and a command manager at call time rather than
        /// holding them.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ICommandManager commandManager;
        private readonly ILogger log;
        private readonly IViewManager viewManager;

        /// <summary>
        /// Shared by every toolbar instance; each instance binds them to its own handlers in the
        /// constructor.
        /// </summary>
        public static RoutedUICommand CloseRoutedCommand = new RoutedUICommand { Text = "BundleToolbarView.CloseRoutedCommand" };
        public static RoutedUICommand ConsultRoutedCommand = new RoutedUICommand { Text = "BundleToolbarView.ConsultRoutedCommand" };

        /// <summary>
        /// Defaults to true. Create overwrites it only when Context is a dictionary, setting it
        /// from whether the "BundleView" key is present.
        /// </summary>
        public static readonly DependencyProperty IsInsideInteractionWindowProperty =
            DependencyProperty.Register("IsInsideInteractionWindow", typeof(bool),
            typeof(BundleToolbarView), new UIPropertyMetadata(true));

        /// <summary>
        /// State object passed through BeginExecute so the callback knows which chain to end and
        /// which control to re-enable.
        /// </summary>
        public class BeginExecuteParameters
        {
            public IChainOfCommand ChainOfCommand { get; set; }
            public UIElement Control { get; set; }
        }

        #endregion

        public BundleToolbarView(IBundleToolbarViewModel viewModel,
            ILogger log,
            IUnityContainer container,
            ICommandManager commandManager,
            IViewManager viewManager)
        {
            this.container = container;
            this.log = log.CreateChildLogger("BundleToolbarView");
            log.Debug("BundleToolbarView()");
            this.commandManager = commandManager;
            this.viewManager = viewManager;
            // Stored as DataContext before InitializeComponent, so XAML bindings see the view
            // model from the start.
            this.Model = viewModel;

            InitializeComponent();

            // NaN means Auto in WPF, so the toolbar sizes to its content.
            this.Width = Double.NaN;
            this.Height = Double.NaN;

            // Binding on the toolbar means a command routed through it, whether from a button or a
            // key gesture, reaches these handlers and their CanExecute checks.
            this.CommandBindings.AddRange(new List<CommandBinding>
            {
                new CommandBinding(CloseRoutedCommand, ExecutedCloseCommand, CanExecuteCloseCommand),
                new CommandBinding(ConsultRoutedCommand, ExecutedConsultCommand, CanExecuteConsultCommand),
            });
        }

        #region IBundleToolbarView interface

        public object Context { get; set; }

        public void Create()
        {
            // When Context is not a string-keyed dictionary, the bundle stays unset and
            // IsInsideInteractionWindow keeps its current value.
            IDictionary<string, object> _context = Context as IDictionary<string, object>;
            if (_context != null)
            {
                // The cast leaves Bundle null when the stored value is not an IInteractionsBundle.
                Model.Bundle = _context.TryGetValue("Bundle") as IInteractionsBundle;
                this.IsInsideInteractionWindow = _context.ContainsKey("BundleView");
                HelperToolbarFramework.SetButtonStyle(_context, Model);
            }

            // Custom buttons from other modules go into this region; Destroy removes them with the
            // same region name.
            viewManager.InstantiateViewsInRegion(this, "BundleCustomButtonRegion");

            container.Resolve<IKeyboardManager>().RegisterCommandAndKeyBinding(this);
        }

        public void Destroy()
        {
            // Reverse of Create: key bindings are dropped first, then the region views.
            container.Resolve<IKeyboardManager>().UnregisterCommandAndKeyBinding(this);

            viewManager.RemoveAllViewsInRegion(this, "BundleCustomButtonRegion");
        }

        #endregion

        public int SortIndex
        {
            get { return 100; }
        }

        /// <summary>
        /// A typed view of DataContext: if DataContext is replaced with another type, this returns
        /// null, and both CanExecute checks test for that.
        /// </summary>
        public IBundleToolbarViewModel Model
        {
            get
            {
                return this.DataContext as IBundleToolbarViewModel;
            }

            set
            {
                this.DataContext = value;
            }
        }

        public bool IsInsideInteractionWindow
        {
            get { return (bool)GetValue(IsInsideInteractionWindowProperty); }
            set { SetValue(IsInsideInteractionWindowProperty, value); }
        }

        #region Properties button

        /// <summary>
        /// Builds the localized text with the mark-done shortcut substituted for {0}, using "Done
        /// {0}" when no translation exists. It reads the option and creates a new converter on
        /// every get, so a changed shortcut appears on the next read.
        /// </summary>
        public string ToolTipMarkDone
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.BundleToolBar.ButtonMarkDone", "ToolTip", "Done {0}", typeof(string))
                    , new Torravan.Desktop.WPFCommon.ShortcutToStringConverter().Convert(WindowsOptions.Default.ShortcutInteractionMarkDone, null, null, null));
            }
        }

        /// <summary>
        /// Same text as ToolTipMarkDone, looked up under the "Name" attribute instead of "ToolTip".
        /// </summary>
        public string PropertiesNameMarkDone
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.BundleToolBar.ButtonMarkDone", "Name", "Done {0}", typeof(string))
                    , new Torravan.Desktop.WPFCommon.ShortcutToStringConverter().Convert(WindowsOptions.Default.ShortcutInteractionMarkDone, null, null, null));
            }
        }

        /// <summary>
        /// Consultation counterpart of ToolTipMarkDone, using the consult shortcut and "Start
        /// Consultation {0}" as fallback.
        /// </summary>
        public string ToolTipConsultation
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.BundleToolBar.ButtonConsultation", "ToolTip", "Start Consultation {0}", typeof(string))
                    , new Torravan.Desktop.WPFCommon.ShortcutToStringConverter().Convert(WindowsOptions.Default.ShortcutInteractionConsult, null, null, null));
            }
        }

        public string PropertiesNameConsultation
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.BundleToolBar.ButtonConsultation", "Name", "Start Consultation {0}", typeof(string))
                    , new Torravan.Desktop.WPFCommon.ShortcutToStringConverter().Convert(WindowsOptions.Default.ShortcutInteractionConsult, null, null, null));
            }
        }

        #endregion


        #region Methodes

        /// <summary>
        /// The control is disabled before the chain starts, so it cannot be triggered again while
        /// the asynchronous command runs; the callback re-enables it.
        /// </summary>
        private void ExecuteAsynchronousCommand(IChainOfCommand chainOfCommand,
            IDictionary<string, object> parameters,
            UIElement control)
        {
            if (control != null)
            {
                control.IsEnabled = false;
            }

            chainOfCommand.BeginExecute(parameters,
                ChainOfCommandBeginExecuteAsyncCallback,
                new BeginExecuteParameters() { ChainOfCommand = chainOfCommand, Control = control });
        }

        /// <summary>
        /// Runs on whichever thread the chain completes on. Without a BeginExecuteParameters state
        /// it returns without calling EndExecute. The finally block re-enables the control even
        /// when EndExecute throws, and the exception then leaves the callback.
        /// </summary>
        private void ChainOfCommandBeginExecuteAsyncCallback(IAsyncResult ar)
        {
            BeginExecuteParameters parameter = ar.AsyncState as BeginExecuteParameters;
            if (parameter == null)
            {
                return;
            }

            try
            {
                parameter.ChainOfCommand.EndExecute(ar);
            }
            finally
            {
                if (parameter.Control != null)
                {
                    EnableControlEndExecuteAsynchronousCommand(parameter.Control);
                }
            }
        }

        /// <summary>
        /// If called off the dispatcher thread, it re-posts itself at Send priority, the highest,
        /// and returns. The second call passes CheckAccess and sets IsEnabled. With no Application
        /// it does nothing.
        /// </summary>
        private void EnableControlEndExecuteAsynchronousCommand(UIElement control)
        {
            if (Application.Current == null)
            {
                return;
            }

            if (Application.Current.Dispatcher != null &&
                !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action<UIElement>(EnableControlEndExecuteAsynchronousCommand), control);
                return;
            }

            control.IsEnabled = true;
        }

        #endregion


        #region Button MarkDone
        /// <summary>
        /// The handler ignores its event arguments, so a button click reuses it by passing null.
        /// </summary>
        private void MarkDoneCommand_Click(object sender, RoutedEventArgs e)
        {
            ExecutedCloseCommand(sender, null);
        }

        public void ExecutedCloseCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Parameters carry the bundle, the button and the window's root visual, given as the
            // parent for any confirmation.
            IChainOfCommand chainOfCommand = commandManager.GetChainOfCommandByName("BundleClose");

            Dictionary<string, object> parameters = new Dictionary<string, object>
                {
                    { "CommandParameter", Model.Bundle },
                    { "Button", buttonMarkDone },
                    { "ConfirmParentWindow", PresentationSource.FromVisual(this).RootVisual },
                };

            // The same button goes in the dictionary and as the control to disable during
            // execution.
            ExecuteAsynchronousCommand(chainOfCommand, parameters, buttonMarkDone);
        }

        public void CanExecuteCloseCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // Model and Bundle are null-checked before their members are read. IsVisible keeps a
            // hidden toolbar from taking the shortcut.
            e.CanExecute = this.Model != null
                && this.Model.Bundle != null && this.Model.Bundle.IsItPossibleToMarkDone
                && this.IsVisible
                && !Model.Bundle.IsEmailActionInProgress;
        }

        #endregion


        #region Button Consultation
        private void ConsultationCommand_Click(object sender, RoutedEventArgs e)
        {
            ExecutedConsultCommand(sender, null);

            // Marks the click handled so it does not bubble further, which the mark-done click
            // does not do.
            e.Handled = true;
        }

        public void ExecutedConsultCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Copies Context so the added keys do not change it; Add throws ArgumentException if
            // Context already holds any of these keys. The original dictionary is also passed on
            // as "ContextDictionary".
            Dictionary<string, object> parameters = new Dictionary<string, object>(Context as IDictionary<string, object>);

            parameters.Add("ContextDictionary", Context);
            parameters.Add("Button", buttonConsult);
            parameters.Add("ActionTarget", ActionTarget.ConsultationDialer);

            // The case id travels as user data under "IW_CaseUid", and the extension marks consult
            // user data as "separate".
            parameters.Add("UserData", new Torravan.Platform.Commons.Collections.KeyValueCollection { { "IW_CaseUid", Model.Bundle.CaseId } });
            parameters.Add("Extensions", new Torravan.Platform.Commons.Collections.KeyValueCollection { { "ConsultUserData", "separate" } });

            // When no chain has this name, nothing runs and no button is disabled.
            var subcommandManager = container.Resolve<ICommandManager>();
            var commandExecChain = subcommandManager.GetChainOfCommandByName("TeamCommunicatorOpenInteraction");
            if (commandExecChain != null)
            {
                // Synchronous, unlike mark-done, so this button is never disabled while the chain
                // runs.
                commandExecChain.Execute(parameters);
            }
        }

        public void CanExecuteConsultCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.Model != null
                && this.Model.Bundle != null && this.Model.Bundle.IsItPossibleToConsult
                && this.IsVisible
                && !Model.Bundle.IsEmailActionInProgress;
        }

        #endregion
    }
}
