/*
 * Holds one filter's settings (an attribute, an activation type of the typeFilter type, a
 * condition and an expression) as bindable properties. Each setter stores the value and then
 * raises PropertyChanged, so a bound view refreshes after every assignment, even when the value is
 * unchanged.
 */
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    public class FilterInteraction : IFilterInteraction, INotifyPropertyChanged
     {
        #region Clean example 
       
        private string inxAttribute;

        public string InxAttribute
        {
            get { return inxAttribute; }
            set
            {
                inxAttribute = value;
                OnPropertyChanged("InxAttribute");
            }
        }

        private typeFilter filterActivated;

        public typeFilter FilterActivated
        {
            get { return filterActivated; }
            set
            {
                filterActivated = value;
                OnPropertyChanged("FilterActivated");
            }
        }

        private string filterCondition;
        public string FilterCondition
        {
            get { return filterCondition; }
            set
            {
                filterCondition = value;
                OnPropertyChanged("FilterCondition");
            }
        }

        /// <summary>
        /// Backing storage for FilterExpression. It is a private auto-property rather than a plain
        /// field, so reads and writes go through its own generated accessors.
        /// </summary>
        private  string filterExpression { get; set; }

        public string FilterExpression
        {
            get { return filterExpression; }
            set
            {
                filterExpression = value;
                OnPropertyChanged("FilterExpression");
            }
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes any handlers with this object as sender. The name passed must match the public
        /// property name exactly, or listeners for that property won't refresh.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }}
