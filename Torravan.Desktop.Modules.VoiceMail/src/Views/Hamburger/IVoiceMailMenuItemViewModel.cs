/*
 * Contract for a menu entry's view model: its header, icon, header key, target view name and
 * linked mailbox, with Initialize and Release bracketing its lifetime.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.VoiceMail.Model;

namespace Torravan.Desktop.Modules.VoiceMail.Views.Hamburger
{
    public interface IVoiceMailMenuItemViewModel
    {
        object Header { get; set; }
        object Icon { get; set; }

        string HeaderKey { get; set; }
        string VoiceMailViewName { get; set; }

        VoiceMailBox AssociatedMailBox { get; set; }

        void Initialize();
        void Release();
    }
}
