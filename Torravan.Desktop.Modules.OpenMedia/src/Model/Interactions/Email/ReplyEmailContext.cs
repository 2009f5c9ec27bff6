/*
 * A data holder for building a reply to an inbound email, with no logic of its own. It carries the
 * sender, the inbound mailbox and recipients, the subject, and the plain and structured text with
 * its MIME type. It also holds contact-tag and signature options, the original text for quoting,
 * the source workbin, a reference id, threading and delete-confirmation switches, and default
 * display names. Unset properties keep their defaults of null or false.
 */
namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    using System.Collections.Generic;
    using Torravan.Desktop.Modules.Core.Model.Interactions;

    public class ReplyEmailContext
    {
        public string From { get; set; }
        public string InboundMailBox { get; set; }
        public string[] InboundTo { get; set; }
        public string[] InboundCc { get; set; }
        public string Subject { get; set; }
        public string MessageText { get; set; }
        public string StructuredText { get; set; }
        public string StructuredTextMimeType { get; set; }

        public bool ReplaceContactTag { get; set; }
        public Dictionary<string, object> SignatureParametersToInsert { get; set; }
        public string InboundFromWorkbinId { get; set; }


        /// <summary>
        /// The original message text and the original structured text are the quotable copies that
        /// go with this switch.
        /// </summary>
        public bool IncludeOriginalTextInReply { get; set; }
        public string OriginalMessageText { get; set; }
        public string OriginalStructuredText{ get; set; }
        public bool DoNotConfirmDeleteEmailWhenParentInboundNotAvailable { get; set; }
        public string ReferenceId { get; set; }
        public bool DoNotThread { get; set; }
        public string DefaultContactDisplayName { get; set; }
        public string DefaultPartyDisplayName { get; set; }
    }
}
