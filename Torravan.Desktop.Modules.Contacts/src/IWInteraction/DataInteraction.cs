/*
 * A named data row for an interaction that carries either a plain string value or a key-value
 * collection. IWInteraction creates it through the container and then fills it with one of the two
 * Init overloads.
 */
using System.ComponentModel;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.Contacts.IWInteraction
{
    public class DataInteraction : IDataInteraction, INotifyPropertyChanged
    {
        public DataInteraction()
        {
        }

        /// <summary>
        /// Each Init sets Name and only its own payload; the other payload keeps whatever it held
        /// before.
        /// </summary>
        public void Init(string name, string valueObject)
        {
            this.Name = name;
            this.Value = valueObject;
        }

        public void Init(string name, KeyValueCollection keyValueCollection)
        {
            this.Name = name;
            this.KeyValueCollection = keyValueCollection;
        }

        public string Name { get; set; }
        public string Value { get; set; }
        public KeyValueCollection KeyValueCollection { get; set; }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion

    }
}
