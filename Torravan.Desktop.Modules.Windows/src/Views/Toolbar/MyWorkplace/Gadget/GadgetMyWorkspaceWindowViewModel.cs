using Torravan.Desktop.Infrastructure;
using System.ComponentModel;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Gadget
{
    /// <summary>
    /// View model of the gadget my workspace window.
    /// </summary>
    internal class GadgetMyWorkspaceWindowViewModel : IGadgetMyWorkspaceWindowViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// gadget MyWorkSpace Window Controller
        /// </summary>
        private IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController;

        /// <summary>
        /// Initializes a new instance of the <see cref="GadgetMyWorkspaceWindowViewModel"/> class.
        /// </summary>
        /// <param name="gadgetMyWorkspaceWindowController">The gadget my work space window controller.</param>
        public GadgetMyWorkspaceWindowViewModel(IGadgetMyWorkspaceWindowController gadgetMyWorkspaceWindowController)
        {
            // The controller is used only by Close, to close this view by its ViewName.
            this.gadgetMyWorkspaceWindowController = gadgetMyWorkspaceWindowController;
        }

        #region Implementation of IGadgetMyWorkspaceWindowViewModel

        /// <summary>
        /// Gets the interaction work space label.
        /// </summary>
        /// <value>The interaction work space.</value>
        public string InteractionWorkspaceLabel
        {
            get
            {
                // The label is looked up in the current language dictionary on every read and is
                // never cached, so after a language switch a change notification is all that is
                // needed.
                return LanguageDictionary.Current.Translate<string>("Windows.Common.Text.InteractionWorkspace", "Text");
            }
        }

        public void Close()
        {
            // ViewName must be set before Close is called, because the controller gets it as the
            // view to close.
            gadgetMyWorkspaceWindowController.CloseView(ViewName);
        }

        #endregion

        #region Implementation of IView

        /// <summary>
        /// Gets or sets the name of the view.
        /// </summary>
        /// <value>The name of the view.</value>
        public string ViewName { get; set; }

        /// <summary>
        /// Gets or sets the window UID.
        /// </summary>
        /// <value>The window UID.</value>
        public string WindowUid { get; set; }

        /// <summary>
        /// Occurs when property changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IPropertyChanged

        /// <summary>
        /// Called when a property is changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        public void Initialize()
        {
            // Initialize and Release must be paired. The LanguageContext singleton holds this
            // handler, and so keeps this view model alive, until Release removes it.
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
            // The label is raised once straight away, so bindings pick it up in the current
            // language.
            OnPropertyChanged("InteractionWorkspaceLabel");
        }

        public void Release()
        {
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the language context, not only a culture switch, raises the
            // label again.
            OnPropertyChanged("InteractionWorkspaceLabel");
        }
    }
}
