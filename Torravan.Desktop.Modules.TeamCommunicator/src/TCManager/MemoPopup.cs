/*
 * Stores one case's popup state: the Popup, its parent window, the control that last opened it, a
 * saved position with a set flag, and the case UID.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Torravan.Desktop.Modules.TeamCommunicator.TCManager
{

    public class MemoPopup : IMemoPopup
    {

        #region property

        public Popup Popup { get; set; }

        public Window Parent { get; set; }

        public Control ControlOpenPopup { get; set; }

        public Point OldPosition { get; set; }

        public Boolean OldPositionInitialized { get; set; }

        public string caseUID { get; set; }

        #endregion
    }

}
