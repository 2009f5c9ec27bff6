/*
 * Four display modes: ListView 0, GridView 1, CardView 2, TreeView 3.
 */
namespace Torravan.Desktop.Modules.Contacts
{
    public enum ModeListView
    {
        ListView,
        GridView,
        CardView,
        TreeView
    }
}
