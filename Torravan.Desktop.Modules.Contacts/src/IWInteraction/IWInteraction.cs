/*
 * An interaction record that holds an id, summary and source settings, and an ordered list of data
 * rows. AddDataInteraction resolves each row from the Unity container, fills it through Init and
 * appends it, so the rows' concrete type comes from container registration. Clone builds a second
 * instance by copying public read/write properties through reflection and then rebuilding the row
 * list through AddDataInteraction on the copy.
 */
using System;
using Microsoft.Practices.Unity;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Torravan.Platform.Commons.Collections;
using System.Reflection;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Desktop.Modules.Contacts.IWInteraction
{
    public class IWInteraction : IIWInteraction, INotifyPropertyChanged
    {
        public IWInteraction(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// ReadOnly only affects property grids; the setter still works and Clone copies Id through
        /// it.
        /// </summary>
        [ReadOnly(true)]
        public virtual string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public ObservableCollection<IDataInteraction> ListDataInteraction
        {
            get { return listDataInteraction; }
        }

        public bool isSummary { get; set; }

        public int contactIndex { get; set; }

        public DataSourceType dataSourceType { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
          {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #region members
        private IUnityContainer container;
        private string id;
        /// <summary>
        /// Created once per instance and exposed through a getter only, so callers change it
        /// through the Add and Clear methods or the collection itself.
        /// </summary>
        protected ObservableCollection<IDataInteraction> listDataInteraction = new ObservableCollection<IDataInteraction>();
        #endregion

        #region functions

        /// <summary>
        /// Rows are appended in call order, and the returned row is the same object now held in the
        /// list.
        /// </summary>
        public IDataInteraction AddDataInteraction(string name, string value)
        {
            
            IDataInteraction dataInteraction = container.Resolve<IDataInteraction>();

            dataInteraction.Init(name, value);
           
            listDataInteraction.Add(dataInteraction);

            return dataInteraction;
        }

        public IDataInteraction AddDataInteraction(string name, KeyValueCollection keyValueCollection)
        {
            
            IDataInteraction dataInteraction = container.Resolve<IDataInteraction>();

            dataInteraction.Init(name, keyValueCollection);

            listDataInteraction.Add(dataInteraction);

            return dataInteraction;
        }

        public void ClearDataInteraction()
        {
            this.listDataInteraction.Clear();
        }

        /// <summary>
        /// The container must resolve IIWInteraction to exactly this runtime type, otherwise
        /// ArgumentException is thrown before any copying.
        /// </summary>
        public IIWInteraction Clone()
        {
            IIWInteraction destination = container.Resolve<IIWInteraction>();

            if (destination == null)
                throw new ArgumentNullException("destination");

            if (destination.GetType() != this.GetType())
                throw new ArgumentException("Type mismatch");

            // Iterate the Property of the source instance and  
            // copy the value to the destination.  

            foreach (PropertyInfo pi in this.GetType().GetProperties())
            {
                // Only properties with both getter and setter are copied, so ListDataInteraction
                // (getter only) is skipped here and the rows are rebuilt below instead.
                if (pi.CanRead && pi.CanWrite)
                    pi.SetValue(destination, pi.GetValue(this, null), null);
            }

            // Each copied row gets Name and Value, and the row's KeyValueCollection when it has
            // one; the collection itself is shared with the source row.
            foreach (var item in this.listDataInteraction)
            {
                IDataInteraction copy = destination.AddDataInteraction(item.Name, item.Value);
                if (item.KeyValueCollection != null)
                    copy.Init(item.Name, item.KeyValueCollection);
            }

            return destination;
        }
        #endregion
    }

    
}
