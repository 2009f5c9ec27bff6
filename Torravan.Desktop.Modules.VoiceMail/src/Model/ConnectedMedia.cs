/*
 * Pairs a voice media object with a login flag, which the constructor always starts as false.
 */
using Torravan.Desktop.Modules.Voice.Model.Agents;

namespace Torravan.Desktop.Modules.VoiceMail.Model
{
    class ConnectedMedia
    {
        public IMediaVoice Media;
        public bool LoggedIn { get; set; }

        public ConnectedMedia(IMediaVoice m)
        {
            Media = m;
            LoggedIn = false;
        }
    }
}
