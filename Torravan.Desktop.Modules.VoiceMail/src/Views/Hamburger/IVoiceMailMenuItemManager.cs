/*
 * Contract for building voice mail menu items, optionally in a named region, and refreshing them.
 */
namespace Torravan.Desktop.Modules.VoiceMail.Views.Hamburger
{
    public interface IVoiceMailMenuItemManager
    {
        void Initialize();
        void InitializeWithRegion(string name);

        void CallMailBox(string mbName);
        void UpdateView();
    }
}
