/*
 * Holds the emoticon list and alert section the emoticon view binds to. Assigning a different
 * collection instance to Emoticons raises PropertyChanged so bindings pick up the new list, while
 * changes inside a collection are reported by ObservableCollection itself.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Logging;

using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Emoticons
{
    public class EmoticonsViewModel : IEmoticonsViewModel, INotifyPropertyChanged
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private IConfigurationService configurationService;

        private IEmoticonManager emoticonManager;

        public EmoticonsViewModel(IUnityContainer container, ILogger log)
        {
            this.container = container;
            // Starts empty, which makes the manager log configuration problems without publishing
            // alerts until a section is assigned.
            AlertSection = "";
            this.log = log.CreateChildLogger("EmoticonsViewModel");
            this.log.Debug("EmoticonsViewModel()");
            configurationService = container.Resolve<IConfigurationService>();
            // Starts with an empty list so bindings have a collection before the first load.
            Emoticons = new ObservableCollection<IEmoticon>();
        }

        #region event OnPropertychanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion event OnPropertychanged

        #region Properties
        private ObservableCollection<IEmoticon> emoticons;

        public ObservableCollection<IEmoticon> Emoticons
        {
            get
            {
                return emoticons;
            }

            set
            {
                // Compares references, so assigning the same cached instance again raises no
                // notification.
                if (emoticons != value)
                {
                    emoticons = value;
                    OnPropertyChanged("Emoticons");
                }
            }
        }
        public string AlertSection { get; set; }
        #endregion Properties
    }
}
