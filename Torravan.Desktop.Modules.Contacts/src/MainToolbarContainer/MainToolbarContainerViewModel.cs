namespace Torravan.Desktop.Modules.Contacts.MainToolbarContainer
{
    using System.ComponentModel;
    using Torravan.Desktop.Modules.Windows.Event;

    public class MainToolbarContainerViewModel : IMainToolbarContainerViewModel, ISubRoom, INotifyPropertyChanged
    {
        /// <summary>
        /// for toolbar
        /// get the orientation of the contact directory and contact information,default is false, vertical orientation
        /// </summary>
        private bool isContactDirectoryContactInformationHorizontal = false;

        private string subRoom;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainToolbarContainerViewModel"/> class.
        /// </summary>
        public MainToolbarContainerViewModel()
        {

        }

        #region Implementation of ITitlebarInfo

        public string Header
        {
            get
            {
                // The dictionary is fetched for the culture current at each read, so the title
                // follows a language switch on the next read.
                var dic = Tomers.WPF.Localization.LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);
                return dic.Translate("Contact.ContactContainerInGadget.HeaderGadgetWindowsContact", "String", "Contact", typeof(string)) as string;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        public object Context
        {
            get;
            set;
        }

        #region Implementation of ISubRoom

        /// <summary>
        /// Gets or sets the sub room.
        /// </summary>
        /// <value>The sub room.</value>
        public string SubRoom
        {
            get
            {
                return subRoom;
            }
            set
            {
                subRoom = value;
            }
        }

        /// <summary>
        /// is contact/directory and contact information orientation is horizontal
        /// </summary>
        public bool PanelOrientation
        {
            get
            {
                return this.isContactDirectoryContactInformationHorizontal;
            }
            set
            {
                // Only a real change raises PanelOrientation, so assigning the current value again
                // never triggers a relayout.
                if (this.isContactDirectoryContactInformationHorizontal != value)
                {
                    this.isContactDirectoryContactInformationHorizontal = value;
                    // Raised after the field is written so handlers reading PanelOrientation see
                    // the new value. The string must match the property name exactly or bindings
                    // will not refresh.
                    OnPropertyChanged("PanelOrientation");
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and nothing is raised.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
