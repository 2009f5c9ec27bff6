/*
 * Declares a contact menu gadget that accepts its sort index.
 */
namespace Torravan.Desktop.Modules.Contacts.Gadget
{
    public interface IGadgetContactMenuView
    {
        void SetSortIndex(int iSortIndex);
    }
}
