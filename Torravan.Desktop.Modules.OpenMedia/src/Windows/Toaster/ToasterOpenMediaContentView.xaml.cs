using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Inputs;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Desktop.WPFCommon;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Toaster
{
    /// <summary>
    /// Implements IToasterOpenMediaContentView
    /// </summary>
    public partial class ToasterOpenMediaContentView : UserControl, IToasterOpenMediaContentView
    {
        /// <summary>
        /// Défini le <see cref="IUnityContainer"/> du module
        /// </summary>
        protected readonly IUnityContainer container;

        /// <summary>
        /// Gets or sets the region manager.
        /// </summary>
        /// <value>The region manager.</value>
        public IRegionManager RegionManager { get; set; }

        #region AutoAnswer

        /// <summary>
        /// Displays a rejection button if the AutoAnswer option is set where <see cref="autoAnswerTimerDuration"/> is greater than zero.
        /// </summary>
        private bool enableRejectOnAutoAnswerWithTimer;

        /// <summary>
        /// Duration of the timer before AutoAnswer.
        /// </summary>
        private int autoAnswerTimerDuration = -1;

        /// <summary>
        /// Option value of the timer before AutoAnswer.
        /// </summary>
        private int autoAnswerTimerOptionValue;

        /// <summary>
        /// Absolute deadline for the countdown. Each tick recomputes the time left from it rather
        /// than subtracting one, so late or missed ticks cannot make the countdown drift.
        /// </summary>
        private DateTime autoAnswerEndDate;

        /// <summary>
        /// Timer for AutoAnswer
        /// </summary>
        private ISecondTimer autoAnswerTimer;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ToasterOpenMediaContentView"/> class.
        /// </summary>
        /// <param name="container"><see cref="IUnityContainer"/></param>
        /// <param name="toasterOpenMediaContentViewModel">Model</param>
        public ToasterOpenMediaContentView(IUnityContainer container, IToasterOpenMediaContentViewModel toasterOpenMediaContentViewModel)
        {
            this.container = container;

            // Model has no field of its own. This puts the view model in the DataContext that the
            // XAML bindings read.
            this.Model = toasterOpenMediaContentViewModel;

            InitializeComponent();

            // NaN is WPF's Auto size, so the control takes the size of its content.
            Width = double.NaN;
            Height = double.NaN;
        }

        #region Public event, properties, public, private and protected methods

        /// <summary>
        /// Creates the view.
        /// </summary>
        public void Create()
        {
            // Create must run once before Destroy, which unregisters the same bindings.
            container.Resolve<IKeyboardManager>().RegisterCommandAndKeyBinding(this);

            Model.PropertyChanged += Model_PropertyChanged;

            // Context must be set before Create. If it is not an IInteraction, the model is
            // initialized with null and no countdown is started.
            IInteraction interaction = Context as IInteraction;
            Model.Initialize(interaction);
            if (interaction != null)
            {
                // This must run before the reject-button check below, because it sets
                // IsAwaitingAutoAnswerTimer and enableRejectOnAutoAnswerWithTimer.
                InitializeAutoAnswer(interaction);
            }

            if (Model.CanUseCommand("Decline"))
            {
                // The reject button is shown when no countdown runs, or when a countdown runs and
                // the reject option is on for this media type.
                if (!Model.IsAwaitingAutoAnswerTimer || Model.IsAwaitingAutoAnswerTimer && enableRejectOnAutoAnswerWithTimer)
                {
                    ButtonRejectInteraction.Visibility = Visibility.Visible;
                }
            }

            // Subscribed last, so the focus handler only sees a model that is already initialized.
            IsVisibleChanged += ToasterOpenMediaContentView_IsVisibleChanged;
        }

        /// <summary>
        /// Destroys the view.
        /// </summary>
        public void Destroy()
        {
            // The tick handler is unregistered before anything else is released.
            ResetAutoAnswerTimer();

            IsVisibleChanged -= ToasterOpenMediaContentView_IsVisibleChanged;

            Model.PropertyChanged -= Model_PropertyChanged;

            container.Resolve<IKeyboardManager>().UnregisterCommandAndKeyBinding(this);

            // Release comes last, after every handler that reads the model has been removed.
            Model.Release();
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        public IToasterOpenMediaContentViewModel Model
        {
            // This is null when the DataContext holds something other than an
            // IToasterOpenMediaContentViewModel.
            get { return DataContext as IToasterOpenMediaContentViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        public object Context { get; set; }
        #endregion

        #region Private methods

        #region AutoAnswer

        /// <summary>
        /// Initializes the auto answer.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        private void InitializeAutoAnswer(IInteraction interaction)
        {
            // Looked up as a named registration keyed by the interaction type.
            IWorkItemToasterExtension workItemToasterExtension = container.Resolve<IWorkItemToasterExtension>(interaction.Type);
            if ((workItemToasterExtension != null && workItemToasterExtension.IsAutoAnswer(interaction)))
            {
                CoreOptions coreOptions = CoreOptions.GetContextualInstance(interaction);
                string mediaType = HelperOptionMediaType.GetMediaType(interaction);

                // The value is in seconds. With zero or less, no timer is registered, so this view
                // never accepts on its own.
                this.autoAnswerTimerDuration = coreOptions.MediaTypeAutoAnswerTimer(mediaType);
                if (this.autoAnswerTimerDuration > 0)
                {
                    this.enableRejectOnAutoAnswerWithTimer = coreOptions.MediaTypeAutoAnswerEnableReject(mediaType);
                    // Keeps the configured seconds, because autoAnswerTimerDuration is overwritten
                    // on every tick.
                    this.autoAnswerTimerOptionValue = autoAnswerTimerDuration;
                    // For example, 10 seconds starting at 12:00:00 gives a deadline of 12:00:10.
                    this.autoAnswerEndDate = DateTime.Now.AddSeconds(this.autoAnswerTimerDuration);

                    Model.AutoAnswerTimeLeft = TimeSpan.FromSeconds(this.autoAnswerTimerDuration);
                    Model.IsAwaitingAutoAnswerTimer = true;

                    autoAnswerTimer = container.Resolve<ISecondTimer>();
                    autoAnswerTimer.Register(autoAnswerTimer_Tick);
                }
            }
        }

        /// <summary>
        /// Handles the Tick event of the autoAnswerTimer.
        /// </summary>
        /// <param name="state">The state.</param>
        void autoAnswerTimer_Tick(object state)
        {
            // The cast truncates. With 2.7 s left the count is 2, and with 0.4 s left it is 0, so
            // the accept fires on that tick.
            TimeSpan diff = this.autoAnswerEndDate - DateTime.Now;
            this.autoAnswerTimerDuration = (int)diff.TotalSeconds;

            if (this.autoAnswerTimerDuration > 0)
            {
                Model.AutoAnswerTimeLeft = diff;
            }
            else
            {
                // A late tick can give a negative difference, so the count is clamped to zero.
                this.autoAnswerTimerDuration = 0;

                Model.AutoAnswerTimeLeft = TimeSpan.Zero;

                // Unregistered before accepting, so a further tick cannot accept again.
                // AcceptCommandExecute only resets the timer when a command is found.
                autoAnswerTimer.Unregister(autoAnswerTimer_Tick);

                AcceptCommandExecute();
            }
        }

        /// <summary>
        /// Resets the auto answer timer.
        /// </summary>
        private void ResetAutoAnswerTimer()
        {
            // autoAnswerTimer stays null when no countdown was started. Both Destroy and the
            // accept path reach this method.
            if (autoAnswerTimer != null)
            {
                autoAnswerTimer.Unregister(autoAnswerTimer_Tick);
            }
        }
        #endregion

        /// <summary>
        /// Accepts the command execute.
        /// </summary>
        protected void AcceptCommandExecute()
        {
            // Command returns null when no chain name could be resolved. In that case nothing
            // runs.
            IChainOfCommand chainOfCommand = Model.Command("Accept");
            if (chainOfCommand != null)
            {
                // The countdown is stopped before the accept runs, so a manual accept and an
                // automatic one cannot both fire.
                ResetAutoAnswerTimer();
                Utils.ExecuteAsynchronousCommand(chainOfCommand, new Dictionary<string, object> { { "CommandParameter", Model.Interaction } }, ButtonAcceptInteraction);
            }
        }

        #region ButtonAcceptInteraction

        /// <summary>
        /// Handles the Click event of the ButtonAcceptInteraction control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ButtonAcceptInteraction_Click(object sender, RoutedEventArgs e)
        {
            AcceptCommandExecute();
        }
        #endregion

        #region ButtonRejectInteraction

        /// <summary>
        /// Handles the Click event of the ButtonRejectInteraction control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ButtonRejectInteraction_Click(object sender, RoutedEventArgs e)
        {
            IChainOfCommand chainOfCommand = Model.Command("Decline");
            if (chainOfCommand != null)
            {
                Utils.ExecuteAsynchronousCommand(chainOfCommand, new Dictionary<string, object> { { "CommandParameter", Model.Interaction } }, ButtonRejectInteraction);
            }
        }
        #endregion


        #endregion

        /// <summary>
        /// Handles the IsVisibleChanged event of the ToasterOpenMediaContentView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        void ToasterOpenMediaContentView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible is handled.
            if (!((Boolean)e.NewValue)) return;

            Boolean focus = false;
            if (Model.Interaction != null)
            {
                string mediaType = HelperInteractionBarMediaType.GetMediaType(Model.Interaction);
                // Focus is taken only when the option for this media type is set. Without an
                // interaction, focus is never taken.
                focus = WindowsOptions.Default.AccessibilityMediaTypeFocusOnInteractionToast(mediaType);
            }

            if (focus)
            {
                // This is null while the control is not yet hosted in a window.
                Window w = Window.GetWindow(this);
                if (w != null)
                {
                    if (w.IsLoaded)
                    {
                        // UserControl is not focusable by default, so Keyboard.Focus would not
                        // take without this.
                        Focusable = true;
                        Keyboard.Focus(this);
                    }
                    else
                    {
                        // The window is not loaded yet, so the focus is deferred until its Loaded
                        // event.
                        w.Loaded += w_Loaded;
                    }
                }
            }
        }

        void w_Loaded(object sender, RoutedEventArgs e)
        {
            Window w = Window.GetWindow(this);
            if (w != null)
            {
                Focusable = true;
                Keyboard.Focus(this);
                // Unsubscribed, so focus is taken on the first load only.
                w.Loaded -= w_Loaded;
            }
        }

        #region IToasterAcceptAndDecline implementation

        /// <summary>
		/// Accepts this instance.
		/// </summary>
		public void Accept()
		{
			// The click handlers do not read their arguments, so passing null is harmless.
			ButtonAcceptInteraction_Click(this, null);
		}

		/// <summary>
		/// Declines this instance.
		/// </summary>
		public void Decline()
		{
			// Calls the handler directly, so this works whether or not the reject button is
			// visible.
			ButtonRejectInteraction_Click(this, null);
		}
		#endregion

        /// <summary>
        /// Handles the PropertyChanged event of the Model control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "InformationText")
            {
                String nameValue = Model.InformationText;
                if (string.IsNullOrEmpty(nameValue))
                {
                    // An empty text falls back to the property name, so the element never gets an
                    // empty automation name.
                    nameValue = e.PropertyName;
                }
                InformationText.SetValue(AutomationProperties.NameProperty, nameValue);
            }
        }
    }
}
