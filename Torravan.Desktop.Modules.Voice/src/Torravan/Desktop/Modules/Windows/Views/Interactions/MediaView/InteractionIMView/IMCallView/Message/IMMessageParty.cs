/*
 * Plain data holder pairing the display name of a message's sender with the sender's party type,
 * filled by the view model's converters.
 */
using Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message
{
    internal class IMMessageParty : IIMMessageParty
    {
        public string NickName {
            get;
            set;
        }

        public IMPartyType PartyType {
            get;
            set;
        }
    }

}
