/*
 * Toolbar view for a pull-preview outbound interaction that offers Mark Done and Mark Done and Get
 * Next, each reachable through a routed command or a button click. Create must run after Context
 * is set: it reads the interaction and bundle from the view-data dictionary, passes the
 * interaction to the view model, and registers key bindings that Destroy later removes. Both
 * actions build a parameter dictionary holding the bundle and the split button, then run the
 * BundleClose chain of commands asynchronously. Get Next also adds the interaction's campaign, so
 * the chain can ask for another record.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.Campaign;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Microsoft.Practices.Unity;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Logging;
#endregion
namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.MarkDonePullPreview
{
    using Utils = Torravan.Desktop.WPFCommon.Utils;

    /// <summary>
    /// Interaction logic for DonePullPreviewToolbarView.xaml
    /// </summary>
    public partial class DonePullPreviewToolbarView : IDonePullPreviewToolbarView
    {
        /// <summary>
        /// Static, so every instance of the view binds the same command objects; each instance's
        /// constructor attaches that instance's handlers to them.
        /// </summary>
        public static RoutedUICommand MarkDoneRoutedCommand = new RoutedUICommand { Text = "DonePullPreviewToolbarView.MarkDoneRoutedCommand" };
        public static RoutedUICommand MarkDoneAndGetNextRoutedCommand = new RoutedUICommand { Text = "DonePullPreviewToolbarView.MarkDoneAndGetNextRoutedCommand" };

        #region Private Members
        private readonly IUnityContainer container;
        /// <summary>
        /// Passed to the chain as CommandParameter; Create first takes it from view data, then
        /// replaces it with the interaction manager's bundle for the interaction's BundleId.
        /// </summary>
        private IInteractionsBundle bundle;
        /// <summary>
        /// Interaction this toolbar acts on; it stays null when Create finds none, and the toolbar
        /// is then hidden.
        /// </summary>
        private IInteraction interaction;
        private readonly IInteractionManager interactionManager;
        private readonly ICommandManager commandManager;
        private readonly ICampaignManager campaignManager;
        private readonly ILogger log;
        #endregion

        public DonePullPreviewToolbarView(IDonePullPreviewToolbarViewModel viewModel, IUnityContainer container, IInteractionManager interactionManager, 
            ICommandManager commandManager, ICampaignManager campaignManager, ILogger logger)
        {
            log = logger.CreateChildLogger("DonePullPreviewToolbarView");
            log.Debug("DonePullPreviewToolbarView");
            
            this.container = container;
            Model = viewModel;
            this.interactionManager = interactionManager;
            this.commandManager = commandManager;
            this.campaignManager = campaignManager;
             
            InitializeComponent();
            // NaN width and height mean Auto in WPF, so the control sizes to its content.
            Width = Double.NaN;
            Height = Double.NaN;

            // Binds each routed command to its execute and can-execute handlers; the button click
            // handlers call the same execute methods directly.
            CommandBindings.AddRange(new List<CommandBinding>
                                         {
                                             new CommandBinding(MarkDoneRoutedCommand, ExecutedMarkDoneCommand, CanExecuteMarkDoneCommand),
                                             new CommandBinding(MarkDoneAndGetNextRoutedCommand, ExecutedMarkDoneAndGetNextCommand, CanExecuteMarkDoneAndGetNextCommand)
                                         });
        }

        #region IView Members
        public Microsoft.Practices.Composite.Regions.IRegionManager RegionManager { get; set; }
        public object Context
        {
            get; set;
        }

        public void Create()
        {
            log.Debug("Create");
            
            // Without a dictionary context nothing below runs: the interaction stays null, no key
            // bindings are registered and the view keeps its current visibility.
            var viewData = Context as IDictionary<string, object>;
            if (viewData != null)
            {
                interaction = viewData.TryGetValue("Interaction") as IInteraction;
                bundle = viewData.TryGetValue("Bundle") as IInteractionsBundle;

                // Falls back to the bundle's main interaction when view data holds only a bundle.
                if (interaction == null && bundle != null && bundle.MainInteraction != null)
                {
                    interaction = bundle.MainInteraction;
                }

                // Overrides the dependency property's default of true: only a context containing a
                // BundleView key counts as inside the interaction window.
                IsInsideInteractionWindow = viewData.ContainsKey("BundleView");

                // Registered here and unregistered in Destroy, so each Create should be paired
                // with a Destroy.
                container.Resolve<IKeyboardManager>().RegisterCommandAndKeyBinding(this);

                HelperToolbarFramework.SetButtonStyle(viewData, Model);

                // If not have interaction
                if (interaction == null)
                {
                    // Hidden keeps the layout space, unlike Collapsed, and makes IsVisible false,
                    // which also disables Mark Done and Get Next.
                    Visibility = Visibility.Hidden;
                }
                else
                {
                    // Setting the model's Interaction also makes the view model look up its own
                    // Bundle.
                    Model.Interaction = interaction;
                    // Replaces any bundle taken from view data with the one the interaction
                    // manager holds for this interaction's BundleId.
                    bundle = interactionManager.GetBundleById(interaction.BundleId);
                }
            }
        }

        public void Destroy()
        {
            log.Debug("Destroy");
            container.Resolve<IKeyboardManager>().UnregisterCommandAndKeyBinding(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ViewModel.
        /// </summary>
        /// <value>The ViewModel.</value>
        public IDonePullPreviewToolbarViewModel Model
        {
            // Returns null when DataContext holds something other than this view model type.
            get { return (DataContext as IDonePullPreviewToolbarViewModel); }
            set { DataContext = value; }
        }

        /// <summary>
        /// Defaults to true until Create sets it.
        /// </summary>
        public static readonly DependencyProperty IsInsideInteractionWindowProperty =
           DependencyProperty.Register("IsInsideInteractionWindow", typeof(bool), typeof(DonePullPreviewToolbarView),
                                       new UIPropertyMetadata(true));

        public bool IsInsideInteractionWindow
        {
            get
            {
                return (bool)GetValue(IsInsideInteractionWindowProperty);
            }
            set
            {
                SetValue(IsInsideInteractionWindowProperty, value);
            }
        }

        #endregion

        #region Commands Triggered By Controls

        private void ButtonMarkDoneAndGetNext_Click(object sender, RoutedEventArgs e)
        {
            log.Debug("ButtonMarkDoneAndGetNext_Click");
            // Passes null event args; the execute method does not read them.
            ExecutedMarkDoneAndGetNextCommand(sender, null);
        }

        public void ExecutedMarkDoneAndGetNextCommand(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // An empty campaign name means no CampaignToGetNextRecord entry is added, but the
                // bundle is still closed.
                var campaignName = "";
                if (interaction != null && interaction.OutboundChainRecord != null)
                {
                    campaignName = interaction.OutboundChainRecord.CampaignName;
                }
                // Copies the view's context so the added keys do not alter it; if Context is not a
                // dictionary the copy constructor throws, the catch below logs it, and nothing is
                // executed.
                var parameters = new Dictionary<string, object>(Context as IDictionary<string, object>);

                if (!string.IsNullOrEmpty(campaignName))
                {
                    log.DebugFormat("Add campaign {0} to commands parameters to ask for next record", campaignName);
                    var campaign = campaignManager.GetIWCampaignByName(campaignName);
                    if (campaign != null)
                    {
                        // Stores the campaign's ESdkCampaign object, not the wrapper returned by
                        // the campaign manager.
                        parameters.Add("CampaignToGetNextRecord", campaign.ESdkCampaign);
                    }
                    else
                    {
                        log.Error("Can't find the campaign on which next record should be get");
                    }
                }
                else
                {
                    log.Error("Campaign name is null or empty. Can't get the next record for this campaign");
                }

                log.Debug("Mark Done the bundle");
                // Add throws if the copied context already has a CommandParameter or Button key;
                // the catch then logs and the chain is not run.
                parameters.Add("CommandParameter", bundle);
                parameters.Add("Button", SplitButtonMarkDone);
                var chainOfCommand = commandManager.GetChainOfCommandByName("BundleClose");
                // Same BundleClose chain as Mark Done; only the campaign entry and the copied
                // context differ.
                Utils.ExecuteAsynchronousCommand(chainOfCommand, parameters, SplitButtonMarkDone);
            }
            catch (Exception ex)
            {
                log.Error("Exception in ButtonMarkDoneAndGetNext_Click", ex);
            }
        }

        public void CanExecuteMarkDoneAndGetNextCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only for a pull-preview interaction that is not rescheduled, and only while
            // the toolbar is visible; a null model or interaction disables it.
            e.CanExecute = (Model != null) &&
                            Model.Interaction != null &&
                            (Model.Interaction is IInteractionPullPreview) &&
                            !((IInteractionPullPreview)Model.Interaction).IsRescheduled &&
                            IsVisible;
        }

        private void ButtonMarkDone_Click(object sender, RoutedEventArgs e)
        {
            log.Debug("ButtonMarkDone_Click");
            ExecutedMarkDoneCommand(sender, null);
        }

        public void ExecutedMarkDoneCommand(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Unlike Get Next, this passes only the bundle and the button, without copying the
                // view's context.
                var parameters = new Dictionary<string, object>
                {
                    { "CommandParameter", bundle },
                    { "Button", SplitButtonMarkDone }
                };
                var chainOfCommand = commandManager.GetChainOfCommandByName("BundleClose");
                Utils.ExecuteAsynchronousCommand(chainOfCommand, parameters, SplitButtonMarkDone);
            }
            catch (Exception ex)
            {
                log.Error("Exception in ButtonMarkDone_Click", ex);
            }
        }

        public void CanExecuteMarkDoneCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always enabled, even when the toolbar is hidden or no interaction was found.
            e.CanExecute = true;
        }

        #endregion
    }
}
