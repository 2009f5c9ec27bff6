using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.WPFCommon.Controls;
using System.Windows.Input;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;

namespace Torravan.Desktop.Modules.Voice.Windows.Interactions.MediaView.InteractionIMToolbarView
{
    /// <summary>
    /// Toolbar state: the bound interaction, two command chains looked up by name, and the button
    /// style. Load and Unload do nothing.
    /// </summary>
    public class InteractionIMToolbarViewModel : IInteractionIMToolbarViewModel, IButtonStyle, System.ComponentModel.INotifyPropertyChanged
    {
        readonly IUnityContainer container;

        private readonly ICommandManager commandManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionIMToolbarViewModel"/> class.
        /// </summary>
        public InteractionIMToolbarViewModel(ILogger log, IUnityContainer container, ICommandManager commandManager)
        {
            this.container = container;

            // The logger is scoped to this class name.
            this.log = log.CreateChildLogger("InteractionIMToolbarViewModel");
            log.Debug("InteractionIMToolbarViewModel()");

            // Both chains are looked up once, at construction, by their registered names.
            ReleaseIMCommand = commandManager.GetChainOfCommandByName("InteractionIMReleaseIM");
            CloseInteractionCommand = commandManager.GetChainOfCommandByName("InteractionIMClose");
        }

        readonly ILogger log;

        private IInteractionIM interactionIM;

        /// <summary>
        /// Gets or sets the IM interaction.
        /// </summary>
        /// <value>The IM interaction.</value>
        public IInteractionIM Interaction
        {
            get
            {
                return interactionIM;
            }
            set
            {
                // Notifies only on a real change, so setting the same interaction again raises no
                // event.
                if (interactionIM != value)
                {
                    interactionIM = value;

                    OnPropertyChanged("Interaction");
                }
            }
        }

        /// <summary>
        /// Gets the release IM command.
        /// </summary>
        /// <value>The release IM command.</value>
        public IChainOfCommand ReleaseIMCommand { get; private set; }

        /// <summary>
        /// Gets the close interaction command.
        /// </summary>
        /// <value>The close interaction command.</value>
        public ICommand CloseInteractionCommand { get; private set; }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        public void Load()
        {
        }

        /// <summary>
        /// Unloads this instance.
        /// </summary>
        public void Unload()
        {
        }

        private ButtonStyle buttonStyle;

        /// <summary>
        /// Gets or sets the button style.
        /// </summary>
        /// <value>The button style.</value>
        public ButtonStyle ButtonStyle
        {
            get { return buttonStyle; }
            set
            {
                // Same rule as Interaction: no notification when the style is unchanged.
                if (buttonStyle != value)
                {
                    buttonStyle = value;
                    OnPropertyChanged("ButtonStyle");
                }
            }
        }

        #region INotifyPropertyChanged Members


        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, no event arguments are created.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
