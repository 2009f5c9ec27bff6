/*
 * Backs a dialog that sets a forwarding destination on a media channel. The bound MediaVoice
 * supplies the channel and the localized Label, and Destination holds the target the user types.
 * Both commands act on the hosting window, which is passed in as the command parameter. Apply
 * shows a wait cursor, calls SetForward on the media with Destination, and closes the window only
 * when that call returns true; Cancel just closes the window. MediaVoice has to be set before
 * Apply runs, because the apply handler reads it without a check.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Microsoft.Practices.Composite.Wpf.Commands;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus.Forward
{
    internal class ForwardViewModel : IForwardViewModel, INotifyPropertyChanged
    {
        private DelegateCommand<object> applyCommand;
        private DelegateCommand<object> cancelCommand;
        private string destinationValue;
        private Torravan.Desktop.Modules.Core.Model.Agents.IMedia media;

        /// <summary>
        /// Both commands are created once here and are exposed only through read-only properties,
        /// so bindings always receive the same command instances.
        /// </summary>
        public ForwardViewModel()
        {
            applyCommand = new DelegateCommand<object>(ApplyCommandHandler);
            cancelCommand = new DelegateCommand<object>(CancelCommandHandler);
        }

        #region IForwardViewModel Members

        public string Destination
        {
            set
            {
                // Destination is raised only on a real change, so setting the same text twice
                // produces one notification.
                if (destinationValue != value)
                {
                    destinationValue = value;
                    OnPropertyChanged("Destination");
                }
            }
            get { return destinationValue; }
        }

        public IMedia MediaVoice
        {
            set
            {
                // A null value is ignored, so once a media is set it can be replaced but not
                // cleared. Label is raised as well because its text is built from the media's
                // name.
                if (media != value && value != null)
                {
                    media = value;
                    OnPropertyChanged("MediaVoice");
                    OnPropertyChanged("Label");
                }
            }
            get
            {
                return media;
            }
        }

        public DelegateCommand<object> CancelCommand
        {
            get { return cancelCommand; }
        }

        public DelegateCommand<object> ApplyCommand
        {
            get { return applyCommand; }
        }

        public string Label
        {
            get
            {
                // Without a media there is no name to format into the localized text, so the label
                // is an empty string.
                if (MediaVoice != null)
                {
                    return Infrastructure.Extensions.TranslateFormat(Tomers.WPF.Localization.LanguageDictionary.Current, "Windows.Forward.TextBlock", "Text", MediaVoice.Name);
                }

                return "";
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void ApplyCommandHandler(object parameter)
        {
            // Any parameter that is not a Window leaves the cursor and the window alone, but
            // SetForward still runs.
            var window = parameter as Window;
            if (window != null)
            {
                window.Cursor = System.Windows.Input.Cursors.Wait;
            }

            // On a false result the window stays open and Destination keeps the value that was
            // entered.
            if (MediaVoice.SetForward(Destination))
            {
                if (window != null)
                {
                    window.Cursor = System.Windows.Input.Cursors.Arrow;
                    window.Close();
                }
            }

            // This line restores the arrow cursor on the failure path, where the window is still
            // open.
            if (window != null) window.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void CancelCommandHandler(object parameter)
        {
            var window = parameter as Window;
            if (window != null)
            {
                window.Close();
            }
        }
    }
}
