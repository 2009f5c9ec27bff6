/*
 * Plain data holder for one displayed IM line: its text, content type, time, sending party and
 * message type, filled by the view model's converters.
 */
using System;
using Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.MediaView.InteractionIMView.IMCallView.Message
{
    internal class IMMessage : IIMMessage
    {
        public string Content { get; set; }
        public DateTime Date { get; set; }
        public string ContentType { get; set; }
        public IIMMessageParty Party { get; set; }
        public IMMessageType Type { get; set; }
    }
}
