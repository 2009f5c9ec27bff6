/*
 * A view model for the calendar dialog. It holds the Context and SubRoom values the view passes
 * in, and a Text property that notifies bindings when it changes.
 */
using System;
using System.ComponentModel;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.Contacts.CalendarWindow
{
    public class CalendarWindowViewModel : ICalendarWindowViewModel, ISubRoom, INotifyPropertyChanged
    {
        #region Implementation ISubRoom

        /// <summary>
        /// Set by the view's Create method from its own Context.
        /// </summary>
        public Object Context 
        { 
            get; 
            set; 
        }

        public String SubRoom
        {
            get;
            set;
        }
        #endregion 

        private string text = "";
        public CalendarWindowViewModel()
        {
        }

        /// <summary>
        /// Starts as an empty string and notifies only when the new value differs.
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                if (text != value)
                {
                    text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
