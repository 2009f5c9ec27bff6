/*
 * Backs the dialog that cancels forwarding on a media object. MediaVoice holds that media, and
 * Label combines its forward target and name into a localized sentence; setting MediaVoice raises
 * change notifications for both. ApplyCommand calls CancelForward on the media and closes the
 * window passed as the command parameter. CancelCommand only closes that window; the view passes
 * itself as the parameter.
 */
using System.ComponentModel;
using System.Reflection;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Composite.Wpf.Commands;
using System.Windows;
using System.Windows.Input;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus.Forward
{
    internal class CancelForwardViewModel : ICancelForwardViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Both commands are built once in the constructor and returned by read-only properties, so
        /// bindings get the same instances each time.
        /// </summary>
        private DelegateCommand<object> applyCommand;
        private DelegateCommand<object> cancelCommand;

        private IMedia media;

        /// <summary>
        /// Initializes a new instance of the <see cref="CancelForwardViewModel" /> class.
        /// </summary>
        public CancelForwardViewModel()
        {
            applyCommand = new DelegateCommand<object>(ApplyCommandHandler);
            cancelCommand = new DelegateCommand<object>(CancelCommandHandler);
        }

        #region Implementation of ICancelForwardViewModel

        public IMedia MediaVoice
        {
            get
            {
                return media;
            }
            set
            {
                // Null is ignored, so once set the media can be replaced but not cleared;
                // assigning the same reference raises nothing. Label is notified too because it is
                // computed from the media.
                if (media != value && value != null)
                {
                    media = value;
                    OnPropertyChanged("MediaVoice");
                    OnPropertyChanged("Label");
                }
            }
        }

        public DelegateCommand<object> CancelCommand
        {
            get
            {
                return cancelCommand;
            }
        }

        public DelegateCommand<object> ApplyCommand
        {
            get
            {
                return applyCommand;
            }
        }

        public string Label
        {
            get
            {
                // With no media yet, the label is an empty string rather than a formatted
                // sentence.
                if (MediaVoice != null)
                {
                    return LanguageDictionary.Current.TranslateFormat("Windows.CancelForward.TextBlock", "Text", GetForward(MediaVoice), MediaVoice.Name);
                }

                return "";
            }
        }

        /// <summary>
        /// Reads a public property named Forward from the media's runtime type by reflection. It
        /// gives an empty string when no such property exists, and null when the value is null or
        /// not a string.
        /// </summary>
        private string GetForward(IMedia theMedia)
        {
            string forward = "";
            PropertyInfo info = theMedia.GetType().GetProperty("Forward");
            if (info != null)
            {
                forward = info.GetValue(theMedia, null) as string;
            }
            return forward;
        }

        #endregion

        #region IPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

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

        #region Private functions

        /// <summary>
        /// Apply cancel forward.
        /// </summary>
        /// <param name="parameter">param.</param>
        private void ApplyCommandHandler(object parameter)
        {

            // Any parameter that is not a Window still cancels forwarding, but no cursor changes
            // and nothing closes.
            Window thisWindow = parameter as Window;
            if (thisWindow != null)
            {
                // The wait cursor shows while CancelForward runs on this thread, and it is reset
                // before the window closes.
                thisWindow.Cursor = Cursors.Wait;
            }

            MediaVoice.CancelForward();

            if (thisWindow != null)
            {
                thisWindow.Cursor = Cursors.Arrow;

                // Close window
                thisWindow.Close();
            }
        }

        /// <summary>
        /// Execute Cancel funtionality handler
        /// </summary>
        /// <param name="parameter">parameter.</param>
        private void CancelCommandHandler(object parameter)
        {
            // Closes without touching the media.
            var theWindow = parameter as Window;
            if (theWindow != null)
            {
                theWindow.Close();
            }
        }

        #endregion
    }
}
