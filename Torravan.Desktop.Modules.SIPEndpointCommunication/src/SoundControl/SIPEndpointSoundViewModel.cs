/*
 * View model that tracks one voice interaction and the SIP endpoint serving it, and carries the
 * toolbar button style. Assigning a different Interaction resolves the endpoint through the
 * container's ISIPEndpointCommunication service. That assignment then raises change notifications
 * for SipEndpoint and Interaction. Reading SipEndpoint while it is still null retries the lookup
 * lazily, so views may read it before or after the interaction is set.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.WPFCommon.Controls;


namespace Torravan.Desktop.Modules.SIPEndpointCommunication.SoundControl
{
    public class SIPEndpointSoundViewModel : ISIPEndpointSoundViewModel, IButtonStyle
    {
        private IInteractionVoice interactionVoice;
        private readonly ILogger log;
        private readonly IEventAggregator eventAggregator;
        private readonly IUnityContainer container;
        /// <summary>
        /// Cached endpoint; null means no lookup has found one yet, and the getter retries in that
        /// case.
        /// </summary>
        private SIPEndpoint sipEndpoint;

        private ButtonStyle buttonStyle;

        public SIPEndpointSoundViewModel(IUnityContainer container, IEventAggregator eventAggregator, ILogger log)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            this.log = log.CreateChildLogger("SIPEndpointSoundViewModel");
            if (log.IsDebugEnabled)
            {
                // Written only when debug logging is enabled on the logger passed in.
                this.log.Debug("SIPEndpointSoundViewModel()");
            }
        }

        public IInteractionVoice Interaction
        {
            get
            {
                return this.interactionVoice;
            }

            set
            {
                // Reference comparison: assigning the same interaction again skips both the lookup
                // and the notification.
                if (this.interactionVoice != value)
                {
                    this.interactionVoice = value;

                    // The lookup runs before the Interaction notification, so listeners already
                    // see the matching endpoint when Interaction changes.
                    FindSIPEndpoint();

                    this.OnPropertyChanged("Interaction");
                }
            }
        }

        public SIPEndpoint SipEndpoint
        {
            get
            {
                // Every read while the field is null resolves the service and searches again; a
                // successful lookup raises SipEndpoint from inside this getter.
                if (sipEndpoint == null)
                {
                    FindSIPEndpoint();
                }

                return sipEndpoint;
            }

            set
            {
                // Assigned directly, with no lookup and no equality check, so every assignment
                // raises SipEndpoint.
                sipEndpoint = value;
                this.OnPropertyChanged("SipEndpoint");
            }
        }

        /// <summary>
        /// Resolves the communication service on every call. A null result overwrites the field
        /// and raises SipEndpoint only when an endpoint was held before. A found endpoint always raises SipEndpoint.
        /// </summary>
        private void FindSIPEndpoint()
        {
            ISIPEndpointCommunication comm = container.Resolve<ISIPEndpointCommunication>();
            SIPEndpoint previous = sipEndpoint;
            sipEndpoint = comm.FindSIPEndpoint(interactionVoice);
            if (sipEndpoint != null || previous != null)
            {
                this.OnPropertyChanged("SipEndpoint");
            }
        }

        /// <summary>
        /// Gets and sets a value indicating whether the buttons should be displayed as icons with text captions.
        /// </summary>
        /// <value>Button display style.</value>
        public ButtonStyle ButtonStyle
        {
            get { return this.buttonStyle; }
            set
            {
                // Only an actual change stores the value and raises ButtonStyle.
                if (this.buttonStyle != value)
                {
                    this.buttonStyle = value;
                    this.OnPropertyChanged("ButtonStyle");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Skips raising when no handler is attached.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
