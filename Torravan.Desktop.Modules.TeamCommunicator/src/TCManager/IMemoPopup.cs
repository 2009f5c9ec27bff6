using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.TeamCommunicator.TCManager
{
    public interface IMemoPopup
    {
        // This property represents the popup itself.
        Popup Popup { get; set; }

        // This property represents the window where appears the popup.
        Window Parent { get; set; }
		
		 // This property represents the control where the popup will appears. 
        Control ControlOpenPopup { get; set; }

        // This property represents the old position of the control with is open
        // the popup.
        Point OldPosition { get; set; }

        // This property indicates if OldPosition is initialized or not.
        bool OldPositionInitialized { get; set; }

        /// <summary>
        /// Key under which IGestPopup stores this memo; it should match the caseUID passed to
        /// AddMemoPopup.
        /// </summary>
        string caseUID { get; set; }
    }
}
