/*
 * Toolbar view that ties a video view model to one voice interaction and lets the user start or
 * stop video on its SIP endpoint. Create is called after Context is set and reads the
 * "Interaction" entry, hiding the view when it is missing. Otherwise it passes the interaction to
 * the model, then applies the toolbar button style and enables the video button on the endpoint.
 * Create also subscribes to language changes so the start/stop image refreshes. Destroy removes
 * that subscription, so the two calls must be paired.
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
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.VideoControl
{
    /// <summary>
    /// Interaction logic for SipEndpointVideoView.xaml
    /// </summary>
    public partial class SIPEndpointVideoView : UserControl, ISIPEndpointVideoView
    {
        private IInteractionVoice interactionVoice;

        public SIPEndpointVideoView(ISIPEndpointVideoViewModel viewModel)
        {
            // Model is backed by DataContext, so this also makes the view model the binding source
            // for the XAML loaded next.
            Model = viewModel;
            this.InitializeComponent();
            // NaN width and height mean automatic sizing in WPF, so the view takes the size of its
            // content.
            this.Width = double.NaN;
            this.Height = double.NaN;
        }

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
                interactionVoice = viewParameters.TryGetValue("Interaction") as IInteractionVoice;
                if (interactionVoice == null)
                {
                    this.Visibility = Visibility.Collapsed;
                }
                else
                {
                    Model.Interaction = interactionVoice;
                }

                // The cast throws if the model does not implement IButtonStyle; the style is
                // applied even when the view was just collapsed.
                IButtonStyle buttonStyle = (IButtonStyle)Model;
                HelperToolbarFramework.SetButtonStyle(viewParameters, buttonStyle);
            }

            // Placed outside the dictionary check, so the video button is enabled on any endpoint
            // the model holds, even when Context carried no parameters.
            if (Model.SipEndpoint != null)
            {
                Model.SipEndpoint.IsVideoButtonEnabled = true;
            }
        }

        public void Destroy()
        {
            // Unsubscribe to language changes
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        public ISIPEndpointVideoViewModel Model
        {
            get { return this.DataContext as ISIPEndpointVideoViewModel; }
            set { this.DataContext = value; }
        }

        // This trick is done in order to be able to update the local control 
        // depending on language change 
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This trick is needed to force the MagicImage to refresh its content.
            if (this.videoStartStopButtonImage.GetBindingExpression(MagicImage.ResourceKeyProperty) != null)
            {
                // Each binding expression is checked first because the image property may not be
                // bound, in which case GetBindingExpression returns null.
                this.videoStartStopButtonImage.GetBindingExpression(MagicImage.ResourceKeyProperty).UpdateTarget();
            }
            
            if (this.videoStartStopButtonImage.GetBindingExpression(MagicImage.SourceProperty) != null)
            {
                this.videoStartStopButtonImage.GetBindingExpression(MagicImage.SourceProperty).UpdateTarget();
            }
        }

        private void VideoStartStopCommand_Click(object sender, RoutedEventArgs e)
        {
            // Flips video between started and stopped; with no endpoint the click does nothing.
            if (Model.SipEndpoint != null)
            {
                Model.SipEndpoint.IsVideoStarted = !Model.SipEndpoint.IsVideoStarted;
            }
        }
    }
}
