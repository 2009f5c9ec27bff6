/*
 * Holds a case's main bundle for its view. Every assignment raises PropertyChanged for
 * "MainBundle", even when the same bundle is set again, so bound views refresh.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    /// <summary>
    /// The main bundle of a case, shown by the main bundle view.
    /// </summary>
    internal class MainBundleViewModel : IMainBundleViewModel, INotifyPropertyChanged
    {
        private IInteractionsBundle mainBundle;

        public IInteractionsBundle MainBundle
        {
            get { return mainBundle; }
            set
            {
                mainBundle = value;
                // The handler is copied first so that a subscriber leaving between the null check
                // and the call cannot cause a null call.
                var handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs("MainBundle"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
