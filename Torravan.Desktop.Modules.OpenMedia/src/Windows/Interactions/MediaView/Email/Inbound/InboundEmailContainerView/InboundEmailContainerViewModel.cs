/*
 * A view model that holds the inbound email interaction shown by the container view and raises
 * PropertyChanged for Interaction whenever that reference changes.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound.InboundEmailContainerView
{
    class InboundEmailContainerViewModel : IInboundEmailContainerViewModel,INotifyPropertyChanged
    {
        private readonly ILogger log;
        private IInteractionInboundEmail interaction;

        #region Constructors and Destructors

        public InboundEmailContainerViewModel(ILogger log)
        {
            this.log = log.CreateChildLogger("InboundEmailContainerViewModel");
            this.log.Debug("InboundEmailContainerViewModel()");
        }

        ~InboundEmailContainerViewModel()
        {
        }

        #endregion

        #region Public Properties

        public IInteractionInboundEmail Interaction
        {
            get { return interaction; }
            set
            {
                // On interface types, != compares references, so assigning the same object again
                // raises no event; for example, setting null twice raises Interaction only once.
                if (interaction != value)
                {
                    interaction = value;
                    OnPropertyChanged("Interaction");
                }
            }
        }

        #endregion

        #region Implemented Interfaces

        public void Load()
        {
        }

        /// <summary>
        /// Clears the interaction, which raises PropertyChanged for Interaction only if one was
        /// set.
        /// </summary>
        public  void Unload()
        {
            Interaction = null;
        }

        #endregion
        #region INotifyPropertyChanged interface

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached; otherwise passes the property name unchanged
        /// to each subscriber.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
    }
}
