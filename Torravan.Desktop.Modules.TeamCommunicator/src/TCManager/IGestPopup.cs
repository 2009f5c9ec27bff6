/*
 * Declares a collection of IMemoPopup entries keyed by case UID, with lookup, add, remove and a
 * way to get one entry. It also has a settable CurrentCaseUID and Current properties that match
 * the popup, window, control and old-position fields of IMemoPopup.
 */
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.TeamCommunicator.TCManager
{
    public interface IGestPopup
    {
        IMemoPopup Lookup(string caseUID);
        IMemoPopup AddMemoPopup(string caseUID, Popup popup, Window parent, Control control);
        bool RemoveMemoPopup(string caseUID);
        IMemoPopup GetOneMemoPopup();

        string CurrentCaseUID { get; set; }
        Popup CurrentPopup { get; }
        Window CurrentParent { get; }
        Control CurrentControl { get; }
        Point CurrentOldPosition { get; }
        bool CurrentOldPositionInitialized { get; set; }
    }
}
