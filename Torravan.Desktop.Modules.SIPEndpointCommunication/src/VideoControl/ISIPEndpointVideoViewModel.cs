/*
 * Declares what the video control's view model exposes: the voice interaction it is bound to and
 * the SIP endpoint found for that interaction, alongside the button style inherited from
 * IButtonStyle.
 */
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
    /// <summary>
    /// Same members as ISIPEndpointSoundViewModel. SipEndpoint is read-only here, although
    /// SIPEndpointVideoViewModel adds a setter and looks the endpoint up on first read.
    /// </summary>
    public interface ISIPEndpointVideoViewModel : IButtonStyle
    {
        /// <summary>
        /// In SIPEndpointVideoViewModel, assigning a different interaction reruns the endpoint
        /// lookup before raising the Interaction notification.
        /// </summary>
        IInteractionVoice Interaction { get; set; }
        /// <summary>
        /// Null while ISIPEndpointCommunication finds no endpoint for the current interaction.
        /// </summary>
        SIPEndpoint SipEndpoint { get; }
    }
}
