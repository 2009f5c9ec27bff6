/*
 * Menu item control that holds a SIP endpoint. Its mute buttons flip that endpoint's speaker and
 * microphone mute flags. Its volume tooltips are fetched from the current language dictionary.
 * Both click handlers do nothing while no endpoint is set.
 */
using System.ComponentModel;
using System.Windows;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.SoundControl
{
    /// <summary>
    /// Interaction logic for SoundControl.xaml
    /// </summary>
    public partial class SoundControl : System.Windows.Controls.MenuItem, System.ComponentModel.INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private SIPEndpoint sipEndpoint;

        public SoundControl()
        {
            InitializeComponent();
        }

        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        public SIPEndpoint SipEndpoint
        {
            get
            {
                return sipEndpoint;
            }
            set
            {
                sipEndpoint = value;
                // Raised on every assignment, even when the same endpoint is set again.
                OnPropertyChanged("SipEndpoint");
            } 
        }

        private void ButtonMuteSpeaker_Click(object sender, RoutedEventArgs e)
        {
            if (sipEndpoint != null)
            {
                // Reads and writes back the inverse, so each click alternates speaker mute.
                bool currentSpeakerMuteState = sipEndpoint.IsSpeakerMuted;
                sipEndpoint.IsSpeakerMuted = !currentSpeakerMuteState;
            }
        }

        private void ButtonMuteMicrophone_Click(object sender, RoutedEventArgs e)
        {
            if (sipEndpoint != null)
            {
                bool currentMicrophoneMuteState = sipEndpoint.IsMicrophoneMuted;
                sipEndpoint.IsMicrophoneMuted = !currentMicrophoneMuteState;
            }
        }

        public string ToolTipVolumeMicrophone
        {
            get
            {
                // Translated on each read, so the text follows the current language; the English
                // string is passed as the default value.
                return (string)LanguageDictionary.Current.Translate("SIPEndpoint.VolumeMicrophone", "ToolTip", "Set the volume for the microphone", typeof(string));
            }
        }

        public string ToolTipVolumeSpeaker
        {
            get
            {
                return (string)LanguageDictionary.Current.Translate("SIPEndpoint.VolumeSpeaker", "ToolTip", "Set the volume for the speaker", typeof(string));
            }
        }
    }
}
