/*
 * Internal property-name strings for broadcast message fields. The text of each constant equals
 * its own name, so nameof on a constant yields the same string as its value.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Broadcast
{
    internal static class BrocastMessageProperty
    {
        public const string Id = "Id";
        public const string Sender = "Sender";
        public const string Priority = "Priority";
        public const string Subject = "Subject";
        public const string FewWords = "FewWords";
        public const string Body = "Body";
        public const string Topic = "Topic";
        public const string Date = "Date";
        public const string MessageType = "MessageType";
        public const string MessageTypeIcon = "MessageTypeIcon";
    }
}
