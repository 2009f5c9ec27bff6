/*
 * Declares the model behind an emoticon picker: the observable emoticon collection and the alert
 * section it belongs to.
 */
using System.Collections.ObjectModel;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Emoticons
{
    public interface IEmoticonsViewModel
    {
        ObservableCollection<IEmoticon> Emoticons
        {
            get;
            set;
        }

        string AlertSection
        {
            get;
            set;
        }
    }
}
