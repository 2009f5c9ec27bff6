/*
 * Holds two observable lists of case data for a view to bind, plus a read-only flag, and raises
 * PropertyChanged whenever any of them is assigned so bound controls re-read them. Validity
 * checking goes to the injected helper, which gets both lists together. Unload empties and drops
 * the lists. After that, IsCaseDataListValid reports true because the main list is null. Each
 * instance also gets a sequential Id from a static counter guarded by a lock.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;

namespace Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView
{
    public class GenericDataViewModel : IGenericDataViewModel, INotifyPropertyChanged
    {
        public GenericDataViewModel(ICaseDataHelper caseDataHelper)
        {
            // Both lists start empty rather than null, so bindings and the validity check have a
            // collection to work with until Unload runs.
            ListOfCaseData = new ObservableCollection<CaseData>();
            ListOfAdditionalCaseData = new ObservableCollection<CaseData>();

            this.caseDataHelper = caseDataHelper;
        }

        private ICaseDataHelper caseDataHelper;


        #region IGernericDataViewModel Members

        public IList<CaseData> ListOfCaseData
        {
            get
            {
                return _ListOfCaseData;
            }
            set
            {
                _ListOfCaseData = value;

                // Raised on every assignment, even when the same instance or null is assigned.
                OnPropertyChanged("ListOfCaseData");
            }
        }
        private IList<CaseData> _ListOfCaseData;
        
        public IList<CaseData> ListOfAdditionalCaseData
        {
            get 
            {
                return _ListOfAdditionalCaseData;
            }
            set 
            {
                _ListOfAdditionalCaseData = value;

                OnPropertyChanged("ListOfAdditionalCaseData");
            }
        }
        private IList<CaseData> _ListOfAdditionalCaseData;
		
		public bool ReadOnly
        {
            get { return _ReadOnly; }
            set
            {
                _ReadOnly = value;
                
                OnPropertyChanged("ReadOnly");
			}
		}
        /// <summary>
        /// Defaults to true, so a new instance stays read-only until a caller sets this to false.
        /// </summary>
        private bool _ReadOnly = true;


        /// <summary>
        /// Raises the notification without replacing the list, which makes bindings read it again.
        /// </summary>
        public void RefreshListOfCaseData()
        {
            OnPropertyChanged("ListOfCaseData");
        }
        #endregion

        #region ISavable Members

        public void Load()
        {
        }

        #endregion

        #region IEmailCaseDataViewModel Members

        public void SaveUpdateCaseData(CaseData caseData)
        {
        }

        public void AddAdditionalCaseData(CaseData caseData)
        {
        }

        public void RemoveAdditionalCaseData(CaseData caseData)
        {
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IUnloadable Members

        /// <summary>
        /// Each list is cleared before it is nulled, so any other holder of the same collection
        /// sees it emptied too. Setting the property to null raises PropertyChanged so bindings let
        /// go of the old list.
        /// </summary>
        public void Unload()
        {
            if (this.ListOfCaseData != null)
            {
                this.ListOfCaseData.Clear();
                this.ListOfCaseData = null;
            }

            if (this.ListOfAdditionalCaseData != null)
            {
                this.ListOfAdditionalCaseData.Clear();
                this.ListOfAdditionalCaseData = null;
            }
        }
        #endregion

        #region Additional computing


        public void SetEditableCurrentValue(CaseData caseData, object value)
        {
        }
        
        /// <summary>
        /// The increment runs under a lock, so instances built on different threads never get the
        /// same number. The first instance gets 0, the next 1, and so on.
        /// </summary>
        private static int GetUniqueId()
        {
            int result;
            lock (idNumLock)
            {
                result = idNum++;
            }
            return result;
        }
        private static int idNum = 0;
        private static object idNumLock = new object();

        public int Id { get { return id; } }
        /// <summary>
        /// The field initializer runs once per construction, so Id stays fixed for the life of the
        /// instance.
        /// </summary>
        private int id = GetUniqueId();

        /// <summary>
        /// Returns true when the main list is null, for example after Unload. Otherwise the helper
        /// decides, getting an array of the main list and then the additional list, even if the
        /// additional one is null.
        /// </summary>
        public bool IsCaseDataListValid()
	    {
            if(null != this.ListOfCaseData)
            {
		        if(!caseDataHelper.IsCaseDataListValid(new[]{this.ListOfCaseData, this.ListOfAdditionalCaseData}))
                {
                    return false;
                }
            }
            return true;
	    }
	    
	    public void DiscardEditedValues()
        {
	    }
        #endregion
    }
}
