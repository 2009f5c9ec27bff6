/*
 * Holds the observable media list shown at login. AddMedias takes a batch of media as a list.
 * Initialize and Release are its setup and teardown calls, and it exposes cancel and apply
 * commands.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Microsoft.Practices.Composite.Wpf.Commands;

namespace Torravan.Desktop.Modules.Windows.Views.Login.MediaInformation
{
    public interface IMediaViewModel
    {
        ObservableCollection<IMedia> Medias { get; }

        void AddMedias(IList<IMedia> list);

        void Initialize();

        void Release();

        DelegateCommand<object> CancelCommand { get; }

        DelegateCommand<object> ApplyCommand { get; }
    }
}
