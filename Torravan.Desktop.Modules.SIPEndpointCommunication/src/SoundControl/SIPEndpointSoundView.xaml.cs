/*
 * Toolbar view that binds a sound view model to one voice interaction and lets the user toggle SIP
 * microphone mute. Create must run after Context is set. It reads the "Interaction" entry from the
 * parameter dictionary and hides the view when that entry is missing. Otherwise it hands the
 * interaction to the model and unmutes microphone and speaker on the resolved endpoint. It then
 * applies the toolbar button style. Destroy removes the language subscription that Create adds, so
 * each Create needs one matching Destroy.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Microsoft.Practices.Composite.Regions;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.SoundControl
{
    public partial class SIPEndpointSoundView : UserControl, ISIPEndpointSoundView
    {
        private IInteractionVoice interactionVoice;

        public SIPEndpointSoundView(ISIPEndpointSoundViewModel viewModel)
        {
            // Model is backed by DataContext, so this assignment also makes the view model the
            // binding source for the XAML loaded next.
            Model = viewModel;
            this.InitializeComponent();
            // NaN width and height mean automatic sizing in WPF, so the view takes the size of its
            // content.
            this.Width = double.NaN;
            this.Height = double.NaN;
        }

        public IRegionManager RegionManager { get; set; }

        public object Context { get; set; }

        public void Create()
        {
            // Subscribe to language changes.
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;

            IDictionary<string, object> viewParameters = Context as IDictionary<string, object>;

            if (viewParameters != null)
            {
                // Any value that is not an IInteractionVoice becomes null through the as cast,
                // which collapses the view.
                interactionVoice = viewParameters.TryGetValue("Interaction")
                                                as IInteractionVoice;
                if (interactionVoice == null)
                {
                    this.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // Setting Interaction makes the view model look up the endpoint for this call,
                    // which is why SipEndpoint is read only after this line.
                    Model.Interaction = interactionVoice;
                    if (Model.SipEndpoint != null)
                    {
                        // Each interaction shown here starts with both microphone and speaker
                        // unmuted on its endpoint.
                        Model.SipEndpoint.IsMicrophoneMuted = false;
                        Model.SipEndpoint.IsSpeakerMuted = false;
                    }
                }

                // The cast throws if the model does not implement IButtonStyle; the style is
                // applied even when the view was just collapsed.
                IButtonStyle buttonStyle = (IButtonStyle)Model;
                HelperToolbarFramework.SetButtonStyle(viewParameters, buttonStyle);
            }
        }

        public void Destroy()
        {
            // Unsubscribe to language changes
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        public ISIPEndpointSoundViewModel Model
        {
            get { return this.DataContext as ISIPEndpointSoundViewModel; }
            set
            {
                this.DataContext = value;
            }

        }

        private void MySoundControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Reading Model.SipEndpoint may start an endpoint lookup if the model holds none yet;
            // a null result leaves the embedded control without an endpoint.
            mySoundControl.SipEndpoint = Model.SipEndpoint;
        }

        private void SplitButton_Click(object sender, RoutedEventArgs e)
        {
            // Clicking the split button flips microphone mute; with no endpoint the click does
            // nothing.
            if (Model.SipEndpoint != null)
            {
                bool currentMwuteState = Model.SipEndpoint.IsMicrophoneMuted;
                Model.SipEndpoint.IsMicrophoneMuted = !currentMwuteState;
            }
        }


        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This trick is needed to force the MagicImage to refresh its content.
            if (this.microphoneButtonImage.GetBindingExpression(MagicImage.ResourceKeyProperty) != null)
            {
                // Each binding expression is checked first because the image property may not be
                // bound, in which case GetBindingExpression returns null.
                this.microphoneButtonImage.GetBindingExpression(MagicImage.ResourceKeyProperty).UpdateTarget();
            }

            if (this.microphoneButtonImage.GetBindingExpression(MagicImage.SourceProperty) != null)
            {
                this.microphoneButtonImage.GetBindingExpression(MagicImage.SourceProperty).UpdateTarget();
            }
        }
    }
}
