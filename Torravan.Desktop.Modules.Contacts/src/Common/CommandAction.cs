/*
 * Holds a command's group, identifier, display text and field length, which Init fills in one
 * call. The properties are auto-implemented, so setting them raises no PropertyChanged; only
 * OnPropertyChanged does.
 */
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.Common
{

    public class CommandAction : ICommandAction, INotifyPropertyChanged
    {
        #region METHODS
        public string GroupeName { get; set; }
        public string CommandID { get; set; }
        public string CommandDisplay { get; set; }
        public int CommandFieldMaxLength { get; set; }

        public void Init(string nameGroup, string commandId, string commandDisplay, int commandFieldMaxLength)
        {
            GroupeName = nameGroup;
            CommandID = commandId;
            CommandDisplay = commandDisplay;
            CommandFieldMaxLength = commandFieldMaxLength;
        }
        #endregion METHODS

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate if a subscriber detaches in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
