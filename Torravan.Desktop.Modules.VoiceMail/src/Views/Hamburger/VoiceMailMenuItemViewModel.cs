/*
 * Backs one voice mail menu entry with bindable properties and raises PropertyChanged whenever a
 * notifying setter stores a new value. Initialize subscribes to the shared LanguageContext, so a
 * culture or dictionary switch re-announces Header, and Release removes that subscription. Calls
 * should be paired, because while subscribed the singleton's event keeps this object reachable.
 * Setting HeaderKey also announces Header, so bindings re-read the header whenever its key
 * changes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.VoiceMail.Model;

namespace Torravan.Desktop.Modules.VoiceMail.Views.Hamburger
{
    public class VoiceMailMenuItemViewModel : IVoiceMailMenuItemViewModel, INotifyPropertyChanged
    {
        private VoiceMailBox mailBox;
        private object icon;
        private object header;
        private string headerKey;
        private string voiceMailViewName;

        public VoiceMailMenuItemViewModel()
        {
        }

        public VoiceMailBox AssociatedMailBox
        {
            get
            {
                return mailBox;
            }
            set
            {
                if (mailBox != value)
                {
                    mailBox = value;
                }
            }
        }

        public object Icon
        {
            get
            {
                return icon;
            }
            set
            {
                // For object values, != compares references, so an equal but distinct instance
                // still counts as a change and raises the event.
                if (icon != value)
                {
                    icon = value;
                    OnPropertyChanged("Icon");
                }
            }
        }

        public object Header
        {
            get
            {
                return header;
            }
            set
            {
                if (header != value)
                {
                    header = value;
                    OnPropertyChanged("Header");
                }
            }
        }

        public string HeaderKey
        {
            get
            {
                return headerKey;
            }
            set
            {
                if (headerKey != value)
                {
                    headerKey = value;
                    OnPropertyChanged("HeaderKey");
                    // Header is announced as well, so anything bound to Header re-reads it after
                    // the key changes.
                    OnPropertyChanged("Header");
                }
            }
        }

        public string VoiceMailViewName
        {
            get
            {
                return voiceMailViewName;
            }
            set
            {
                if (voiceMailViewName != value)
                {
                    voiceMailViewName = value;
                    OnPropertyChanged("VoiceMailViewName");
                }
            }
        }

        public void Initialize()
        {
            LanguageContext.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
        }

        public void Release()
        {
            // Removing a new delegate works because delegates compare equal by target and method,
            // so this undoes the subscription added in Initialize.
            LanguageContext.Instance.PropertyChanged -= new PropertyChangedEventHandler(Instance_PropertyChanged);
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged; 
        
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Culture and Dictionary changes of the language context re-announce Header;
            // other property names are ignored.
            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
                OnPropertyChanged("Header");
        }
        #endregion
    }
}
