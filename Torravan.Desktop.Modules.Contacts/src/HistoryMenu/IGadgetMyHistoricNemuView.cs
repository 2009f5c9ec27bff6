/*
 * Declares a history menu gadget that accepts its sort index.
 */
namespace Torravan.Desktop.Modules.Contacts.HistoryMenu
{
    public interface IGadgetMyHistoricNemuView
    {
        void SetSortIndex(int iSortIndex);
    }
}
