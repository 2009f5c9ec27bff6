/*
 * Holds an action object, its parameter array and a string-keyed map of extra data. It implements
 * INotifyPropertyChanged, but the three properties are auto-implemented, so setting them raises
 * nothing. Listeners are notified only when OnPropertyChanged is called, for example by a
 * subclass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Windows.Event
{
    public class GenericAction : INotifyPropertyChanged
    {
        #region Constructor

        public GenericAction()
        {
        }

        #endregion Constructor

        #region Private methods

        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        #endregion Private methods

        #region Public properties

        public object Action { get; set; }

        public object[] Parameters { get; set; }

        public IDictionary<string, object> ExtendedInformation { get; set; }

        #endregion Public properties
        #region Destructors
        ~GenericAction()
        {
        }
        #endregion Destructors
        #region INotifyPropertyChanged Members


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so a listener that unsubscribes between the null
        /// check and the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion INotifyPropertyChanged Members



    }
}
