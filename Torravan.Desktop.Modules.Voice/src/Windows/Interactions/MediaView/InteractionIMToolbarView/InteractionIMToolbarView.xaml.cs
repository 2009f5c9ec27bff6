/*
 * Toolbar for an instant-message interaction, exposing a release command through a routed command,
 * a click handler and a keyboard shortcut. The constructor binds the view model and wires
 * ReleaseRoutedCommand to the execute and can-execute handlers. Create reads the interaction from
 * the Context dictionary, fills the custom-button region, registers key bindings, applies the
 * button style and loads the model; Destroy unregisters the key bindings and empties the region.
 * Every release path ends in the model's ReleaseIMCommand chain, which runs asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Regions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Microsoft.Practices.Composite.Events;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.WPFCommon;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionIMToolbarView
{
    public partial class InteractionIMToolbarView : ToolBar, IInteractionIMToolbarView, IView, ISortableItem
    {
        /// <summary>
        /// Static, so a single command instance is shared by every toolbar; each instance binds it
        /// to its own handlers in the constructor.
        /// </summary>
        public static RoutedUICommand ReleaseRoutedCommand = new RoutedUICommand
        {
            Text = "InteractionIMToolbarView.ReleaseRoutedCommand"
        };

        /// <summary>
        /// Defaults to true, so a toolbar created with a null Context counts as inside the
        /// interaction window.
        /// </summary>
        public static readonly DependencyProperty IsInsideInteractionWindowProperty =
            DependencyProperty.Register("IsInsideInteractionWindow", typeof(bool), typeof(InteractionIMToolbarView), new UIPropertyMetadata(true));

        private readonly IUnityContainer container;

        private readonly IViewManager viewManager;

        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionIMToolbarView"/> class.
        /// </summary>
        public InteractionIMToolbarView(IInteractionIMToolbarViewModel viewModel, IUnityContainer container, IViewManager viewManager)
        {
            this.container = container;

            Model = viewModel;

            this.viewManager = viewManager;

            InitializeComponent();

            Width = double.NaN;
            Height = double.NaN;

            // The binding makes ReleaseRoutedCommand run ExecutedReleaseCommand, and
            // CanExecuteReleaseCommand decides when it is enabled.
            CommandBindings.AddRange(new List<CommandBinding>{
                new CommandBinding(ReleaseRoutedCommand, 
                        new ExecutedRoutedEventHandler(ExecutedReleaseCommand), 
                        new CanExecuteRoutedEventHandler(CanExecuteReleaseCommand))
            });
        }
        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public object Context { get; set; }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        public void Create()
        {
            IDictionary<string, object> context = Context as IDictionary<string, object>;

            if (context != null)
            {
                Model.Interaction = context.TryGetValue("Interaction") as IInteractionIM;
                // Only the presence of the "BundleView" key counts; its value is not read.
                IsInsideInteractionWindow = context.ContainsKey("BundleView");
            }

            // Paired with RemoveAllViewsInRegion in Destroy, so every Create needs a matching
            // Destroy.
            viewManager.InstantiateViewsInRegion(this, "InteractionIMCustomButtonRegion");
            // Registers this toolbar's command and key bindings, and Destroy removes them again.
            container.Resolve<IKeyboardManager>().RegisterCommandAndKeyBinding(this);
            
            // Model is cast to IButtonStyle, so the bound view model must implement it; the
            // context passed here may be null.
            HelperToolbarFramework.SetButtonStyle(context, (IButtonStyle)Model);

            Model.Load();
        }

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        public void Destroy()
        {
            container.Resolve<IKeyboardManager>().UnregisterCommandAndKeyBinding(this);
            
            viewManager.RemoveAllViewsInRegion(this, "InteractionIMCustomButtonRegion");
        }

        /// <summary>
        /// Gets the sort index.
        /// </summary>
        /// <value>The sort index.</value>
        public int SortIndex { get { return 30; } }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public IInteractionIMToolbarViewModel Model
        {
            // Stored in DataContext, so XAML bindings see the same model; a DataContext of any
            // other type makes Model return null.
            get { return this.DataContext as IInteractionIMToolbarViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is inside interaction window.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is inside interaction window; otherwise, <c>false</c>.
        /// </value>
        public bool IsInsideInteractionWindow
        {
            get { return (bool)GetValue(IsInsideInteractionWindowProperty); }
            set { SetValue(IsInsideInteractionWindowProperty, value); }
        }

        /// <summary>
        /// Gets the string value used for the ToolTip of the ReleaseIM push button.
        /// </summary>
        /// <value>The string value.</value>
        public string ToolTipButtonRelease
        {
            get
            {
                // Uses the translated "ToolTip" text, or "End the IM {0}" when there is none, with
                // {0} filled by the release shortcut turned into text.
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.IMView.ButtonRelease", "ToolTip", "End the IM {0}",
                    typeof(String)), new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionIMRelease,
                    null, null, null));
            }
        }

        /// <summary>
        /// Gets the string value used for the PropertiesName of the ReleaseIM push button.
        /// </summary>
        /// <value>The string value.</value>
        public string PropertiesNameButtonRelease
        {
            get
            {
                // Built like ToolTipButtonRelease, but from the "Name" entry of the same
                // translation key.
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.IMView.ButtonRelease", "Name", "End the IM {0}",
                   typeof(String)), new ShortcutToStringConverter().Convert(VoiceOptions.Default.ShortcutInteractionIMRelease,
                    null, null, null));
            }
        }

        private void ReleaseIMCommand_Click(object sender, RoutedEventArgs e)
        {
            // The button click and the routed command share one path; the click passes null event
            // arguments, which ExecutedReleaseCommand does not read.
            ExecutedReleaseCommand(sender, null);
        }

        private void ExecutedReleaseCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // Passes the interaction as the command parameter and this toolbar's root visual as
            // the window a confirmation opens over, together with buttonReleaseIM.
            Utils.ExecuteAsynchronousCommand(Model.ReleaseIMCommand,
                   new Dictionary<string, object>
                    {
                        {"CommandParameter", Model.Interaction},
                        {"ConfirmParentWindow", PresentationSource.FromVisual(this).RootVisual}
                    },
                   buttonReleaseIM);
        }

        private void CanExecuteReleaseCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // Requires a model, an interaction that allows release, and a visible toolbar, so the
            // shortcut does nothing while the toolbar is hidden.
            e.CanExecute = (Model != null)
                        && (Model.Interaction != null)
                        && Model.Interaction.IsItPossibleToReleaseIM
                        && IsVisible;
        }
    }
}
