/*
 * Prints an email interaction from the agent desktop. On the WPF dispatcher it copies the body of
 * the email's rich text box into a separate FlowDocument, adjusts paragraph margins and
 * high-contrast colors, and prepends a XAML header with subject, sender, date and recipients. It
 * then hands the document to the print manager. Header values come from the loaded backend
 * interaction, or from the outbound view model when UserData holds one, or else from the entity
 * attributes of the interaction content. Every input is read from the email's UserData dictionary
 * under fixed keys, and the interaction can be released afterwards on request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.Interaction;
using Microsoft.Practices.Unity;
using System.Windows.Controls;
using System.Windows.Documents;
using Torravan.Desktop.Modules.Windows.Views.Common.Editor;
using Torravan.Desktop.Modules.Windows.Views.Print;
using System.Windows.Media;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using System.Text;
using System.Windows.Threading;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email;
using System.Web;
using InteractionOutboundEmailView = Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionOutboundEmailView;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// The attribute declares that the command expects the email interaction under the
    /// "CommandParameter" key.
    /// </summary>
    [ElementOfCommandAttribute(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionEmail")]
    class PrintEmailCommand : InteractionEmailCommand
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PrintEmailCommand(IUnityContainer container) : base(container) {}

        /// <summary>
        /// Returns true when the UCS connection check fails or an exception is caught and logged,
        /// and false otherwise, including when nothing could be printed.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PrintEmailCommand");

            // The "as" cast yields null when the entry is missing or holds another type.
            var interactionEmail = parameters.TryGetValue("CommandParameter") as IInteractionEmail;
            if (IsUcsConnectionOpened("PrintEmailCommand", interactionEmail) == false)
            {
                return true;
            }

            try
            {
                // Without a running WPF Application nothing is printed or released and the method
                // returns false. Dispatcher.Invoke is synchronous, so the command returns only
                // after the lambda has finished on the UI thread.
                if (Application.Current != null)
                {
                    // Must be executed on the WPF's Main thread
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                        {

                            // Without UserData no print happens, but the "ToBeReleased" step after
                            // this block still runs.
                            if (interactionEmail.UserData != null)
                            {
                                // The outbound view model is optional; when present it is
                                // refreshed first and then takes precedence over the backend
                                // interaction for the header fields.
                                InteractionOutboundEmailView.OutboundEmailViewModel visoboundEmailViewModel = interactionEmail.UserData.TryGetValue("OutboundEmailViewModel") as InteractionOutboundEmailView.OutboundEmailViewModel;
                                if (visoboundEmailViewModel != null)
                                {
                                    // We update EntrepriseEmailInteractionCurrent to get last update from UI value, like attachment size
                                    visoboundEmailViewModel.UpdateEnterpriseEmailInteractionCurrent();
                                }

                                // An entry that is not a RichTextBox becomes null, which skips
                                // printing and only writes the debug log in the else branch.
                                RichTextBox emailRichTextBox = interactionEmail.UserData["EmailBodyRichTextBox"] as RichTextBox;

                                IIWInteractionContent emailInteractionContent = null;
                                // The interaction content is only used as a header source when the
                                // full backend content is not loaded.
                                if (interactionEmail.UserData.ContainsKey("EmailInteractionContent"))
                                {
                                    emailInteractionContent = interactionEmail.UserData["EmailInteractionContent"] as IIWInteractionContent;
                                }

                                if (emailRichTextBox != null)
                                {
                                    // Saving the editor's content as a XamlPackage and loading it
                                    // into a new FlowDocument gives a separate copy, so the
                                    // margin, color and header changes below do not alter the
                                    // document shown in the editor.
                                    TextRange range = new TextRange(emailRichTextBox.Document.ContentStart, emailRichTextBox.Document.ContentEnd);
                                    MemoryStream mem = new MemoryStream();
                                    range.Save(mem, DataFormats.XamlPackage);

                                    FlowDocument document = new FlowDocument();
                                    new TextRange(document.ContentStart, document.ContentEnd).Load(mem, DataFormats.XamlPackage);

                                    // The paragraph list is collected once and reused by both
                                    // loops below. In the compact editor format every paragraph
                                    // margin is set to zero, so the printed body keeps the tight
                                    // spacing of that format.
                                    EditorBox editor = emailRichTextBox as EditorBox;
                                    var paragraphs = document.FindChildren<Paragraph>();
                                    if (editor != null && editor.Format == EditorType.Compact)
                                    {
                                        foreach (Paragraph p in paragraphs)
                                        {
                                            p.Margin = new Thickness(0);
                                        }
                                    }

                                    // Black on white is forced for printing when high contrast is
                                    // on. It is set on every paragraph, span and run, because a
                                    // color set locally on an inner span or run would override the
                                    // value it inherits from its paragraph.
                                    if (IsHighContrast)
                                    {
                                        foreach (Paragraph p in paragraphs)
                                        {
                                            p.Foreground = Brushes.Black;
                                            p.Background = Brushes.White;

                                            var spans = p.FindChildren<Span>();
                                            foreach (Span s in spans)
                                            {
                                                s.Foreground = Brushes.Black;
                                                s.Background = Brushes.White;
                                            }

                                            var runs = p.FindChildren<Run>();
                                            foreach (Run r in runs)
                                            {
                                                r.Foreground = Brushes.Black;
                                                r.Background = Brushes.White;
                                            }
                                        }
                                    }

                                    // This interaction is only read in the fully loaded branch
                                    // below.
                                    IEmailInteraction interaction = interactionEmail.EntrepriseEmailInteractionCurrent;

                                    // Each header field starts empty. Empty date, reply-to, to, cc
                                    // and bcc lines are left out of the header, while the subject
                                    // and from lines are always written.
                                    string strDate = "";
                                    string strReplyTo = "";
                                    string Cc = "";
                                    string Bcc = "";
                                    string To = "";
                                    string subject = "";
                                    string From = "";

                                    // Fill information in header from backend since it has been retrieved
                                    if (interactionEmail.IsFullContentLoaded == StateContentLoading.FullContentLoaded)
                                    {
                                        // The start date is converted to local time and formatted
                                        // with the current culture's short date and long-free "g"
                                        // pattern, that is, short date plus short time.
                                        DateTime localDate = TimeZone.CurrentTimeZone.ToLocalTime(interaction.StartDate);
                                        strDate = localDate.ToString("g");

                                        if (visoboundEmailViewModel != null)
                                        {
                                            strReplyTo = visoboundEmailViewModel.ReplyTo;
                                            Cc = visoboundEmailViewModel.Cc;
                                            Bcc = visoboundEmailViewModel.Bcc;
                                            To = visoboundEmailViewModel.To;
                                            subject = visoboundEmailViewModel.Subject;
                                            From = visoboundEmailViewModel.From;
                                        }
                                        else
                                        {
                                            strReplyTo = interaction.ReplyTo;

                                            // Recipient lists are joined with ", ", so two
                                            // addresses "a@x" and "b@y" give "a@x, b@y". A null
                                            // list leaves the field empty, so its header line is
                                            // skipped.
                                            if (interaction.Cc != null)
                                                Cc = string.Join(", ", interaction.Cc);

                                            if (interaction.Bcc != null)
                                                Bcc = string.Join(", ", interaction.Bcc);

                                            if (interaction.To != null)
                                                To = string.Join(", ", interaction.To);

                                            if (interaction.Subject != null)
                                                subject = interaction.Subject;

                                            if (interaction.From != null)
                                                From = interaction.From;

                                        }
                                    }
                                    // Fill information from EntityAttributes when backend data is not available
                                    else if (emailInteractionContent != null)
                                    {
                                        // Both casts are tried and the inbound attributes are
                                        // checked first. If the attributes are neither type, only
                                        // the subject is filled.
                                        var emailOutEntityAttributes = emailInteractionContent.EntityAttributes as EmailOutEntityAttributes;
                                        var emailInEntityAttributes = emailInteractionContent.EntityAttributes as EmailInEntityAttributes;

                                        if (emailInEntityAttributes != null)
                                        {
                                            // Null attribute values are turned into empty strings
                                            // so the later IsNullOrEmpty checks drop those lines.
                                            strReplyTo = emailInEntityAttributes.ReplyToAddress != null ? emailInEntityAttributes.ReplyToAddress : "";
                                            Cc = emailInEntityAttributes.CcAddresses != null ? emailInEntityAttributes.CcAddresses : "";
                                            Bcc = emailInEntityAttributes.BccAddresses != null ? emailInEntityAttributes.BccAddresses : "";
                                            To = emailInEntityAttributes.ToAddresses != null ? emailInEntityAttributes.ToAddresses : "";
                                            From = emailInEntityAttributes.FromAddress != null ? emailInEntityAttributes.FromAddress : "";

                                            // SentDate is nullable, so it is converted only after
                                            // the null check, and the date line appears only when
                                            // a sent date exists.
                                            if (emailInEntityAttributes.SentDate != null)
                                            {
                                                DateTime localDate = TimeZone.CurrentTimeZone.ToLocalTime((DateTime)emailInEntityAttributes.SentDate);
                                                strDate = localDate.ToString("g");
                                            }
                                        }
                                        else if (emailOutEntityAttributes != null)
                                        {
                                            strReplyTo = emailOutEntityAttributes.ReplyToAddress != null ? emailOutEntityAttributes.ReplyToAddress : "";
                                            Cc = emailOutEntityAttributes.CcAddresses != null ? emailOutEntityAttributes.CcAddresses : "";
                                            Bcc = emailOutEntityAttributes.BccAddresses != null ? emailOutEntityAttributes.BccAddresses : "";
                                            To = emailOutEntityAttributes.ToAddresses != null ? emailOutEntityAttributes.ToAddresses : "";
                                            From = emailOutEntityAttributes.FromAddress != null ? emailOutEntityAttributes.FromAddress : "";

                                            if (emailOutEntityAttributes.SentDate != null)
                                            {
                                                DateTime localDate = TimeZone.CurrentTimeZone.ToLocalTime((DateTime)emailOutEntityAttributes.SentDate);
                                                strDate = localDate.ToString("g");
                                            }
                                        }

                                        // The subject is taken from the interaction attributes
                                        // whatever the email direction.
                                        InteractionAttributes interactionAttributes = emailInteractionContent.InteractionAttributes;
                                        subject = interactionAttributes.Subject != null ? interactionAttributes.Subject : "";
                                    }

                                    // The header is built as a XAML Section. The default and x
                                    // namespaces must be declared for TextRange.Load with
                                    // DataFormats.Xaml to parse it.
                                    string str = "\r\n                                    <Section xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>\r\n                \t\t                <Paragraph FontFamily='Arial,sans-serif' FontSize='12' Foreground='Black'>";

                                    // Every label and value passes through HtmlEncode, so
                                    // characters such as "<", ">" and "&" in an address like "Name
                                    // <a@x>" become entities and cannot break the XAML.
                                    // xml:space='preserve' keeps the spaces inside each value.
                                    // Labels are translated from the "Print" resource group.
                                    str += "<Span FontWeight='Bold' xml:space='preserve'>" + HttpUtility.HtmlEncode(LanguageDictionary.Current.Translate<string>("Windows.EmailView.Subject", "Print")) + "</Span>" +
                                           "\r\n\t\t                                    <Span xml:space='preserve'>" + HttpUtility.HtmlEncode(subject) + "</Span><LineBreak/>" +
                                           "\r\n\t\t                                    <Span FontWeight='Bold' xml:space='preserve'>" + HttpUtility.HtmlEncode(LanguageDictionary.Current.Translate<string>("Windows.EmailView.From", "Print")) + "</Span>" +
                                           "\r\n\t\t                                    <Span xml:space='preserve'>" + HttpUtility.HtmlEncode(From) + "</Span><LineBreak/>";

                                    // Only add date in header if it has been received
                                    if (!string.IsNullOrEmpty(strDate))
                                        str += "<Span FontWeight='Bold' xml:space='preserve'>" + HttpUtility.HtmlEncode(LanguageDictionary.Current.Translate<string>("Windows.EmailView.Date", "Print")) + "</Span>" +
                                               "\r\n\t\t                                    <Span xml:space='preserve'>" + HttpUtility.HtmlEncode(strDate) + "</Span><LineBreak/>";

                                    // The reply-to, to, cc and bcc lines follow the same rule as
                                    // the date: each is added only when its value is not empty, in
                                    // the fixed order shown.
                                    if (!string.IsNullOrEmpty(strReplyTo))
                                        str += "<Span FontWeight='Bold' xml:space='preserve'>" + HttpUtility.HtmlEncode(LanguageDictionary.Current.Translate<string>("Windows.EmailView.ReplyTo", "Print")) + "</Span>" +
                                               "\r\n\t\t                                <Span xml:space='preserve'>" + HttpUtility.HtmlEncode(strReplyTo) + "</Span><LineBreak/>";

                                    if (!string.IsNullOrEmpty(To))
                                        str += "<Span FontWeight='Bold' xml:space='preserve'>" + HttpUtility.HtmlEncode(LanguageDictionary.Current.Translate<string>("Windows.EmailView.To", "Print")) + "</Span>" +
                                               "\r\n\t\t                                    <Span xml:space='preserve'>" + HttpUtility.HtmlEncode(To) + "</Span><LineBreak/>";

                                    if (!string.IsNullOrEmpty(Cc))
                                        str += "<Span FontWeight='Bold' xml:space='preserve'>" + HttpUtility.HtmlEncode(LanguageDictionary.Current.Translate<string>("Windows.EmailView.Cc", "Print")) + "</Span>" +
                                               "\r\n\t\t                                <Span xml:space='preserve'>" + HttpUtility.HtmlEncode(Cc) + "</Span><LineBreak/>";

                                    if (!string.IsNullOrEmpty(Bcc))
                                        str += "<Span FontWeight='Bold' xml:space='preserve'>" + HttpUtility.HtmlEncode(LanguageDictionary.Current.Translate<string>("Windows.EmailView.Bcc", "Print")) + "</Span>" +
                                               "\r\n\t\t                                <Span xml:space='preserve'>" + HttpUtility.HtmlEncode(Bcc) + "</Span><LineBreak/>";

                                    // Closes the paragraph and section opened in the header string
                                    // above.
                                    str += "</Paragraph></Section>";

                                    // The header text is encoded as UTF-8 so it matches the
                                    // default XML encoding the parser assumes. The using block
                                    // disposes the stream once loading is done.
                                    var stream = new MemoryStream(Encoding.UTF8.GetBytes(str));
                                    using (stream)
                                    {
                                        // Loading into an empty range at ContentStart inserts the
                                        // header before the copied body instead of replacing it.
                                        TextPointer tp = document.ContentStart;
                                        new TextRange(tp, tp).Load(stream, DataFormats.Xaml);
                                    }

                                    // Print
                                    IPrintManager _printManager = container.Resolve<IPrintManager>();
                                    // The print manager is resolved from the container on each
                                    // call. The PrintingUsePrintPreview option chooses between
                                    // showing a preview and printing directly.
                                    _printManager.Print(document, WindowsOptions.Default.PrintingUsePrintPreview);
                                }
                                else
                                {
                                    // No body box means no print; only this debug line records it.
                                    log.Debug("PrintEmailCommand ... EmailBodyRichTextBox not found in UserData");
                                }
                            }

                            // The release happens only when "ToBeReleased" holds a boxed true. A
                            // missing entry or any other type is treated as false. The release
                            // runs after printing, inside the same dispatcher call.
                            if (parameters.TryGetValue("ToBeReleased") as bool? == true)
                            {
                                interactionEmail.Release();
                            }
                        }
                    )
           );
                }

                // The normal path returns false whether or not a document was printed.
                return false;
            }
            catch (Exception exc)
            {
                // Any exception is logged with the interaction and turned into a true result
                // instead of propagating.
                log.Error("PrintEmailCommand Print, Exception " + interactionEmail, exc);
                return true;
            }
        }
    }
}
