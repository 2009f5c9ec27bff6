/*
 * Supplies the workplace view with the application core and a localized Header string. The header
 * is translated when the view model is constructed, and it is translated again whenever the
 * language context reports a change to Culture or Dictionary. Each time, PropertyChanged is raised
 * so that bindings pick up the new text.
 */
using System.Collections.Generic;
using Torravan.Desktop.WPFCommon;
using System.ComponentModel;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace
{
    class MyWorkplaceViewModel : IMyWorkplaceViewModel, INotifyPropertyChanged
    {

        #region Constructors

        public MyWorkplaceViewModel(IApplicationCore applicationViewModel)
        {
            ApplicationViewModel = applicationViewModel;

            // Subscribing to the singleton language context keeps Header in step with language
            // switches at run time.
            LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
            InitHeader();
        }
        #endregion

        #region IApplicationCore Members
        public IApplicationCore ApplicationViewModel { get; private set; }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string info)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));

            }
        }
        #endregion

        #endregion
        /// <summary>
        /// Other language-context properties leave the header unchanged.
        /// </summary>
        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToString() == "Culture" ||
                e.PropertyName.ToString() == "Dictionary")
            {
                InitHeader();
            }

        }

        #region Header
        private string header;
        private void InitHeader()
        {
            // The text comes from the "Text" entry of the MyWorkspace text block key in the
            // current dictionary.
            Header = LanguageDictionary.Current.Translate<string>("Windows.MyWorkplaceView.TextBlockMyWorkspace", "Text");
        }

        public string Header
        {
            get { return header; }
            // The setter is private, so only InitHeader changes the header, and every assignment
            // raises "Header".
            private set
            {
                header = value;
                OnPropertyChanged("Header");
            }
        }
        #endregion
    }
}
