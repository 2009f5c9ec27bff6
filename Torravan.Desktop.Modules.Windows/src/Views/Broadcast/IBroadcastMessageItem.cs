/*
 * One broadcast message as a bindable item: ID, body, subject, read state, type, priority, sender,
 * topic, date, a short preview and custom data. It adds derived display values such as the
 * priority label and brushes, and has Register and Unregister calls.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torravan.Desktop.Modules.Core.Model.Broadcast;

namespace Torravan.Desktop.Modules.Windows.Views.Broadcast
{
    public interface IBroadcastMessageItem : INotifyPropertyChanged
    {
        void Register();
        void Unregister();
        
        string Id { get; set; }

        string Body { get; set; }
        string Subject { get; set; }
        bool IsReaded { get; set; }

        string MessageType { get; set; }
        string MessageTypeDisplayName { get; }

        BroadcastMessagePriority Priority { get; set; }
        string Sender { get; set; }
        string Topic { get; set; }
        /// <summary>
        /// The date is kept as a string, not as a DateTime.
        /// </summary>
        string Date { get; set; }
        string FewWords { get; set; }

        string PriorityLabel { get; }
        string Tooltip { get; set; }

        string AutomationPropertyName { get; set; }

        IDictionary<string, string> CustomData { get; }

        /// <summary>
        /// These priority brushes are read-only, unlike the settable brush on
        /// IBroadcastMessageModelView.
        /// </summary>
        SolidColorBrush PriorityColor { get; }
        SolidColorBrush ForegroungPriorityColor { get; }

        /// <summary>
        /// The image is exposed both as an ImageSource and as a BitmapFrame, which is a WPF
        /// ImageSource subtype.
        /// </summary>
        ImageSource ImageSource { get; set; }
        BitmapFrame BitmapFrame { get; set; }
    }
}
