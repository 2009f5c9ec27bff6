
/*
 * Declares a history menu view that accepts its sort index.
 */
namespace Torravan.Desktop.Modules.Contacts.HistoryMenu
{
    public interface IHistoryMenuView
    {

        void SetSortIndex(int iSortIndex);
    }
}
