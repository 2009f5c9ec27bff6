/*
 * View model contract for the sound control. It carries the voice interaction being shown and the
 * SIPEndpoint serving it, plus the button style it takes from IButtonStyle.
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

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.SoundControl
{
    public interface ISIPEndpointSoundViewModel : IButtonStyle
    {
        IInteractionVoice Interaction { get; set; }
        /// <summary>
        /// There is no setter in the contract, so consumers can read the endpoint but cannot assign
        /// it.
        /// </summary>
        SIPEndpoint SipEndpoint { get; }
    }
}
