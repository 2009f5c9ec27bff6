/*
 * Backs the SIP endpoint video control by holding the current voice interaction and locating the
 * SIPEndpoint that serves it. Setting Interaction stores the value and asks the
 * ISIPEndpointCommunication resolved from the Unity container for the matching endpoint. It then
 * raises change notifications. Reading SipEndpoint repeats that lookup for as long as no endpoint
 * has been found. Changes reach bindings through INotifyPropertyChanged, and ButtonStyle is a
 * plain notifying property.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using SIPEndpointSDKApplication;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.SIPEndpointCommunication;
using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels;
using Torravan.Desktop.Modules.SIPEndpointCommunication.SoundControl;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.VideoControl
{
    public class SIPEndpointVideoViewModel : ISIPEndpointVideoViewModel, INotifyPropertyChanged
    {
        // The data we get from the Interaction
        private IInteractionVoice interactionVoice;


        private readonly ILogger log;

        private readonly IEventAggregator eventAggregator;
        private readonly IUnityContainer container;

        private SIPEndpoint sipEndpoint;



        public SIPEndpointVideoViewModel(
            IUnityContainer container,
            IEventAggregator eventAggregator,
            ILogger log)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            // Messages go to a child logger named after this class, but the debug check reads the
            // logger passed in, not the child.
            this.log = log.CreateChildLogger("SIPEndpointVideoViewModel");
            if (log.IsDebugEnabled)
                this.log.Debug("SIPEndpointVideoViewModel()");


        }

        /// <summary>
        /// The reference to the current interaction
        /// </summary>
        public IInteractionVoice Interaction
        {
            get
            {
                return interactionVoice;
            }
            set
            {
                // Assigning the same reference again does nothing: no lookup runs and no
                // notification is raised.
                if (interactionVoice != value)
                {
                    interactionVoice = value;

                    // The lookup runs before the Interaction notification, so listeners already
                    // see the matching endpoint. When an endpoint is found, a SipEndpoint
                    // notification fires first. When none is found, the field becomes null with no
                    // SipEndpoint notification.
                    FindSIPEndpoint();

                    OnPropertyChanged("Interaction");

                }
            }
        }

        public SIPEndpoint SipEndpoint
        {
            get
            {
                // While the field is null, every read queries ISIPEndpointCommunication again and
                // can raise a SipEndpoint notification from inside the getter.
                if (sipEndpoint == null)
                    FindSIPEndpoint();
                return sipEndpoint;
            }
            set
            {
                // The setter notifies every time, even when the same endpoint is assigned again.
                sipEndpoint = value;
                OnPropertyChanged("SipEndpoint");
            }
        }

        private void FindSIPEndpoint()
        {
            // Each lookup resolves the service from the container instead of keeping a reference.
            // The current interaction is passed as it stands, even when it is null.
            ISIPEndpointCommunication sipEndpointCommunication = container.Resolve<ISIPEndpointCommunication>();
            sipEndpoint = sipEndpointCommunication.FindSIPEndpoint(interactionVoice);
            if (sipEndpoint != null)
                OnPropertyChanged("SipEndpoint");
        }


        /// <summary>
        ///     Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Notifies listeners about property change
        /// </summary>
        /// <param name="propertyName">Name of property</param>
        private void OnPropertyChanged(
            string propertyName)
        {
            // Copying the delegate to a local keeps a handler that unsubscribes between the null
            // check and the call from causing a null reference.
            var handlers = PropertyChanged;
            if (handlers != null)
            {
                handlers(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private ButtonStyle buttonStyle;

        public ButtonStyle ButtonStyle
        {
            get
            {
                return buttonStyle;
            }
            set
            {
                // Only a different ButtonStyle raises a notification.
                if (buttonStyle != value)
                {
                    buttonStyle = value;
                    OnPropertyChanged("ButtonStyle");
                }
            }
        }
    }
}
