/*
 * Shows a screen-recording monitor for the main interaction of a bundle passed in through the
 * view's context, and keeps a view model in step with that interaction. The host sets Context and
 * then calls Create. Create reads the bundle from a dictionary, picks the visibility, hands the
 * interaction to the model, binds the control to it and has the model subscribe. Destroy has the
 * model unsubscribe and drop the interaction. While loaded, the model re-raises each property
 * change of the interaction under the same property name.
 */
#pragma warning disable 1591

namespace Torravan.Desktop.Modules.ActiveRecording.Model.Monitor
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using Torravan.Desktop.Infrastructure;
	using Torravan.Desktop.Modules.Core.Model.Interactions;
	using Microsoft.Practices.Unity;
    using Torravan.Platform.Commons.Logging;

    public partial class ScreenRecordingMonitorView :
		UserControl,
		IScreenRecordingMonitorView,
		INotifyPropertyChanged
	{
        private readonly IUnityContainer container;
        private readonly ILogger log;

        public ScreenRecordingMonitorView(IUnityContainer container, ILogger log, IScreenRecordingMonitorViewModel model)
        {
            this.container = container;
            Model = model;
            this.log = log.CreateChildLogger("ScreenRecordingMonitorView");

            InitializeComponent();      
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region === IView ===
        public object Context { get; set; }
        public IScreenRecordingMonitorViewModel Model { get; set; }
        public void Create()
        {
            log.Debug("Creating ScreenRecordingMonitorView");

            // Context must be a string-keyed dictionary; anything else, null included, is logged
            // as an error and the control is left untouched.
            var context = Context as IDictionary<string, object>;
            IInteraction interaction = null;

            if (context == null)
            {
                log.Error("ActiveRecording: ERROR: Context is Null in monitor creation");
                return;
            }

            // The bundle is looked up under the "Bundle" key; if it is absent or of another type,
            // Create returns without changing visibility or touching the model.
            var parentContainer = context.TryGetValue("Bundle") as IInteractionsBundle;
            if (parentContainer != null)
            {
                interaction = parentContainer.MainInteraction;
            }
            else
            {
                return;
            }

            if (interaction == null)
            {
                // Hidden rather than Collapsed: with no main interaction the control keeps its
                // layout space, while a disabled monitor option below collapses it.
                Visibility = Visibility.Hidden;
                return;
            }

            Visibility = ActiveRecordingOptions.Default.ActiveRecordingScreenCanMonitor ? Visibility.Visible : Visibility.Collapsed;

            // Interaction must be set before Load, because Load subscribes only to whatever
            // interaction the model holds at that moment.
            Model.Interaction = interaction;
            DataContext = interaction;
            Model.Load();
        }

        public void Destroy()
        {
            log.Debug("Destroy ScreenRecordingMonitorView");
            // Reverses the subscription that Model.Load made in Create.
            Model.Unload();
        }
        #endregion
	}

    class ScreenRecordingMonitorViewModel : IScreenRecordingMonitorViewModel
    {
        #region Model Properties

        private IInteraction interaction;
        public IInteraction Interaction
        {
            get
            {
                return interaction;
            }

            set
            {
                // Notifies only when a different object is assigned, so setting the same
                // interaction again raises nothing.
                if (interaction != value)
                {
                    interaction = value;
                    OnPropertyChanged("Interaction");
                }
            }
        }

        /// <summary>
        /// Fills the translated text with a boolean that is true only when an interaction is set
        /// and it reports screen recording; with no interaction the value is false.
        /// </summary>
        public string PropertiesNameIsScreenRecording => string.Format((string)Tomers.WPF.Localization.LanguageDictionary.Current.Translate("Contact.InteractionInQueueView.Count", "Name", "Interaction: {0}", typeof(string)), Interaction != null && Interaction.IsScreenRecording);

        #endregion

        #region Privates
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        private readonly IUnityContainer container;
        private readonly ILogger log;
        #endregion
        #region Ctor
        public ScreenRecordingMonitorViewModel(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("ScreenRecordingMonitorViewModel");
            this.log.Debug("ScreenRecordingMonitorViewModel()");
        }
        #endregion

        //INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        #region Public methods

        public void Load()
        {
            if (Interaction != null)
            {
                Interaction.PropertyChanged += Interaction_PropertyChanged;
            }
        }

        /// <summary>
        /// Forwards each property name unchanged, so listeners of the model see the interaction's
        /// changes as changes of the model.
        /// </summary>
        private void Interaction_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        public void Unload()
        {
            // Detaching must come before clearing: once the reference is gone the handler can no
            // longer be removed. Clearing then raises a change for Interaction.
            if (Interaction != null) Interaction.PropertyChanged -= Interaction_PropertyChanged;
            Interaction = null;
        }

        #endregion
    }


}
#pragma warning restore 1591
