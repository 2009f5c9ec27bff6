/*
 * A broadcast message whose sender and subject are each given by a key and a target, with the
 * subject parameters held as an object array.
 */
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Windows.Views.Broadcast
{
    public interface IBroadcastMessageSystemItem : IBroadcastMessageItem, INotifyPropertyChanged
    {
        string SenderKey { get; set; }
        string SenderTarget { get; set; }

        string SubjectKey { get; set; }
        string SubjectTarget { get; set; }
        object[] SubjectParameters { get; set; }
    }
}
