/*
 * Holds a primary flag and a description. Its explicit PropertyChanged accessors discard every
 * handler, so subscribing succeeds but no notification is ever delivered.
 */
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    public class AttibuteInfoPrimaryView : IAttibuteInfoPrimaryView, INotifyPropertyChanged
    {
        #region IAttibuteInfoPrimaryView Members
        public bool IsPrimary { get; set; }
        public string Description { get; set; }
        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Both accessors have empty bodies; no PropertyChanged event is raised.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { }
            remove { }
        }
        #endregion

    }
}
