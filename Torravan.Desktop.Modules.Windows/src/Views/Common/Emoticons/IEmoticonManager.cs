/*
 * Declares a provider of emoticons. RequestEmoticons takes an alert section, and the results
 * arrive through the EmoticonsLoaded event as an observable collection. Callers should therefore
 * subscribe before they request. SetBusinessAttributte changes the attribute used, and Release
 * ends its use.
 */
using System;
using System.Collections.ObjectModel;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Views.Common.Emoticons;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Emoticons
{
    public interface IEmoticonManager
    {
        event EventHandler<EventArgs<ObservableCollection<IEmoticon>>> EmoticonsLoaded;

        string Name
        {
            get;
            set;
        }

        void RequestEmoticons(string alertSection);
        void SetBusinessAttributte(string newBusinessAttribute);
        void Release();
    }
}
