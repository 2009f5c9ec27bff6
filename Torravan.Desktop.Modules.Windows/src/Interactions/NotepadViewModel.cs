/*
 * View model behind the notepad panel that takes its text from the view. Reading Text calls the
 * RequestText event, which the view answers with the editor contents. Writing Text raises SetText
 * so that the view updates the editor. Assigning Interaction appends the interaction and case
 * identifiers to the current text. Load and Unload attach and detach a language-change handler
 * that refreshes the localized Header, so each Load should be paired with one Unload.
 */
using System;
using System.ComponentModel;
using Torravan.Desktop.Modules.Windows.Interactions;
using Tomers.WPF.Localization;
using System.Windows;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    class NotepadViewModel : INotepadViewModel, INotifyPropertyChanged
    {
        private IInteraction interaction;
        private object context;
        private string text = "";

        public NotepadViewModel()
        {
        }

        public IInteraction Interaction
        {
            get
            {
                return interaction;
            }
            set
            {
                if( interaction != value )
                {
                    interaction = value;
                    if( interaction != null )
                    {
                        // Appends rather than replaces. For example, text "abc" with InteractionId
                        // "I1" and CaseId "C1" becomes "abc\nInteractionId: I1\nContactId:C1",
                        // with the CaseId value written under the ContactId label. A null current
                        // text concatenates as empty.
                        string current = this.Text;
                        this.Text = current + "\nInteractionId: " + interaction.InteractionId + "\nContactId:" + interaction.CaseId;
                    }
                    OnPropertyChanged( "Interaction" );
                }
            }
        }

        public string Header
        {
            get
            {
                LanguageDictionary dic = LanguageDictionary.GetDictionary( LanguageContext.Instance.Culture );
                // Looked up in the current culture's dictionary on every read, so raising a Header
                // change notification is enough to relocalize it.
                return dic.Translate( "Windows.NotepadView.Header", "String", "Note", typeof( string ) ) as string;
            }
        }

        public string Text
        {
            get
            {
                // Null when no handler is attached, which is the case before the view's Create and
                // after its Destroy.
                if( RequestText == null )
                {
                    return null;
                }

                return RequestText();
            }
            set
            {
                // Compares against the editor's live text through the getter, so writing a value
                // the editor already shows does nothing and raises no notification.
                if( this.Text != value )
                {
                    this.text = value;
                    if( this.SetText != null )
                    {
                        // Pushes the value into the editor; the view writes null as an empty
                        // string.
                        this.SetText( value );
                    }

                    OnPropertyChanged( "Text" );
                }
            }
        }
        public event Func<string> RequestText;
        public event Action<string> SetText;

        public bool IsEnabled
        {
            get;
            private set;
        }

        public bool IsDirty
        {
            get;
            private set;
        }

        public bool IsReadOnly
        {
            get;
            set;
        }

        public object Context
        {
            get
            {
                return context;
            }

            set
            {
                if( context != value )
                {
                    context = value;
                    OnPropertyChanged( "Context" );
                }
            }
        }

        public void Load()
        {
            // Subscribes to the singleton LanguageContext, which keeps this model reachable until
            // Unload removes the handler.
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
        }

        public void Unload()
        {
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        public void Save( bool saveImmediately )
        {
        }

        public void Save( bool saveImmediately, UIElement control )
        {
        }

        void Instance_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            // Any property change on the language context is treated as a possible culture change
            // and refreshes Header.
            OnPropertyChanged( "Header" );
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged( string info )
        {
            if( PropertyChanged != null )
            {
                PropertyChanged( this, new PropertyChangedEventArgs( info ) );
            }
        }
    }
}
