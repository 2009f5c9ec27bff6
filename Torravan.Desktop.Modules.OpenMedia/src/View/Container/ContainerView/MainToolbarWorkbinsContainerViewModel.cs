/*
 * View model for a toolbar workbins container. It holds a header, an untyped context, a sub-room
 * string and a boolean orientation flag. It raises PropertyChanged only for Header and
 * PanelOrientation, so bindings to Context or SubRoom are not refreshed when those are set.
 */
namespace Torravan.Desktop.Modules.OpenMedia.View.Container.ContainerView
{
    using System.ComponentModel;
    using Torravan.Desktop.Infrastructure;
    using Tomers.WPF.Localization;

    /// <summary>
    /// Model view to bind the Permanent Toolbar
    /// </summary>
    internal class MainToolbarWorkbinsContainerViewModel : IMainToolbarWorkbinsContainerViewModel,
        INotifyPropertyChanged
    {
        private bool isContactDirectoryContactInformationHorizontal;
        private string header;
        private string subRoom;

        public MainToolbarWorkbinsContainerViewModel()
        {
        }

        public string Header
        {
            get
            {
                // An unset or empty header falls back to the localized text for the container
                // header key, looked up in the current language dictionary.
                if (string.IsNullOrEmpty(this.header))
                {
                    return LanguageDictionary.Current.TranslateFormat("Contacts.MainToolbarWorkbinsContainer.Header", "Header");
                }
                else
                {
                    return this.header;
                }
            }

            set
            {
                // The comparison uses the stored field, not the translated fallback; setting null
                // or empty clears a custom header and raises a change so bindings re-read the
                // fallback.
                if (value != this.header)
                {
                    this.header = value;
                    this.OnPropertyChanged("Header");
                }
            }
        }

        public object Context
        {
            get;
            set;
        }

        public string SubRoom
        {
            get
            {
                return this.subRoom;
            }

            set
            {
                this.subRoom = value;
            }
        }

        public bool PanelOrientation
        {
            get
            {
                return this.isContactDirectoryContactInformationHorizontal;
            }

            set
            {
                // Only a real change raises PropertyChanged, so assigning the same value again
                // does not refresh bindings.
                if (this.isContactDirectoryContactInformationHorizontal != value)
                {
                    this.isContactDirectoryContactInformationHorizontal = value;
                    this.OnPropertyChanged("PanelOrientation");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Subscribers are checked first because invoking an event with no handlers throws a
            // NullReferenceException.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
