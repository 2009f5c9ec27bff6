/*
 * Builds the prefilled data for replying to, forwarding inline and resending an email interaction,
 * and supplies the string helpers those builders share. Each context builder picks From and
 * recipient fields from the interaction type and subtype, and prefixes the subject through
 * GetSubjectForAction. It fills the EmailQuoteHeader template from OpenMediaOptions.Default by
 * replacing the tag fields at the end of the class. It then quotes the original body as HTML,
 * through ExtractHtmlBody, ExtractHtmlStyle and TextToHtml, and as plain text. Only the signature
 * reader that takes a container writes the "text" and "structuredText" keys the builders read.
 * Every member is static and no mutable state is kept.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using Torravan.Desktop.Infrastructure;
using Torravan.Platform.Commons.Logging;

using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Channel;

using Torravan.Enterprise.Services;

using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.SDK.Protocol;

using Microsoft.Practices.Unity;

using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;

using Tomers.WPF.Localization;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Utility functions for emails
    /// </summary>
    public class EmailUtils
    {
        #region To String methods

        /// <summary>
        /// Format the recipients strings in a string separated by ";"
        /// </summary>
        /// <param name="recipientArray"></param>
        /// <returns>a string with recipients</returns>
        public static string RecipientArrayToString(string[] recipientArray)
        {
            if (recipientArray == null || recipientArray.Length == 0)
            {
                return "";
            }

            var s = new StringBuilder();
            var sep = "; ";

            // A null entry appends nothing but its separator, so it still shows up as a lone "; "
            // in the output.
            foreach (var recipient in recipientArray)
            {
                s.Append(recipient);
                s.Append(sep);
            }

            return s.ToString();
        }
        #endregion

        /// <summary>
        /// Get Email party displayName
        /// </summary>
        /// <param name="eSdkEmail"></param>
        /// <param name="direction"></param>
        /// <param name="attachedDataContactId"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public static string GetPartyDisplayName(IEmailInteraction eSdkEmail, string direction, string attachedDataContactId, ILogger log)
        {
            // A null email returns null at once, before log is touched; for any other input log
            // must be non-null, because every branch below writes to it.
            if (eSdkEmail == null)
            {
                return null;
            }

            // The name stays null unless one of the sources below supplies it, so null is an
            // ordinary result that callers must handle.
            string emailPartyDisplayName = null;

            // A customer record linked to the interaction wins over every header field. Only
            // without one does the method look at direction, addresses or the attached-data value.
            if (eSdkEmail.Customer != null)
            {
                emailPartyDisplayName = eSdkEmail.Customer.DisplayName;
                log.Debug("GetPartyDisplayName... emailPartyDisplayName cf eSdkEmail.Customer.DisplayName... = "+emailPartyDisplayName);
            }
            else
            {
                try
                {
                    // Direction is read from IdType only when the caller passed none. A missing
                    // IdType or any other MediaDirectionType leaves direction null or empty, so
                    // control falls to the attached-data branch. A caller-supplied value other
                    // than "Inbound" or "Outbound" lands there too.
                    if (string.IsNullOrEmpty(direction) && eSdkEmail.IdType != null)
                    {
                        if (eSdkEmail.IdType.Direction == Torravan.Enterprise.Model.Protocol.MediaDirectionType.MDTInbound)
                        {
                            direction = "Inbound";
                        }
                        else if (eSdkEmail.IdType.Direction == Torravan.Enterprise.Model.Protocol.MediaDirectionType.MDTOutbound)
                        {
                            direction = "Outbound";
                        }
                    }

                    // Inbound mail prefers the sender's personal name and then the raw From
                    // address; if both are empty the result stays null.
                    if (direction == "Inbound")
                    {
                        //From : name <email@company.com>
                        if (!string.IsNullOrEmpty(eSdkEmail.FromPersonal))
                        {
                            emailPartyDisplayName = eSdkEmail.FromPersonal;
                            log.Debug("GetPartyDisplayName... Email IN... emailPartyDisplayName cf FromPersonal... = " + emailPartyDisplayName);
                        }
                        else if (!string.IsNullOrEmpty(eSdkEmail.From))
                        {
                            emailPartyDisplayName = eSdkEmail.From;
                            log.Debug("GetPartyDisplayName... Email IN... emailPartyDisplayName cf From... = " + emailPartyDisplayName);
                        }
                        else
                        {
                            log.Debug("GetPartyDisplayName... No party Display Name for that email IN (From and FromPersonal are null or empty)");
                        }
                    }
                    else if (direction == "Outbound")
                    {
                        // Outbound mail returns the first To entry as stored, so it can hold a
                        // name and an address together. An empty or null To leaves the result
                        // null.
                        if (eSdkEmail.To != null && eSdkEmail.To.Length > 0)
                        {
                            //To : name1 <email1@company.com>, name2 <email2@company.com>, name3 <email3@company.com>,....
                            emailPartyDisplayName = (string)eSdkEmail.To.GetValue(0);
                            log.Debug("GetPartyDisplayName... Email OUT... emailPartyDisplayName cf first To... = "+emailPartyDisplayName);
                        }
                        else 
                        {
                            log.Debug("GetPartyDisplayName... No party Display Name for that email OUT (To is null or empty)");
                        }
                    }
                    else   // direction == null (no idType, no gsw_direction) and no customer
                    {
                        // use the value present in UserData string value
                        emailPartyDisplayName = attachedDataContactId;
                        log.Debug("GetPartyDisplayName... email not IN nor OUT... emailPartyDisplayName cf attachedDataContactId "+attachedDataContactId);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the interaction's properties is logged and swallowed. The
                    // method then returns whatever had been assigned before the throw, which is
                    // null on this path.
                    log.Error("GetPartyDisplayName... Exception", ex);
                }
            }

            return emailPartyDisplayName;
        }

        /// <summary>
        /// Remove the action prefixes from a subject
        /// </summary>
        /// <param name="subject"></param>
        /// <param name="prefixCol"></param>
        /// <returns></returns>
        protected static string GetSubjectWithoutActionPrefix(string subject, ICollection<string> prefixCol)
        {
            // The subject is trimmed before matching so leading blanks do not hide a prefix. A
            // null, empty or all-blank subject is returned exactly as passed in, untrimmed, so "
            // " comes back as "  ".
            string result = subject == null ? null : subject.Trim();
            if (string.IsNullOrEmpty(result))
            {
                return subject;
            }
            
            bool removedPrefix = false;

            // Prefixes are tried in collection order and compared case-insensitively, and only the
            // first match is cut off. The method then calls itself on the remainder to strip
            // stacked prefixes. With {"re:", "fwd:"}, "RE: Fwd: Hello" first becomes " Fwd:
            // Hello". The next call trims this and cuts "fwd:". The call after that finds no
            // prefix in "Hello" and returns it trimmed.
            foreach (string currentPrefix in prefixCol)
            {
                if (result.StartsWith(currentPrefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    result = result.Substring(currentPrefix.Length);
                    removedPrefix = true;
                    break;
                }
            }
            if (removedPrefix)
            {
                return GetSubjectWithoutActionPrefix(result, prefixCol);
            }

            return result.Trim();
        }

        /// <summary>
        /// Builds the subject for a reply or an inline forward. defaultPrefixOptionValue also
        /// chooses which configured option is recognised as a prefix: "Fwd: " pairs with
        /// EmailInLineForwardPrefix, any other value with EmailReplyPrefix. Known prefixes are
        /// stripped from the front and overriddenPrefixOptionValue is written in their place,
        /// unless stripping changed nothing and the subject already contains a known prefix after a
        /// space. overriddenPrefixOptionValue must be non-null, since ToLowerInvariant and EndsWith
        /// are called on it.
        /// </summary>
        protected static string GetSubjectForAction(string inboundSubject, string defaultPrefixOptionValue, string overriddenPrefixOptionValue, ILogger log)
        {
            // prefixCompleteCol keeps each prefix both as given and in lower case, trailing space
            // included, for the in-text check. prefixWithoutLastCharCol keeps the trimmed
            // lower-case forms, such as "re:", used for stripping, so "Re:Hello" without a space
            // is stripped too. Contains compares ordinally here, so it only blocks exact
            // duplicates.
            ICollection<string> prefixWithoutLastCharCol = new Collection<string>();
            ICollection<string> prefixCompleteCol = new Collection<string>();
            string defaultreplyPrefixOptionValue = OpenMediaOptions.Default.EmailReplyPrefix;
            if (defaultPrefixOptionValue == "Fwd: ")
            {
                defaultreplyPrefixOptionValue = OpenMediaOptions.Default.EmailInLineForwardPrefix;
            }

            //usual prefixes
            prefixCompleteCol.Add(defaultPrefixOptionValue);
            string prefixStr = defaultPrefixOptionValue.ToLowerInvariant();
            if (!prefixCompleteCol.Contains(prefixStr))
            {
                prefixCompleteCol.Add(prefixStr);
            }
            prefixStr = prefixStr.Trim();
            prefixWithoutLastCharCol.Add(prefixStr);
            if (!prefixCompleteCol.Contains(defaultreplyPrefixOptionValue))
            {
                prefixCompleteCol.Add(defaultreplyPrefixOptionValue);
            }
            prefixStr = defaultreplyPrefixOptionValue.ToLowerInvariant();
            if (!prefixCompleteCol.Contains(prefixStr))
            {
                prefixCompleteCol.Add(prefixStr);
            }
            prefixStr = prefixStr.Trim();
            if (!prefixWithoutLastCharCol.Contains(prefixStr))
            {
                prefixWithoutLastCharCol.Add(prefixStr);
            }

            //extra prefixes configured by agent
            if (!prefixCompleteCol.Contains(overriddenPrefixOptionValue))
            {
                prefixCompleteCol.Add(overriddenPrefixOptionValue);
            }
            prefixStr = overriddenPrefixOptionValue.ToLowerInvariant();
            if (!prefixCompleteCol.Contains(prefixStr))
            {
                prefixCompleteCol.Add(prefixStr);
            }
            prefixStr = prefixStr.Trim();
            if (!prefixWithoutLastCharCol.Contains(prefixStr))
            {
                prefixWithoutLastCharCol.Add(prefixStr);
            }

            //a "Re: " can always be added.
            string subjectWithoutPrefix = GetSubjectWithoutActionPrefix(inboundSubject, prefixWithoutLastCharCol);
            // The in-text check runs only when stripping changed nothing. In that case a subject
            // such as "Order 42 - Re: delay", which already contains " Re: ", is returned
            // unchanged. A subject with leading or trailing blanks differs from its trimmed
            // result, so it skips this check and gets the prefix.
            if (!string.IsNullOrEmpty(subjectWithoutPrefix) && subjectWithoutPrefix.Equals(inboundSubject))
            {
                foreach (string prefixStrCol in prefixCompleteCol)
                {
                    if (!string.IsNullOrEmpty(inboundSubject) && inboundSubject.IndexOf(" " + prefixStrCol, StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        return inboundSubject;
                    }
                }
            }

            // No extra space is added when the prefix already ends with one. In the worked case
            // "RE: Re: Order 42" strips to "Order 42" and gives "RE: Order 42". An override "AW:"
            // would give "AW: Order 42". A null or empty subject yields just the prefix and
            // separator, since concatenating null adds nothing.
            string sep = " ";
            if (overriddenPrefixOptionValue.EndsWith(" "))
            {
                sep = "";
            }
            return overriddenPrefixOptionValue + sep + subjectWithoutPrefix;
        }

        /// <summary>
        /// Get reply subject
        /// </summary>
        /// <param name="inboundSubject"></param>
        /// <param name="overriddenReplyPrefixOption"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public static string GetReplySubject(string inboundSubject, string overriddenReplyPrefixOption, ILogger log)
        {
            // Passing "Re: " makes EmailReplyPrefix the second recognised prefix, while the
            // override is the one written in front.
            return EmailUtils.GetSubjectForAction(inboundSubject, "Re: ", overriddenReplyPrefixOption, log);
        }

        /// <summary>
        /// Get forward subject
        /// </summary>
        /// <param name="inboundSubject"></param>
        /// <param name="overriddenInLineForwardPrefixOption"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public static string GetInLineForwardSubject(string inboundSubject, string overriddenInLineForwardPrefixOption, ILogger log)
        {
            // Passing "Fwd: " makes EmailInLineForwardPrefix the second recognised prefix instead
            // of the reply prefix.
            return EmailUtils.GetSubjectForAction(inboundSubject, "Fwd: ", overriddenInLineForwardPrefixOption, log);
        }

        /// <summary>
        /// Format a reply context from an email interaction
        /// </summary>
        /// <param name="eSdkInboundEmail">the message  from which the  context must be built </param>
        /// <param name="defaultFromAddress">the default address</param>
        /// <param name="contactFullName">the contact name</param>
        /// <param name="signatureParametersToInsert">a signature</param>
        /// <param name="log">a logger</param>
        /// <returns></returns>
        public static ReplyEmailContext GetReplyEmailContext(IEmailInteraction eSdkInboundEmail, string inboundFromWorkbinId, 
            string defaultFromAddress, string contactFullName, Dictionary<string, object> signatureParametersToInsert, 
            ILogger log, bool includeOriginalText,
            bool doNotThread, string overriddenReplyPrefix)
        {
            // The context is built by the overload below and doNotThread is stored on it
            // afterwards. The inner method returns a new instance on every path, including the
            // empty one for interactions that are not open-media.
            ReplyEmailContext context = GetReplyEmailContext(eSdkInboundEmail,
                                         inboundFromWorkbinId,
                                         defaultFromAddress,
                                         contactFullName,
                                         signatureParametersToInsert,
                                         log,
                                         includeOriginalText,
                                         overriddenReplyPrefix);
            if (context != null)
            {
                context.DoNotThread = doNotThread;
            }
            return context;
        }

        /// <summary>
        /// Format a reply context from an email interaction
        /// </summary>
        /// <param name="eSdkInboundEmail">the message  from which the  context must be built </param>
        /// <param name="defaultFromAddress">the default address</param>
        /// <param name="contactFullName">the contact name</param>
        /// <param name="signatureParametersToInsert">a signature</param>
        /// <param name="log">a logger</param>
        /// <returns></returns>
        public static ReplyEmailContext GetReplyEmailContext(IEmailInteraction eSdkInboundEmail, string inboundFromWorkbinId,
            string defaultFromAddress, string contactFullName, Dictionary<string, object> signatureParametersToInsert, 
            ILogger log, bool includeOriginalText,
            string overriddenReplyPrefix)
        {
            // A new context is returned even when the interaction is not an OpenMediaInteraction,
            // so callers receive an empty context rather than null. The email itself must not be
            // null, since its Id is read for the warning.
            ReplyEmailContext context = new ReplyEmailContext();

            OpenMediaInteraction openMediaInteraction = eSdkInboundEmail as OpenMediaInteraction;
            if (openMediaInteraction == null)
            {
                log.WarnFormat("Interaction {0} is not an Open Media Interaction. Not creating reply email context.", eSdkInboundEmail.Id);
                return context;
            }

            // For inbound mail, matched by type or by either inbound subtype, a configured default
            // From address wins. Without one, From stays null and the original mailbox, To and Cc
            // are copied into the Inbound* fields instead.
            if (openMediaInteraction.InteractionType == "Inbound" || openMediaInteraction.InteractionSubtype == "InboundNew" || openMediaInteraction.InteractionSubtype == "InboundCustomerReply")
            {
                context.InboundFromWorkbinId = inboundFromWorkbinId;
                if (!string.IsNullOrEmpty(defaultFromAddress))
                {
                    context.From = defaultFromAddress;
                }
                else
                {
                    context.From = null;
                    context.InboundMailBox = eSdkInboundEmail.Mailbox;
                    context.InboundTo = eSdkInboundEmail.To;
                    context.InboundCc = eSdkInboundEmail.Cc;
                }
            }
            else if (openMediaInteraction.InteractionSubtype == "OutboundReply" || openMediaInteraction.InteractionSubtype == "OutboundNew")
            {
                context.InboundFromWorkbinId = inboundFromWorkbinId;
                if (!string.IsNullOrEmpty(defaultFromAddress))
                {
                    context.From = defaultFromAddress;
                }
                else
                {
                    context.From = null;
                    context.InboundMailBox = eSdkInboundEmail.Mailbox;
                    string[] recipients = new string[1];
                    recipients[0] = eSdkInboundEmail.From;
                    context.InboundTo = recipients;
                    context.InboundCc = eSdkInboundEmail.Cc;
                }
            }

            // same for all cases
            if (!string.IsNullOrEmpty(eSdkInboundEmail.FromPersonal))
            {
                log.Debug("[.Email.] GetReplyEmailContext : DefaultContactDisplayName (FromPersonal) - " + eSdkInboundEmail.FromPersonal);
                context.DefaultContactDisplayName = eSdkInboundEmail.FromPersonal;
            }
            else
            {
                log.Debug("[.Email.] GetReplyEmailContext : DefaultContactDisplayName (From) - " + eSdkInboundEmail.From);
                context.DefaultContactDisplayName = eSdkInboundEmail.From;
            }

            // The subject always goes through the reply path, whatever the direction of the
            // original.
            context.Subject = GetReplySubject(eSdkInboundEmail.Subject, overriddenReplyPrefix, log);

            log.Debug("[.Email.Reply.] GetReplyEmailContext :      MessageText (in) - " + eSdkInboundEmail.MessageText);
            log.Debug("[.Email.Reply.] GetReplyEmailContext :   StructuredText (in) - " + eSdkInboundEmail.StructuredText);

            //populate signature parameters to insert for later use
            context.SignatureParametersToInsert = signatureParametersToInsert;

            string textSignature = null;                // TXT signature
            string htmlSignature = null;                // HTM signature
            // Only the "text" and "structuredText" entries are read, and in this method only to
            // decide whether a leading line break goes before the quote header. Values that are
            // not strings become null through the as cast. The dictionary itself is stored on the
            // context unchanged.
            if (signatureParametersToInsert != null)
            {
                textSignature = signatureParametersToInsert.TryGetValue("text") as string;
                htmlSignature = signatureParametersToInsert.TryGetValue("structuredText") as string;
            }

            // The header starts with a line break followed by the EmailQuoteHeader template. Its
            // tags, such as <date> and <contact>, are replaced one by one below. A tag the
            // template does not contain is simply not found.
            string quoteHeader = OpenMediaOptions.Default.EmailQuoteHeader;
            string replyBody = "\n" + quoteHeader;
            string dateStr = "";
            // StartDate is converted to local time and written with the current culture's general
            // short pattern "g", which gives the date plus a short time.
            dateStr = ((IInteraction)eSdkInboundEmail).StartDate.ToLocalTime().ToString("g");

            // The name for <contact> is taken from the first non-empty source: the contactFullName
            // argument, then the linked customer's display name, then FromPersonal.
            string contactStr = contactFullName;
            if (string.IsNullOrEmpty(contactStr) &&
                    ((IInteraction)eSdkInboundEmail).Customer != null && ((IInteraction)eSdkInboundEmail).Customer.DisplayName != null)
            {
                contactStr = ((IInteraction)eSdkInboundEmail).Customer.DisplayName;
                log.Debug("[.Email.Reply.] GetReplyEmailContext... contactStr was empty, get it from eSdkInboundEmail.Customer.DisplayName = "+contactStr);
            }

            if (string.IsNullOrEmpty(contactStr))
            {
                contactStr = eSdkInboundEmail.FromPersonal;
                log.Debug("[.Email.Reply.] GetReplyEmailContext... contactStr was empty, get it from eSdkInboundEmail.FromPersonal = " + contactStr);
            }

            string toStr = RecipientArrayToString(eSdkInboundEmail.To);
            string ccStr = RecipientArrayToString(eSdkInboundEmail.Cc);

            // Each inserted value first has every backslash-dollar pair turned into three
            // backslashes and a dollar. string.Replace is literal, not a regex, so the value is
            // then inserted exactly as it reads after that change.
            replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_DATE, dateStr.Replace(@"\$", @"\\\$"));
            // When no name was found, the <contact> tag is left in the header and
            // ReplaceContactTag is set true, marking that the tag still has to be filled by the
            // holder of the context. Otherwise the flag is false.
            if (!string.IsNullOrEmpty(contactStr))
            {
                replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_CONTACT, contactStr.Replace(@"\$", @"\\\$"));
                context.ReplaceContactTag = false;
                log.Debug("[.Email.Reply.] GetReplyEmailContext... use " + contactStr + " to fill in EmailQuoteHeader");
            }
            else
            {
                context.ReplaceContactTag = true;
                log.Debug("[.Email.Reply.] GetReplyEmailContext... no value to fill in EmailQuoteHeader... it will be done later");
            }
            replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_CC, ccStr.Replace(@"\$", @"\\\$"));
            replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_TO, toStr.Replace(@"\$", @"\\\$"));
            // An empty or null subject leaves the <subject> tag in the header text as written.
            if (!string.IsNullOrEmpty(((IOpenMediaInteraction)eSdkInboundEmail).Subject))
            {
                replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_SUBJECT, ((IOpenMediaInteraction)eSdkInboundEmail).Subject.Replace(@"\$", @"\\\$"));
            }

            if (eSdkInboundEmail.From != null)
            {
                if (replyBody.IndexOf(EmailUtils.QUOTE_HEADER_PERSONAL) > -1)
                {
                    if (eSdkInboundEmail.FromPersonal != null)
                    {
                        replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_PERSONAL, eSdkInboundEmail.FromPersonal.Replace(@"\$", @"\\\$"));
                    }
                    else
                    {
                        replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_PERSONAL, "");
                        if (eSdkInboundEmail.From != null)
                        {
                            replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_FROM, eSdkInboundEmail.From.Replace(@"\$", @"\\\$"));
                        }
                        else
                        {
                            replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_FROM, "");
                        }
                    }
                    if (eSdkInboundEmail.From != null)
                    {
                        replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_FROM, "<" + eSdkInboundEmail.From.Replace(@"\$", @"\\\$") + ">");
                    }
                }
                else if (eSdkInboundEmail.From != null)
                {
                    replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_FROM, eSdkInboundEmail.From.Replace(@"\$", @"\\\$"));
                }
                else
                {
                    replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_FROM, "");
                }
            }

            log.Debug("[.Email.Reply.] GetReplyEmailContext :      reply header - " + replyBody);

            // quoteBody keeps the header as it is now, before the plain-text step below adds quote
            // characters to replyBody. It is the base for OriginalStructuredText and
            // OriginalMessageText.
            string quoteBody = replyBody;

            //
            // extract old mail body to insert it in new mail body
            //
            string inboundStructuredTextMimeType = eSdkInboundEmail.StructuredTextMimeType;
            string bodyHtml = null; 
            string bodyText = null;
            string extractedStyle = string.Empty ;

            log.Debug("[.Email.Reply.] GetReplyEmailContext : ... EmailReplyFormat = " + OpenMediaOptions.Default.EmailReplyFormat);

            // bodyHtml becomes the original body as an HTML fragment. For HTML or message/rfc822
            // content, only the part between the body tags is kept, and ExtractHtmlBody returns
            // the text whole when no body tag is found. An empty result falls back to the full
            // structured text and skips style extraction. When the body is the whole text,
            // ExtractHtmlStyle finds every style block inside it and returns nothing. Other MIME
            // types use MessageText converted by TextToHtml with links.
            if (eSdkInboundEmail.StructuredText != null)
            {
                log.Debug("[.Email.Reply.] GetReplyEmailContext : ... StructuredText != null");

                if (inboundStructuredTextMimeType != null &&
                    (inboundStructuredTextMimeType.StartsWith("text/html") ||
                        inboundStructuredTextMimeType.StartsWith("message/rfc822")))     // rfc822 mime type = .eml file format
                {
                    log.Debug("[.Email.Reply.] GetReplyEmailContext : ... mime html || rfc822... ExtractHtmlBody");
                    bodyHtml = ExtractHtmlBody(eSdkInboundEmail.StructuredText, log);
                    if (bodyHtml == "")
                    {
                        bodyHtml = eSdkInboundEmail.StructuredText;
                        log.Warn("Body extract aborted with structured text :\n" + bodyHtml);
                    }
                    else
                    {
                        extractedStyle = ExtractHtmlStyle(eSdkInboundEmail.StructuredText, bodyHtml);
                    }
                }
                else
                {
                    log.Debug("[.Email.Reply.] GetReplyEmailContext : ... reply body cf InboundEmail.MessageText");
                    bodyHtml = eSdkInboundEmail.MessageText; // as html?! better than nothing if msg is purely textual...
                    if (bodyHtml != null)
                    {
                        bodyHtml = TextToHtml(eSdkInboundEmail.MessageText, true);
                    }
                }
                // A missing MessageText leaves an empty fragment here rather than null.
                if(bodyHtml == null)
                {
                    bodyHtml = "";
                }
            }

            // The HTML part is built when EmailReplyFormat is "html", or when it is "auto" and the
            // original has structured text. In "plain-text" mode, or in "auto" mode without
            // structured text, StructuredText and its MIME type are left unset. The option is
            // lower-cased first, so case does not matter, but it must not be null.
            if (OpenMediaOptions.Default.EmailReplyFormat.ToLower() == "html" || (OpenMediaOptions.Default.EmailReplyFormat.ToLower() == "auto" && eSdkInboundEmail.StructuredText != null))
            {
                //populate reply structured text
                if (eSdkInboundEmail.StructuredText == null)
                {
                    // This is reached only in "html" mode with a text-only original. The
                    // extraction block above was skipped in that case, so bodyHtml is built from
                    // MessageText here.
                    log.Debug("[.Email.Reply.] GetReplyEmailContext : ... StructuredText == null... reply body cf InboundEmail.MessageText");
                    bodyHtml = eSdkInboundEmail.MessageText; // as html?! better than nothing if msg is purely textual...
                    if (bodyHtml != null)
                    {
                        bodyHtml = TextToHtml(eSdkInboundEmail.MessageText, true);
                    }
                    if (bodyHtml == null)
                    {
                        bodyHtml = "";
                    }
                }

                // The new body tag takes the last-used font family and size from the options, each
                // added only when set. With both set, startStr reads like <html>(extracted
                // styles)<body style="font-family:Arial;font-size:10;">.
                string fontFamily = OpenMediaOptions.Default.EmailLastFontFamily;
                string fontSize = OpenMediaOptions.Default.EmailLastFontSize;
                string startStr = "<html>" + extractedStyle + "<body style=\"";
                if (!string.IsNullOrEmpty(fontFamily))
                {
                    startStr += "font-family:" + fontFamily + ";";
                }
                if (!string.IsNullOrEmpty(fontSize))
                {
                    startStr += "font-size:" + fontSize + ";";
                }

                startStr += "\">";
                string bodyStarter = startStr;
                // The filled header is escaped by TextToHtml without link wrapping and placed in a
                // span using the system message font size. The original body is already HTML, so
                // it goes unescaped into a blockquote that uses the system message font.
                string dateAndSubjectForHtml = "<span style=\"font-family:Segoe UI;font-size:" + System.Windows.SystemFonts.MessageFontSize + ";\">" + TextToHtml(replyBody, false) + "</span>";
                string htmlBody = "<blockquote style=\"font-family:" + System.Windows.SystemFonts.MessageFontFamily.Source + ";font-size:" + System.Windows.SystemFonts.MessageFontSize + ";\">" + bodyHtml + "</blockquote>";

                //insert initial signature and text
                if (!string.IsNullOrEmpty(htmlSignature) || !string.IsNullOrEmpty(textSignature))
                {      
                    bodyStarter = startStr + dateAndSubjectForHtml + htmlBody + "</body></html>";
                }
                else
                {
                    bodyStarter = startStr + "<br/>" + dateAndSubjectForHtml + htmlBody + "</body></html>";
                    
                }

                // The MIME type here is always HTML in UTF-8, whatever the original's type was.
                context.StructuredText = bodyStarter;
                context.StructuredTextMimeType = "text/html; charset=utf-8";

                log.Debug("[.Email.Reply.] GetReplyEmailContext :         html body - " + bodyHtml);
                log.Debug("[.Email.Reply.] GetReplyEmailContext : >> StructuredText - " + bodyStarter);
            }

            // The plain-text part is built when the original has MessageText or the format is
            // "plain-text". The header is followed by a line holding the quote character and a
            // space, and every line break in the original body gets the same marker. With
            // EmailQuoteChar ">", no signature, header "H" and body "Hi\nBye", MessageText becomes
            // "\n\nH\n> Hi\n> Bye", because replyBody already starts with "\n".
            if (eSdkInboundEmail.MessageText != null || OpenMediaOptions.Default.EmailReplyFormat.ToLower() == "plain-text")
            {
                log.Debug("[.Email.Reply.] GetReplyEmailContext : ... StructuredText == null || MessageText not empty... reply body cf MessageText");
                bodyText = eSdkInboundEmail.MessageText;
                if (!string.IsNullOrEmpty(htmlSignature) || !string.IsNullOrEmpty(textSignature))
                {
                    replyBody = replyBody + "\n" + OpenMediaOptions.Default.EmailQuoteChar + " ";
                }
                else
                {
                    replyBody = "\n" + replyBody + "\n" + OpenMediaOptions.Default.EmailQuoteChar + " ";
                }
                // In "plain-text" mode with no MessageText, the whole text, header included, is
                // replaced by the quote character alone.
                if (bodyText == null)
                {
                    replyBody = OpenMediaOptions.Default.EmailQuoteChar;
                }
                else
                {
                    bodyText = bodyText.Replace("\n", "\n" + OpenMediaOptions.Default.EmailQuoteChar.Replace(@"\$", @"\\\$") + " ");
                    replyBody += bodyText;
                }

                context.MessageText = replyBody;

                log.Debug("[.Email.Reply.] GetReplyEmailContext :       MessageText - " + replyBody);
            }
            // With includeOriginalText false, both generated bodies are blanked. The header work
            // above has still run, and the Original* fields below are still filled.
            if (!includeOriginalText)
            {
                context.MessageText = "";
                context.StructuredText = "";
            }
            // The Original* fields accumulate because quoteBody grows with each part. When the
            // original has both bodies, header H, structured text S and message text M give
            // OriginalStructuredText "H\nS" and OriginalMessageText "H\nS\nM". H here is the
            // header before plain-text quoting was added.
            if (eSdkInboundEmail.StructuredText != null)
            {
                quoteBody += "\n" + eSdkInboundEmail.StructuredText;
                context.OriginalStructuredText = quoteBody;
            }
            if (eSdkInboundEmail.MessageText != null)
            {
                quoteBody += "\n" + eSdkInboundEmail.MessageText;
                context.OriginalMessageText = quoteBody;
            }

            context.IncludeOriginalTextInReply = includeOriginalText;
            return context;
        }

        /// <summary>
        /// Format an inline forward context from an email interaction
        /// </summary>
        /// <param name="eSdkEmail">the message  from which the  context must be built </param>
        /// <param name="defaultFromAddress">the default address</param>
        /// <param name="contactFullName">the contact name</param>
        /// <param name="signatureParametersToInsert">a signature</param>
        /// <param name="log">a logger</param>
        /// <returns></returns>
        public static ReplyEmailContext GetInLineForwardEmailContext(IEmailInteraction eSdkEmail, string inboundFromWorkbinId,
            string defaultFromAddress, string contactFullName, Dictionary<string, object> signatureParametersToInsert,
            bool doNotThread, ILogger log,
            bool contactInfoProvided, string overriddenInLineFwdPrefix)
        {
            // Same as the reply wrapper: the context is built by the overload below, and
            // doNotThread is stored on it afterwards.
            ReplyEmailContext context = GetInLineForwardEmailContext(eSdkEmail, inboundFromWorkbinId, //parent
                                         defaultFromAddress,
                                         contactFullName,
                                         signatureParametersToInsert,
                                         log, 
                                         contactInfoProvided,
                                         overriddenInLineFwdPrefix);
            if (context != null)
            {
                context.DoNotThread = doNotThread;
            }
            return context;
        }

        /// <summary>
        /// Format an inline forward context from an email interaction
        /// </summary>
        /// <param name="eSdkEmail">the message  from which the  context must be built </param>
        /// <param name="defaultFromAddress">the default address</param>
        /// <param name="contactFullName">the contact name</param>
        /// <param name="signatureParametersToInsert">a signature</param>
        /// <param name="log">a logger</param>
        /// <returns></returns>
        public static ReplyEmailContext GetInLineForwardEmailContext(IEmailInteraction eSdkEmail, string inboundFromWorkbinId,
            string defaultFromAddress, string contactFullName, Dictionary<string, object> signatureParametersToInsert, 
            ILogger log, bool contactInfoProvided,
            string overriddenInLineFwdPrefix)
        {
            // Like the reply builder, this returns an empty context for interactions that are not
            // OpenMediaInteraction. Unlike it, InboundFromWorkbinId is set for every open-media
            // subtype, not only the inbound and outbound ones.
            ReplyEmailContext context = new ReplyEmailContext();

            OpenMediaInteraction openMediaInteraction = eSdkEmail as OpenMediaInteraction;
            if (openMediaInteraction == null)
            {
                log.WarnFormat("Interaction {0} is not an Open Media Interaction. Not creating inline forward email context.", eSdkEmail.Id);
                return context;
            }

            context.InboundFromWorkbinId = inboundFromWorkbinId;

            // direction records which branch ran and is later passed to GetPartyDisplayName. It
            // stays "" for subtypes matched by neither branch, which makes that method fall back
            // on the interaction's IdType.
            string direction = "";
            if (openMediaInteraction.InteractionType == "Inbound" || openMediaInteraction.InteractionSubtype == "InboundNew" || openMediaInteraction.InteractionSubtype == "InboundCustomerReply")
            {
                direction = "Inbound";
                if (!string.IsNullOrEmpty(defaultFromAddress))
                {
                    log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... context.From = defaultFromAddress = " + defaultFromAddress);
                    context.From = defaultFromAddress;
                }
                else
                {
                    log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... context.From = null, context.InboundMailBox = " + eSdkEmail.Mailbox + ", context.InboundTo = " + eSdkEmail.To + ", context.InboundCc = " + eSdkEmail.Cc);
                    context.From = null;
                    context.InboundMailBox = eSdkEmail.Mailbox;
                    context.InboundTo = eSdkEmail.To;
                    context.InboundCc = eSdkEmail.Cc;
                }
                context.DefaultContactDisplayName = contactFullName;
                log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... contactStr = contactFullName = "+ context.DefaultContactDisplayName+", and contactInfoProvided = "+contactInfoProvided);
                // When contact information was not provided, contactFullName is checked against
                // the email. A non-empty value is replaced by GetPartyDisplayName's result
                // (customer name, then FromPersonal, then From) if that differs. For example, "J.
                // Doe" becomes "Jane Doe" when there is no customer and FromPersonal is "Jane
                // Doe". An empty value falls back to the customer's display name, then
                // FromPersonal, then From. With contactInfoProvided true, contactFullName is kept,
                // even if empty.
                if (!contactInfoProvided)
                {
                    if (!string.IsNullOrEmpty(context.DefaultContactDisplayName))
                    {
                        log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... contactStr = contactFullName = " + context.DefaultContactDisplayName);
                        string partyDisplayName = EmailUtils.GetPartyDisplayName(eSdkEmail, "Inbound", null /* here it doesn't matter so we give null value */, log);
                        if (!string.IsNullOrEmpty(partyDisplayName) && partyDisplayName != context.DefaultContactDisplayName)
                        {
                            context.DefaultContactDisplayName = partyDisplayName;
                            log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... contactFullName was not empty but != partyDisplayName... context.DefaultContactDisplayName = partyDisplayName = " + context.DefaultContactDisplayName + " for an Inbound email!");
                        }
                        else
                        {
                            log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... context.DefaultContactDisplayName = contactFullName " + context.DefaultContactDisplayName + " for an Inbound email!");
                        }
                    }
                    else
                    {
                        if (((IInteraction)eSdkEmail).Customer != null && ((IInteraction)eSdkEmail).Customer.DisplayName != null)
                        {
                            context.DefaultContactDisplayName = ((IInteraction)eSdkEmail).Customer.DisplayName;
                            log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext was empty, get it from eSdkInboundEmail.Customer.DisplayName = " + context.DefaultContactDisplayName + " for an Inbound email!");
                        }

                        if (string.IsNullOrEmpty(context.DefaultContactDisplayName))
                        {
                            context.DefaultContactDisplayName = eSdkEmail.FromPersonal;
                            log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... DefaultContactDisplayName was empty, get it from eSdkInboundEmail.FromPersonal = " + context.DefaultContactDisplayName + " for an Inbound email!");
                        }

                        if (string.IsNullOrEmpty(context.DefaultContactDisplayName))
                        {
                            context.DefaultContactDisplayName = eSdkEmail.From;
                            log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... DefaultContactDisplayName was empty, get it from eSdkInboundEmail.FromPerFromsonal = " + context.DefaultContactDisplayName + " for an Inbound email!");
                        }
                    }
                }
            }
            else if (openMediaInteraction.InteractionSubtype == "OutboundReply" || openMediaInteraction.InteractionSubtype == "OutboundNew")
            {
                direction = "Outbound";
                if (!string.IsNullOrEmpty(eSdkEmail.FromPersonal))
                {
                    context.DefaultContactDisplayName = eSdkEmail.FromPersonal;
                    log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... get DefaultContactDisplayName from eSdkEmail.FromPersonal = " + context.DefaultContactDisplayName + " for an Outbound email!");
                }
                else if (!string.IsNullOrEmpty(eSdkEmail.From))
                {
                    context.DefaultContactDisplayName = eSdkEmail.From;
                    log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... get DefaultContactDisplayName from eSdkEmail.From = " + context.DefaultContactDisplayName + " for an Outbound email!");
                }
                if (!string.IsNullOrEmpty(defaultFromAddress))
                {
                    log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... context.From = defaultFromAddress = " + defaultFromAddress);
                    context.From = defaultFromAddress;
                }
                else
                {
                    context.From = eSdkEmail.From;
                    log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... defaultFromAddress = null >> context.From = eSdkEmail.From " + eSdkEmail.From + " for an Outbound email!");
                }
            }

            // same for all cases
            context.DefaultPartyDisplayName = contactFullName;
            if (string.IsNullOrEmpty(contactFullName))
            {
                context.DefaultPartyDisplayName = EmailUtils.GetPartyDisplayName(eSdkEmail, direction, null /* here it doesn't matter so we give null value */, log);
                log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... parameter contactFullName is null or empty... calls GetPartyDisplayName... = " + context.DefaultPartyDisplayName);
            }
            else
            {
                if (direction == "Inbound")
                {
                    context.DefaultPartyDisplayName = context.DefaultContactDisplayName;
                    log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... parameter contactFullName is empty... DefaultPartyDisplayName = DefaultContactDisplayName = "+context.DefaultPartyDisplayName+" for an Inbound email!");
                }
                log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... parameter contactFullName is empty... do nothing for the party...");
            }

            context.Subject = GetInLineForwardSubject(eSdkEmail.Subject, overriddenInLineFwdPrefix, log);

            log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext :      MessageText (in) - " + eSdkEmail.MessageText);
            log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext :   StructuredText (in) - " + eSdkEmail.StructuredText);

            //populate signature parameters to insert for later use
            context.SignatureParametersToInsert = signatureParametersToInsert;

            string textSignature = null;
            string htmlSignature = null;
            if (signatureParametersToInsert != null)
            {
                textSignature = signatureParametersToInsert.TryGetValue("text") as string;
                htmlSignature = signatureParametersToInsert.TryGetValue("structuredText") as string;
            }

            string quoteHeader = OpenMediaOptions.Default.EmailQuoteHeader;
            string replyBody = "\n" + quoteHeader;
            string dateStr = "";
            dateStr = ((IInteraction)eSdkEmail).StartDate.ToLocalTime().ToString("g");

            // Here ccStr holds the contact display name and fills <contact>, while the Cc list,
            // ccRecipientsStr, fills <cc>. The other tags are filled as in the reply builder.
            string ccStr = context.DefaultContactDisplayName;
            string toStr = RecipientArrayToString(eSdkEmail.To);
            string ccRecipientsStr = RecipientArrayToString(eSdkEmail.Cc);

            replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_DATE, dateStr.Replace(@"\$", @"\\\$"));

            if (!string.IsNullOrEmpty(ccStr))
            {
                replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_CONTACT, ccStr.Replace(@"\$", @"\\\$"));
                context.ReplaceContactTag = false;
                log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... use " + ccStr + " to fill in EmailQuoteHeader");
            }
            else
            {
                context.ReplaceContactTag = true;
                log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext... no value to fill in EmailQuoteHeader... it will be done later");
            }
            replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_CC, ccRecipientsStr.Replace(@"\$", @"\\\$"));
            replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_TO, toStr.Replace(@"\$", @"\\\$"));
            if (!string.IsNullOrEmpty(((IOpenMediaInteraction)eSdkEmail).Subject))
            {
                replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_SUBJECT, ((IOpenMediaInteraction)eSdkEmail).Subject.Replace(@"\$", @"\\\$"));
            }

            if (eSdkEmail.From != null)
            {
                if (replyBody.IndexOf(EmailUtils.QUOTE_HEADER_PERSONAL) > -1)
                {
                    if (eSdkEmail.FromPersonal != null)
                    {
                        replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_PERSONAL, eSdkEmail.FromPersonal.Replace(@"\$", @"\\\$"));
                    }
                    else
                    {
                        replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_PERSONAL, "");
                        if (eSdkEmail.From != null)
                        {
                            replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_FROM, eSdkEmail.From.Replace(@"\$", @"\\\$"));
                        }
                        else
                        {
                            replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_FROM, "");
                        }
                    }
                    if (eSdkEmail.From != null)
                    {
                        replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_FROM, "<" + eSdkEmail.From.Replace(@"\$", @"\\\$") + ">");
                    }

                }
                else if (eSdkEmail.From != null)
                {
                    replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_FROM, eSdkEmail.From.Replace(@"\$", @"\\\$"));
                }
                else
                {
                    replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_FROM, "");
                }
            }

            log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext :      in line forward header - " + replyBody);

            string quoteBody = replyBody;

            // Body extraction, HTML assembly and plain-text quoting repeat the reply builder step
            // for step, including the html/auto/plain-text choice and the signature-dependent
            // leading break.
            string inboundStructuredTextMimeType = eSdkEmail.StructuredTextMimeType;
            string bodyHtml = null;
            string bodyText = null;
            string extractedStyle = string.Empty;

            log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext : ... EmailReplyFormat = " + OpenMediaOptions.Default.EmailReplyFormat);

            if (eSdkEmail.StructuredText != null)
            {
                log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext : ... StructuredText != null");

                if (inboundStructuredTextMimeType != null &&
                    (inboundStructuredTextMimeType.StartsWith("text/html") ||
                        inboundStructuredTextMimeType.StartsWith("message/rfc822")))
                {
                    log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext : ... mime html || rfc822... ExtractHtmlBody");
                    bodyHtml = EmailUtils.ExtractHtmlBody(eSdkEmail.StructuredText, log);
                    if (bodyHtml == "")
                    {
                        bodyHtml = eSdkEmail.StructuredText;
                        log.Warn("Body extract aborted with structured text :\n" + bodyHtml);
                    }
                    else
                    {
                        extractedStyle = EmailUtils.ExtractHtmlStyle(eSdkEmail.StructuredText, bodyHtml);
                    }
                }
                else
                {
                    log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext : ... reply body cf InboundEmail.MessageText");
                    bodyHtml = eSdkEmail.MessageText; // as html?! better than nothing if msg is purely textual...
                    if (bodyHtml != null)
                    {
                        bodyHtml = EmailUtils.TextToHtml(eSdkEmail.MessageText, true);   
                    }
                }
                if (bodyHtml == null)
                {
                    bodyHtml = "";
                }
            }

            if (OpenMediaOptions.Default.EmailReplyFormat.ToLower() == "html" || (OpenMediaOptions.Default.EmailReplyFormat.ToLower() == "auto" && eSdkEmail.StructuredText != null))
            {
                //populate reply structured text
                if (eSdkEmail.StructuredText == null)
                {
                    log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext : ... StructuredText == null... reply body cf InboundEmail.MessageText");
                    bodyHtml = eSdkEmail.MessageText; // as html?! better than nothing if msg is purely textual...
                    if (bodyHtml != null)
                    {
                        bodyHtml = EmailUtils.TextToHtml(eSdkEmail.MessageText, true);
                    }
                    if (bodyHtml == null)
                    {
                        bodyHtml = "";
                    }
                }

                string fontFamily = OpenMediaOptions.Default.EmailLastFontFamily;
                string fontSize = OpenMediaOptions.Default.EmailLastFontSize;
                string startStr = "<html>" + extractedStyle + "<body style=\"";
                if (!string.IsNullOrEmpty(fontFamily))
                {
                    startStr += "font-family:" + fontFamily + ";";
                }
                if (!string.IsNullOrEmpty(fontSize))
                {
                    startStr += "font-size:" + fontSize + ";";
                }

                startStr += "\">";
                string bodyStarter = startStr;
                string dateAndSubjectForHtml = "<span style=\"font-family:Segoe UI;font-size:" + System.Windows.SystemFonts.MessageFontSize + ";\">" + TextToHtml(replyBody, false) + "</span>";
                string htmlBody = "<blockquote style=\"font-family:" + System.Windows.SystemFonts.MessageFontFamily.Source + ";font-size:" + System.Windows.SystemFonts.MessageFontSize + ";\">" + bodyHtml + "</blockquote>";

                //insert initial signature and text
                if (!string.IsNullOrEmpty(htmlSignature) || !string.IsNullOrEmpty(textSignature))
                {
                    bodyStarter = startStr + dateAndSubjectForHtml + htmlBody + "</body></html>";      
                }
                else
                {
                    bodyStarter = startStr + "<br/>" + dateAndSubjectForHtml + htmlBody + "</body></html>";   
                }

                context.StructuredText = bodyStarter;
                context.StructuredTextMimeType = "text/html; charset=utf-8";

                log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext :         html body - " + bodyHtml);
                log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext : >> StructuredText - " + bodyStarter);
            }

            if (eSdkEmail.MessageText != null || OpenMediaOptions.Default.EmailReplyFormat.ToLower() == "plain-text")
            {
                log.Debug("[.Email.InLineForward.] GetInLineForwardEmailContext : ... StructuredText == null || MessageText not empty... reply body cf MessageText");
                bodyText = eSdkEmail.MessageText;
                if (!string.IsNullOrEmpty(htmlSignature) || !string.IsNullOrEmpty(textSignature))
                {
                    replyBody = replyBody + "\n" + OpenMediaOptions.Default.EmailQuoteChar + " ";
                }
                else
                {
                    replyBody = "\n" + replyBody + "\n" + OpenMediaOptions.Default.EmailQuoteChar + " ";
                }
                if (bodyText == null)
                {
                    replyBody = OpenMediaOptions.Default.EmailQuoteChar;
                }
                else
                {
                    bodyText = bodyText.Replace("\n", "\n" + OpenMediaOptions.Default.EmailQuoteChar.Replace(@"\$", @"\\\$") + " ");
                    replyBody += bodyText;
                }

                context.MessageText = replyBody;

                log.Debug("[.Email.InLineForward.] GetReplyEmailContext :       MessageText - " + replyBody);
            }

            // There is no includeOriginalText switch here, so the generated bodies are kept. The
            // Original* fields accumulate header, structured text and message text as in the reply
            // builder.
            if (eSdkEmail.StructuredText != null)
            {
                quoteBody += "\n" + eSdkEmail.StructuredText;
                context.OriginalStructuredText = quoteBody;
            }
            if (eSdkEmail.MessageText != null)
            {
                quoteBody += "\n" + eSdkEmail.MessageText;
                context.OriginalMessageText = quoteBody;
            }

            context.IncludeOriginalTextInReply = true; // always include original text when forwarding
            return context;
        }

        /// <summary>
        /// Reads a signature file and returns its content without field-code rendering. A .txt file
        /// goes under "textToRender". An .htm or .html file goes under "structuredTextToRender",
        /// reduced to its body part by ExtractHtmlBody. These keys differ from the "text" and
        /// "structuredText" keys read by the context builders. Problems are reported as a single
        /// "error" entry holding the localised message, or the English text when TranslateFormat
        /// returns null.
        /// </summary>
        public static IDictionary<string, object> GetSignatureParametersFromFile(string filePath, ILogger log)
        {
            IDictionary<string, object> retVal = new Dictionary<string, object>();

            // An empty path returns at once with the location-missing message. This check sits
            // outside the try block.
            if (string.IsNullOrEmpty(filePath))
            {
                log.Debug("[.Email.Sign.] GetSignatureParametersFromFile return NULL: option only contains file:");
                retVal["error"] = LanguageDictionary.Current.TranslateFormat("Warning.EmailFileSignatureError.LocationMissing", "Text", "email.signature") ?? "file location is missing in Option 'email.signature'";
                return retVal;
            }

            try
            {
                FileInfo sigFileInfo = new FileInfo(filePath);
                // A path naming a directory also counts as not found, as FileInfo.Exists is false
                // for directories. The file is opened before its extension is checked, so an
                // unreadable file reports a read error even when its extension would have been
                // refused.
                if (sigFileInfo.Exists)
                {
                    FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                    if (fileStream != null)
                    {
                        // The extension is compared case-insensitively, so .TXT or .Html are
                        // accepted. Any other extension, or none at all, gives the wrong-format
                        // message.
                        if (!string.IsNullOrEmpty(sigFileInfo.Extension) && (sigFileInfo.Extension.ToLower() == ".txt" || sigFileInfo.Extension.ToLower() == ".htm" || sigFileInfo.Extension.ToLower() == ".html"))      // can be .txt or .htm signature file
                        {
                            //compute signature
                            string fileContent = null;
                            using (StreamReader reader = new StreamReader(fileStream))
                            {
                                if (reader != null)
                                {
                                    fileContent = reader.ReadToEnd();
                                    reader.Close();
                                }
                            }

                            // Both .htm and .html go through ExtractHtmlBody, which returns the
                            // file content whole when it has no body tag.
                            if (sigFileInfo.Extension.ToLower() == ".txt")
                            {
                                log.Debug("[.Email.Sign.] GetSignatureParametersFromFile returns textToRender");
                                retVal["textToRender"] = fileContent;
                            }
                            else
                            {
                                log.Debug("[.Email.Sign.] GetSignatureParametersFromFile returns textToRender");
                                retVal["structuredTextToRender"] = EmailUtils.ExtractHtmlBody(fileContent, log);
                            }

                            fileStream.Close();
                            fileStream = null;
                        }
                        else
                        {
                            log.Debug("[.Email.Sign.] GetSignatureParametersFromFile return NULL: file is not a .txt nor a .htm nor a .html");
                            retVal["error"] = LanguageDictionary.Current.TranslateFormat("Warning.EmailFileSignatureError.WrongFileFormat", "Text", filePath, "email.signature") ?? "file '" + filePath + "' defined in Option 'email.signature' is not a .txt nor a .htm nor a .html file";

                            fileStream.Close();
                            fileStream = null;
                        }
                    }
                }
                else
                {
                    //Display error message
                    log.Debug("[.Email.Sign.] GetSignatureParametersFromFile... file not found!");
                    retVal["error"] = LanguageDictionary.Current.TranslateFormat("Warning.EmailFileSignatureError.FileNotFound", "Text", filePath, "email.signature") ?? "file '" + filePath + "' defined in option 'email.signature' not found";
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while opening, reading or extracting is mapped to the
                // read-error message, and its details go only to the debug log.
                log.Debug("[.Email.Sign.] GetSignatureParametersFromFile return NULL: exception reading the file... " + ex.ToString());
                retVal["error"] = LanguageDictionary.Current.TranslateFormat("Warning.EmailFileSignatureError.ReadingFile", "Text", filePath, "email.signature") ?? "error reading file '" + filePath + "' defined in option 'email.signature'";
            }

            return retVal;
        }

        /// <summary>
        /// Follows the same reading and error rules as the overload above. The content is stored
        /// under "text" for .txt files, or under "structuredText" for the HTML body part, the keys
        /// the context builders look for. Field codes are rendered first, but only when a container
        /// is given and the registered contact-service channel is Opened; otherwise the raw content
        /// is stored. A failed resolve or render lands in the catch block and gives the read-error
        /// message.
        /// </summary>
        public static IDictionary<string, object> GetSignatureParametersFromFile(string filePath, IInteraction eSdkInteraction, IAgent eSdkAgent, IUnityContainer container, ILogger log)
        {
            IDictionary<string, object> retVal = new Dictionary<string, object>();

            if (string.IsNullOrEmpty(filePath))
            {
                log.Debug("[.Email.Sign.] GetSignatureParametersFromFile return NULL: option only contains file:");
                retVal["error"] = LanguageDictionary.Current.TranslateFormat("Warning.EmailFileSignatureError.LocationMissing", "Text", "email.signature") ?? "file location is missing in Option 'email.signature'";
                return retVal;
            }

            try
            {
                FileInfo sigFileInfo = new FileInfo(filePath);
                if (sigFileInfo.Exists)
                {
                    FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                    if (fileStream != null)
                    {
                        if (!string.IsNullOrEmpty(sigFileInfo.Extension) && (sigFileInfo.Extension.ToLower() == ".txt" || sigFileInfo.Extension.ToLower() == ".htm" || sigFileInfo.Extension.ToLower() == ".html"))
                        {
                            //compute signature
                            string fileContent = null;
                            using (StreamReader reader = new StreamReader(fileStream))
                            {
                                if (reader != null)
                                {
                                    fileContent = reader.ReadToEnd();
                                    reader.Close();
                                }
                            }

                            // The enterprise contact service does the rendering. The desktop
                            // contact service is resolved only to supply the application passed to
                            // channel registration. CustomFieldCodes from CoreOptions are handed
                            // to the renderer together with the interaction and agent.
                            if (container != null)
                            {
                                IEnterpriseServiceProvider provider = container.Resolve<IEnterpriseServiceProvider>();
                                Torravan.Enterprise.Services.IContactService contactService = provider.Resolve<Torravan.Enterprise.Services.IContactService>("contactService");
                                Torravan.Desktop.Modules.Core.SDK.Contact.IContactService contactManager = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Contact.IContactService>();
                                IChannelManager channelManager = container.Resolve<IChannelManager>();
                                IClientChannel channel = channelManager.Register(contactManager.UCSApp, "IW@ContactService");
                                KeyValueCollection keyValues = CoreOptions.Default.CustomFieldCodes;

                                // A channel that is null or not Opened skips rendering without an
                                // error, so field codes stay in the text as written.
                                if (channel != null && channel.State == Torravan.Platform.Commons.Protocols.ChannelState.Opened)
                                {
                                    fileContent = contactService.RenderFieldCodes(channel, fileContent, eSdkInteraction, eSdkAgent, keyValues);
                                }
                            }

                            // As in the overload above, the HTML content is cut to its body part
                            // after rendering, so field codes anywhere in the file are rendered
                            // before extraction.
                            if (sigFileInfo.Extension.ToLower() == ".txt")
                            {
                                log.Debug("[.Email.Sign.] GetSignatureParametersFromFile returns signature-text");
                                retVal["text"] = fileContent;
                            }
                            else
                            {
                                log.Debug("[.Email.Sign.] GetSignatureParametersFromFile returns signature-structuredText");
                                // Render html template using html body:<body>* *</body>
                                retVal["structuredText"] = EmailUtils.ExtractHtmlBody(fileContent, log);
                            }

                            fileStream.Close();
                            fileStream = null;
                        }
                        else
                        {
                            log.Debug("[.Email.Sign.] GetSignatureParametersFromFile return NULL: file is not a .txt nor a .htm nor a .html");
                            retVal["error"] = LanguageDictionary.Current.TranslateFormat("Warning.EmailFileSignatureError.WrongFileFormat", "Text", filePath, "email.signature") ?? "file '" + filePath + "' defined in Option 'email.signature' is not a .txt nor a .htm nor a .html file";

                            fileStream.Close();
                            fileStream = null;
                        }
                    }
                }
                else
                {
                    log.Debug("[.Email.Sign.] GetSignatureParametersFromFile... file not found!");
                    retVal["error"] = LanguageDictionary.Current.TranslateFormat("Warning.EmailFileSignatureError.FileNotFound", "Text", filePath, "email.signature") ?? "file '" + filePath + "' defined in option 'email.signature' not found";
                }
            }
            catch (Exception ex)
            {
                log.Debug("[.Email.Sign.] GetSignatureParametersFromFile return NULL: exception reading the file... " + ex.ToString());
                retVal["error"] = LanguageDictionary.Current.TranslateFormat("Warning.EmailFileSignatureError.ReadingFile", "Text", filePath, "email.signature") ?? "error reading file '" + filePath + "' defined in option 'email.signature'";
            }

            return retVal;
        }

        /// <summary>
        /// Resend wrapper: the context is built by the overload below, and doNotThread is stored on
        /// it afterwards.
        /// </summary>
        public static ReplyEmailContext GetResendEmailContext(IEmailInteraction eSdkParentEmail, IEmailInteraction eSdkInitialEmail, string inboundFromWorkbinId,
            string defaultFromAddress, string contactFullName, Dictionary<string, object> signatureParametersToInsert, ILogger log,
            bool includeOriginalText, string referenceId, bool doNotThread, string overriddenReplyPrefix)
        {
            ReplyEmailContext context = GetResendEmailContext(eSdkParentEmail, eSdkInitialEmail, inboundFromWorkbinId, defaultFromAddress,
                                                            contactFullName, signatureParametersToInsert, log,
                                                             includeOriginalText, referenceId, overriddenReplyPrefix);
            if (context != null)
            {
                context.DoNotThread = doNotThread;
            }
            return context;
        }

        /// <summary>
        /// Builds the context for resending an email. The parent email, when given, decides the
        /// subtype branch and supplies the mailbox and addressee. The initial email supplies Cc,
        /// subject, header values and quoted bodies.
        /// </summary>
        public static ReplyEmailContext GetResendEmailContext(IEmailInteraction eSdkParentEmail, IEmailInteraction eSdkInitialEmail, string inboundFromWorkbinId,
            string defaultFromAddress, string contactFullName, Dictionary<string, object> signatureParametersToInsert, ILogger log,
            bool includeOriginalText, string referenceId, string overriddenReplyPrefix)
        {
            ReplyEmailContext context = new ReplyEmailContext();

            // A non-null parent is the only one tested for OpenMediaInteraction; the initial email
            // is used for that test only when the parent is null. If the tested email is not
            // open-media, an empty context is returned.
            OpenMediaInteraction openMediaInteraction = null;
            if (eSdkParentEmail != null)
            {
                openMediaInteraction = eSdkParentEmail as OpenMediaInteraction;
            }
            else if (eSdkInitialEmail != null)
            {
                openMediaInteraction = eSdkInitialEmail as OpenMediaInteraction;
            }

            if (openMediaInteraction == null)
            {
                log.WarnFormat("Parent or Initial Interaction is not an Open Media Interaction. Not creating reply email context.");
                return context;
            }

            // Only the two inbound subtypes match here, and InteractionType is not consulted,
            // unlike the reply and forward builders. With a default address, From is that address,
            // the parent's sender becomes the only InboundTo entry, and Cc comes from the initial
            // email.
            if (openMediaInteraction.InteractionSubtype == "InboundNew" || openMediaInteraction.InteractionSubtype == "InboundCustomerReply")
            {
                context.InboundFromWorkbinId = inboundFromWorkbinId;
                if (!string.IsNullOrEmpty(defaultFromAddress))
                {
                    context.From = defaultFromAddress;
                    if (eSdkParentEmail != null)
                    {
                        context.InboundMailBox = eSdkParentEmail.Mailbox;
                        context.InboundTo = new string[] { eSdkParentEmail.From };
                    }
                    if (eSdkInitialEmail != null)
                    {
                        context.InboundCc = eSdkInitialEmail.Cc;
                    }
                }
                else
                {
                    // Without a default address, From is the first To entry of the parent. A null
                    // To only logs a warning and leaves From null, while the mailbox and the
                    // single InboundTo entry still come from the parent.
                    if (eSdkParentEmail != null)
                    {
                        if (eSdkParentEmail.To != null)
                        {
                            context.From = eSdkParentEmail.To[0];
                        }
                        else if(((IInteraction)eSdkParentEmail).Id != null)
                        {
                            log.WarnFormat("GetResendEmailContext: To field in parent email [{0}] is null.", ((IInteraction)eSdkParentEmail).Id);
                        }
                        context.InboundMailBox = eSdkParentEmail.Mailbox;
                        context.InboundTo = new string[1];
                        context.InboundTo[0] = eSdkParentEmail.From;
                    }
                    else
                    {
                        log.Debug("[.Email.Resend.] EsdkParentEmail is null. Can't get information for ResendEmail");
                    }
                    if (eSdkInitialEmail != null)
                    {
                        context.InboundCc = eSdkInitialEmail.Cc;
                    }
                    else
                    {
                        log.Debug("[.Email.Resend.] EsdkInitialEmail is null. Can't get Cc information for ResendEmail");
                    }
                }
            }
            else if (openMediaInteraction.InteractionSubtype == "OutboundReply" || openMediaInteraction.InteractionSubtype == "OutboundNew")
            {
                context.InboundFromWorkbinId = inboundFromWorkbinId;
                if (!string.IsNullOrEmpty(defaultFromAddress))
                {
                    context.From = defaultFromAddress;
                }
                else
                {
                    context.From = null;
                    string[] recipients = new string[1];
                    if (openMediaInteraction.InteractionSubtype == "OutboundReply" && eSdkParentEmail != null)
                    {
                        recipients[0] = eSdkParentEmail.From;
                        context.InboundMailBox = eSdkParentEmail.Mailbox;
                    } 
                    else if (eSdkInitialEmail != null)
                    {
                        recipients[0] = eSdkInitialEmail.From;
                        context.InboundMailBox = eSdkInitialEmail.Mailbox;
                    }
                    context.InboundTo = recipients;
                    if (eSdkInitialEmail != null)
                    {
                        context.InboundCc = eSdkInitialEmail.Cc;
                    }
                }
            }
            // same for all cases

            if (eSdkInitialEmail != null)
            {
                // From here on everything comes from the initial email, not the parent. The
                // subject is always the reply form of the initial email's subject.
                context.Subject = GetReplySubject(eSdkInitialEmail.Subject, overriddenReplyPrefix, log);

                log.Debug("[.Email.Resend.] GetResendEmailContext :      MessageText (in) - " + eSdkInitialEmail.MessageText);
                log.Debug("[.Email.Resend.] GetResendEmailContext :   StructuredText (in) - " + eSdkInitialEmail.StructuredText);

                //populate signature parameters to insert for later use
                context.SignatureParametersToInsert = signatureParametersToInsert;

                string textSignature = null;
                string htmlSignature = null;
                if (signatureParametersToInsert != null)
                {
                    textSignature = signatureParametersToInsert.TryGetValue("text") as string;
                    htmlSignature = signatureParametersToInsert.TryGetValue("structuredText") as string;
                }

                string quoteHeader = OpenMediaOptions.Default.EmailQuoteHeader;
                string replyBody = "\n" + quoteHeader;
                string dateStr = "";
                if (eSdkInitialEmail != null)
                {
                    dateStr = ((IInteraction)eSdkInitialEmail).StartDate.ToLocalTime().ToString("g");
                }

                // The <contact> name comes from contactFullName, then the initial email's customer
                // display name, then From, and only last FromPersonal. This order differs from the
                // reply builder, which tries FromPersonal and never From.
                string contactStr = contactFullName;
                if (!string.IsNullOrEmpty(contactStr))
                {
                    log.Debug("[.Email.Resend.] GetResendEmailContext... contactStr = contactFullName = " + contactFullName);
                }

                if (string.IsNullOrEmpty(contactStr) &&  // initial info - resend
                    eSdkInitialEmail != null && ((IInteraction)eSdkInitialEmail).Customer != null && ((IInteraction)eSdkInitialEmail).Customer.DisplayName != null)
                {
                    contactStr = ((IInteraction)eSdkInitialEmail).Customer.DisplayName;
                    log.Debug("[.Email.Resend.] GetResendEmailContext... contactStr was empty, get it from eSdkInitialEmail.Customer.DisplayName = " + contactStr);
                }

                if (string.IsNullOrEmpty(contactStr))
                {
                    contactStr = eSdkInitialEmail.From;
                    log.Debug("[.Email.Resend.] GetResendEmailContext... contactStr was empty, get it from eSdkInitialEmail.From = " + contactStr);
                }

                if (string.IsNullOrEmpty(contactStr))
                {
                    contactStr = eSdkInitialEmail.FromPersonal;
                    log.Debug("[.Email.Resend.] GetResendEmailContext... contactStr was empty, get it from eSdkInitialEmail.FromPersonal = " + contactStr);
                }

                string toStr = RecipientArrayToString(eSdkInitialEmail.To);
                string ccStr = RecipientArrayToString(eSdkInitialEmail.Cc);

                replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_DATE, dateStr.Replace(@"\$", @"\\\$"));
                if (!string.IsNullOrEmpty(contactStr))
                {
                    replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_CONTACT, contactStr.Replace(@"\$", @"\\\$"));
                    context.ReplaceContactTag = false;
                    log.Debug("[.Email.Resend.] GetResendEmailContext... use " + contactStr + " to fill in EmailQuoteHeader");
                }
                else
                {
                    context.ReplaceContactTag = true;
                    log.Debug("[.Email.Resend.] GetResendEmailContext... no value to fill in EmailQuoteHeader... it will be done later");
                }
                replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_CC, ccStr.Replace(@"\$", @"\\\$"));
                replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_TO, toStr.Replace(@"\$", @"\\\$"));
                if (!string.IsNullOrEmpty(((IOpenMediaInteraction)eSdkInitialEmail).Subject))
                {
                    replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_SUBJECT, ((IOpenMediaInteraction)eSdkInitialEmail).Subject.Replace(@"\$", @"\\\$"));
                }

                if (eSdkInitialEmail.From != null)
                {
                    if (replyBody.IndexOf(EmailUtils.QUOTE_HEADER_PERSONAL) > -1)
                    {
                        if (eSdkInitialEmail.FromPersonal != null)
                        {
                            replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_PERSONAL, eSdkInitialEmail.FromPersonal.Replace(@"\$", @"\\\$"));
                        }
                        else
                        {
                            replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_PERSONAL, "");
                            if (eSdkInitialEmail.From != null)
                            {
                                replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_FROM, eSdkInitialEmail.From.Replace(@"\$", @"\\\$"));
                            }
                            else
                            {
                                replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_FROM, "");
                            }
                        }
                        if (eSdkInitialEmail.From != null)
                        {
                            replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_FROM, "<" + eSdkInitialEmail.From.Replace(@"\$", @"\\\$") + ">");
                        }
                    }
                    else if (eSdkInitialEmail.From != null)
                    {
                        replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_FROM, eSdkInitialEmail.From.Replace(@"\$", @"\\\$"));
                    }
                    else
                    {
                        replyBody = replyBody.Replace(EmailUtils.QUOTE_HEADER_FROM, "");
                    }
                }

                log.Debug("[.Email.Resend.] GetResendEmailContext :      reply header - " + replyBody);

                string quoteBody = replyBody;

                //
                // extract old mail body to insert it in new mail body
                //
                string inboundStructuredTextMimeType = eSdkInitialEmail.StructuredTextMimeType;
                string bodyHtml = null;
                string bodyText = null;

                log.Debug("[.Email.Resend.] GetResendEmailContext : ... EmailReplyFormat = " + OpenMediaOptions.Default.EmailReplyFormat);

                // Unlike the reply and forward builders, style blocks of the original are not
                // extracted here.
                if (eSdkInitialEmail.StructuredText != null)
                {
                    log.Debug("[.Email.Resend.] GetResendEmailContext : ... StructuredText != null");

                    if (inboundStructuredTextMimeType != null &&
                        (inboundStructuredTextMimeType.StartsWith("text/html") ||
                           inboundStructuredTextMimeType.StartsWith("message/rfc822")))     // rfc822 mime type = .eml file format
                    {
                        log.Debug("[.Email.Resend.] GetResendEmailContext : ... mime html || rfc822... ExtractHtmlBody");
                        bodyHtml = EmailUtils.ExtractHtmlBody(eSdkInitialEmail.StructuredText, log);
                        if (bodyHtml == "")
                        {
                            bodyHtml = eSdkInitialEmail.StructuredText;
                            log.Warn("Body extract aborted with structured text :\n" + bodyHtml);
                        }
                    }
                    else
                    {
                        log.Debug("[.Email.Resend.] GetResendEmailContext : ... reply body cf InboundEmail.MessageText");
                        bodyHtml = eSdkInitialEmail.MessageText; // as html?! better than nothing if msg is purely textual...
                        if (bodyHtml != null)
                        {
                            bodyHtml = EmailUtils.TextToHtml(eSdkInitialEmail.MessageText, true);
                        }
                    }
                    if (bodyHtml == null)
                    {
                        bodyHtml = "";
                    }
                }

                if (OpenMediaOptions.Default.EmailReplyFormat.ToLower() == "html" || (OpenMediaOptions.Default.EmailReplyFormat.ToLower() == "auto" && eSdkInitialEmail.StructuredText != null))
                {
                    //populate reply structured text
                    if (eSdkInitialEmail.StructuredText == null)
                    {
                        log.Debug("[.Email.Resend.] GetResendEmailContext : ... StructuredText == null... reply body cf InboundEmail.MessageText");
                        bodyHtml = eSdkInitialEmail.MessageText; // as html?! better than nothing if msg is purely textual...
                        if (bodyHtml != null)
                        {
                            bodyHtml = EmailUtils.TextToHtml(eSdkInitialEmail.MessageText, true);
                        }
                        if (bodyHtml == null)
                        {
                            bodyHtml = "";
                        }
                    }

                    string fontFamily = OpenMediaOptions.Default.EmailLastFontFamily;
                    string fontSize = OpenMediaOptions.Default.EmailLastFontSize;
                    string startStr = "<html><body style=\"";
                    if (!string.IsNullOrEmpty(fontFamily))
                    {
                        startStr += "font-family:" + fontFamily + ";";
                    }
                    if (!string.IsNullOrEmpty(fontSize))
                    {
                        startStr += "font-size:" + fontSize + ";";
                    }
                    
                    startStr += "\">";
                    string bodyStarter = startStr;

                    // The body tag is opened without extracted styles, and the quoted body goes
                    // into a plain blockquote without font styling. htmlBody already carries the
                    // closing body and html tags, so bodyStarter is complete once the escaped
                    // header is inserted. The header is not wrapped in a span either.
                    string htmlBody = "<blockquote>" + bodyHtml + "</blockquote></body></html>";

                    //insert initial signature and text
                    if (!string.IsNullOrEmpty(htmlSignature) || !string.IsNullOrEmpty(textSignature))
                    {
                        bodyStarter = startStr + EmailUtils.TextToHtml(replyBody, false) + htmlBody;
                    }
                    else
                    {
                        bodyStarter = startStr + "<br/>" + EmailUtils.TextToHtml(replyBody, false) + htmlBody;
                    }

                    context.StructuredText = bodyStarter;
                    context.StructuredTextMimeType = "text/html; charset=utf-8";

                    log.Debug("[.Email.Resend.] GetResendEmailContext :         html body - " + bodyHtml);
                    log.Debug("[.Email.Resend.] GetResendEmailContext : >> StructuredText - " + bodyStarter);
                }

                if (eSdkInitialEmail.MessageText != null || OpenMediaOptions.Default.EmailReplyFormat.ToLower() == "plain-text")
                {
                    log.Debug("[.Email.Resend.] GetResendEmailContext : ... StructuredText == null || MessageText not empty... reply body cf MessageText");
                    bodyText = eSdkInitialEmail.MessageText;
                    if (!string.IsNullOrEmpty(htmlSignature) || !string.IsNullOrEmpty(textSignature))
                    {
                        replyBody = replyBody + "\n" + OpenMediaOptions.Default.EmailQuoteChar + " ";
                    }
                    else
                    {
                        replyBody = "\n" + replyBody + "\n" + OpenMediaOptions.Default.EmailQuoteChar + " ";
                    }
                    if (bodyText == null)
                    {
                        replyBody = OpenMediaOptions.Default.EmailQuoteChar;
                    }
                    else
                    {
                        bodyText = bodyText.Replace("\n", "\n" + OpenMediaOptions.Default.EmailQuoteChar.Replace(@"\$", @"\\\$") + " ");
                        replyBody += bodyText;
                    }

                    context.MessageText = replyBody;

                    log.Debug("[.Email.Resend.] GetResendEmailContext :       MessageText - " + replyBody);
                }

                // As in the reply builder, includeOriginalText false blanks both generated bodies,
                // while the Original* fields are still filled.
                if (!includeOriginalText)
                {
                    context.MessageText = "";
                    context.StructuredText = "";
                }

                if (eSdkInitialEmail.StructuredText != null)
                {
                    quoteBody += "\n" + eSdkInitialEmail.StructuredText;
                    context.OriginalStructuredText = quoteBody;
                }
                if (eSdkInitialEmail.MessageText != null)
                {
                    quoteBody += "\n" + eSdkInitialEmail.MessageText;
                    context.OriginalMessageText = quoteBody;
                }
            }
            else
            {
                log.Error("[.Email.Resend.] GetResendEmailContext: eSdkInitialEmail is NULL !!!!");
            }

            // These are set on every path past the OpenMediaInteraction check, including when the
            // initial email is null. DoNotConfirmDeleteEmailWhenParentInboundNotAvailable is
            // always true for resends. ReferenceId is written only when a non-empty one is
            // supplied.
            context.IncludeOriginalTextInReply = includeOriginalText;
            context.DoNotConfirmDeleteEmailWhenParentInboundNotAvailable = true;

            if (!string.IsNullOrEmpty(referenceId))
            {
                context.ReferenceId = referenceId;
            }
            return context;
        }

        /// <summary>
        /// Extract paraemters of the html body from a html page
        /// </summary>
        /// <param name="htmlText"></param>
        public static int[] FindHtmlBodyPositions(string htmlText, ILogger log)
        {
            log.Debug("[.Email.] FindHtmlBodyPositions :    StructuredText - " + htmlText);
            // The result holds, in order: the index of the opening body tag, the index just past
            // its ">", the index of "</body>", and the index just past that. All four stay -1 when
            // no usable pair is found. Worked case: "<html><body>Hi</body></html>" gives {6, 12,
            // 14, 21}.
            int[] result = new int[] { -1, -1, -1, -1 };
            int startPos, endOpeningBodyTag, startEndBodyTag, endEndBodyTag;       // params extracted

            int tmpPos = 0;
            Regex rgxOpenBody = new Regex(OPEN_BODY_PATTERN, RegexOptions.Multiline | RegexOptions.IgnoreCase);
            // OPEN_BODY_PATTERN matches "<body>", or "<body" with attributes up to the next ">" on
            // the same line, in any case. Only the first match in the text counts.
            Match mOpenBody = rgxOpenBody.Match(htmlText);
            if (mOpenBody.Success)
            {
                startPos = mOpenBody.Index;
                endOpeningBodyTag = mOpenBody.Index + mOpenBody.Length;
                log.Debug("[.Email.] FindHtmlBodyPositions :  Found <body ...> - from : " + startPos + ", to : " + endOpeningBodyTag);
                // The search for the closing tag starts one character past the end of the opening
                // tag. tmpPos records that offset so that match indexes in tmpTxt can be mapped
                // back to positions in htmlText.
                tmpPos = endOpeningBodyTag + 1;
                string tmpTxt = htmlText.Substring(endOpeningBodyTag + 1);
                log.Debug("[.Email.] FindHtmlBodyPositions : StructuredTextTmp - " + tmpTxt);

                Regex rgxCloseBodyRexp = new Regex(CLOSE_BODY_OR_OPEN_BLOCKQUOTE_PATTERN, RegexOptions.Multiline | RegexOptions.IgnoreCase);
                Match mCloseBodyRexp = rgxCloseBodyRexp.Match(tmpTxt);
                // The first hit after the opening tag is either "</body>" or an opening blockquote
                // tag. A closing body tag found first ends the search at once; a blockquote found
                // first switches to counting blockquote nesting.
                if (mCloseBodyRexp.Success)
                {
                    string groupValue = mCloseBodyRexp.Value;
                    if (groupValue != null && groupValue.ToLowerInvariant().IndexOf("body") >= 0)          // found be body
                    {
                        startEndBodyTag = tmpPos + mCloseBodyRexp.Index;
                        endEndBodyTag = tmpPos + mCloseBodyRexp.Index + mCloseBodyRexp.Length;
                        log.Debug("[.Email.] FindHtmlBodyPositions :     Found </body> - from : " + startEndBodyTag + ", to : " + endEndBodyTag);
                        return new int[] { startPos, endOpeningBodyTag, startEndBodyTag, endEndBodyTag };
                    }
                    else
                    {
                        int pos = mCloseBodyRexp.Index + mCloseBodyRexp.Length;     // blockquote
                        tmpPos = tmpPos + pos + 1;
                        string tmpTxt2 = tmpTxt.Substring(pos + 1);
                        log.Debug("[.Email.] FindHtmlBodyPositions : StructuredTextTmp - " + tmpTxt2);
                        // nbBquotesOpen starts at 1 for the blockquote just found. Each later
                        // opening tag adds one and each closing tag subtracts one. The loop walks
                        // every match to the end of the text, so pos ends just past the last
                        // blockquote tag, and the count is checked only after the loop.
                        int nbBquotesOpen = 1;

                        Regex rgxOpenOrCloseBQuoteRexp = new Regex(OPEN_BLOCKQUOTE_OR_CLOSE_BLOCKQUOTE_PATTERN, RegexOptions.Multiline | RegexOptions.IgnoreCase);
                        MatchCollection mOpenOrCloseBQuoteRexp = rgxOpenOrCloseBQuoteRexp.Matches(tmpTxt2);
                        foreach (Match m in mOpenOrCloseBQuoteRexp)
                        {
                            groupValue = m.Value;
                            log.Debug("[.Email.] FindHtmlBodyPositions : Found <blockquote> - group : " + groupValue);
                            if (groupValue != null && groupValue.StartsWith("</"))
                            {
                                nbBquotesOpen--;
                            }
                            else
                            {
                                nbBquotesOpen++;
                            }

                            pos = m.Index + m.Length;
                            log.Debug("[.Email.] FindHtmlBodyPositions : Found <blockquote> - nb : " + nbBquotesOpen);
                            log.Debug("[.Email.] FindHtmlBodyPositions : Found <blockquote> - pos : " + pos);
                        }
                        // Only a count back at zero, meaning balanced blockquotes over the rest of
                        // the text, leads to a second search for "</body>" after the last
                        // blockquote tag. Any other count leaves the result at -1. The second
                        // match is accepted only when it is a closing tag.
                        if (nbBquotesOpen == 0)
                        {
                            tmpTxt = tmpTxt2.Substring(pos + 1);
                            log.Debug("[.Email.] FindHtmlBodyPositions : StructuredTextTmp - " + tmpTxt);
                            tmpPos = tmpPos + pos + 1;
                            Match mCloseBodyRexp2 = rgxCloseBodyRexp.Match(tmpTxt);
                            if (mCloseBodyRexp2.Success)
                            {
                                groupValue = mCloseBodyRexp2.Value;
                                if (groupValue.StartsWith("</"))
                                {
                                    startEndBodyTag = tmpPos + mCloseBodyRexp2.Index;
                                    endEndBodyTag = tmpPos + mCloseBodyRexp2.Index + mCloseBodyRexp2.Length + 1;
                                    log.Debug("[.Email.] FindHtmlBodyPositions :   Found </body> 2 - from : " + startEndBodyTag + ", to : " + endEndBodyTag);
                                    return new int[] { startPos, endOpeningBodyTag, startEndBodyTag, endEndBodyTag };
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Extract html body from a html page
        /// </summary>
        /// <param name="htmlText"></param>
        /// <returns></returns>
        public static string ExtractHtmlBody(string htmlText, ILogger log)
        {
            // A null input gives null. With no opening body tag, or no closing tag found by
            // FindHtmlBodyPositions, the text comes back whole. Otherwise the method returns the
            // part between the end of the opening tag and the start of the closing one, tags
            // excluded. In the worked case {6, 12, 14, 21} that is Substring(12, 2), giving "Hi".
            if (htmlText == null)
            {
                return null;
            }

            int[] pos = FindHtmlBodyPositions(htmlText, log);
            if (pos[0] >= 0)
            {
                int start = pos[1];
                // end is a length for Substring, computed as the closing tag's start minus the
                // opening tag's end.
                int end = pos[2] - pos[1];

                string tmp = htmlText.Substring(start, end);
                log.Debug("[.Email.] ExtractHtmlBody :         StructuredText.Substring - " + tmp);

                return tmp;
            }
            else
            {
                return htmlText;
            }
        }

        /// <summary>
        /// Returns every &lt;style&gt;…&lt;/style&gt; block of htmlText that does not appear inside
        /// htmlBody, concatenated in order. Only the bare "&lt;style&gt;" tag is recognised,
        /// case-insensitively; a tag with attributes is not. An unbalanced case returns "" and
        /// drops blocks already collected: a "&lt;/style&gt;" before its opening tag, a
        /// "&lt;style&gt;" with no later close, or a second "&lt;style&gt;" before the close.
        /// Example:
        /// "&lt;head&gt;&lt;style&gt;p{}&lt;/style&gt;&lt;/head&gt;&lt;body&gt;x&lt;/body&gt;" with
        /// body "x" gives "&lt;style&gt;p{}&lt;/style&gt;".
        /// </summary>
        public static string ExtractHtmlStyle(string htmlText, string htmlBody)
        {
            StringBuilder sbResult = new StringBuilder(string.Empty);

            if (htmlText == null || htmlBody == null)
            {
                return string.Empty;
            }

            int styleIndex = htmlText.IndexOf("<style>", StringComparison.InvariantCultureIgnoreCase);
            int styleEndIndex = htmlText.IndexOf("</style>", StringComparison.InvariantCultureIgnoreCase);

            while (styleIndex >= 0)
            {
                if (styleEndIndex > styleIndex)
                {
                    // The +8 is the length of "</style>", so each block includes its closing tag.
                    string extStyle = htmlText.Substring(styleIndex, styleEndIndex - styleIndex + 8);     
                    if (extStyle.IndexOf("<style>", 1, StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        //two styles imbricated
                        return string.Empty;
                    }
                    else if (htmlBody.IndexOf(extStyle, StringComparison.InvariantCulture) < 0)       // only text style is accepted
                    {
                        sbResult.Append(extStyle);
                    }
                    else
                    {
                        // do nothing : the style is really in the body
                    }
                }
                else
                {
                    return string.Empty;
                }
                // Both searches restart just past the last closing tag's start, so each pass moves
                // forward. The loop ends when no further "<style>" exists.
                styleIndex = htmlText.IndexOf("<style>", styleEndIndex + 1, StringComparison.InvariantCultureIgnoreCase);
                styleEndIndex = htmlText.IndexOf("</style>", styleEndIndex + 1, StringComparison.InvariantCultureIgnoreCase);
            }

            return sbResult.ToString();
        }

        /// <summary>
        /// Convert text to html
        /// </summary>
        /// <param name="text"></param>
        /// <param name="addLinkToUrl"></param>
        /// <returns></returns>
        public static string TextToHtml(string text, bool addLinkToUrl)
        {
            // lastIsSpace is true at the start of the text and after each newline, false after any
            // other character, and left unchanged by a space. As a result only spaces at the start
            // of a line become &nbsp; and keep their width, while spaces after other text stay
            // plain. For example, "  a  b\n c" gives "&nbsp;&nbsp;a  b<br/>&nbsp;c".
            bool lastIsSpace = true;
            StringBuilder sbResult = new StringBuilder();
            bool defaultLastIsSpaceValue = lastIsSpace;
            // Null or empty text gives one &nbsp; rather than "", so the empty line still takes up
            // space in the HTML.
            if (lastIsSpace == true && String.IsNullOrEmpty(text))
            {
                return @"&nbsp;";
            }
            if (text != null)
            {
                foreach (char c in text)
                {
                    // Only the double quote, <, > and & are escaped. Single quotes and tabs pass
                    // through unchanged, and \r is kept, so "\r\n" becomes "\r<br/>".
                    switch (c)
                    {
                        case ' ':
                            if (lastIsSpace == true)
                            {
                                sbResult.Append(@"&nbsp;");
                            }
                            else
                            {
                                sbResult.Append(' ');
                            }
                            continue;
                        case '\n':
                            sbResult.Append("<br/>");
                            lastIsSpace = defaultLastIsSpaceValue;              
                            continue;
                        case '"':
                            sbResult.Append("&quot;");
                            lastIsSpace = false;
                            continue;
                        case '<':
                            sbResult.Append("&lt;");
                            lastIsSpace = false;
                            continue;
                        case '>':
                            sbResult.Append("&gt;");
                            lastIsSpace = false;
                            continue;
                        case '&':
                            sbResult.Append("&amp;");
                            lastIsSpace = false;
                            continue;
                        default:
                            sbResult.Append(c);
                            lastIsSpace = false;
                            break;
                    }
                }
            }
            if (addLinkToUrl)
            {
                sbResult = new StringBuilder(Regex.Replace(sbResult.ToString(), EmailUtils.URL_PATTERN, "<a href=\"$0\">$0</a>"));
            }
            return sbResult.ToString();
        }

        /// <summary>
        /// Shortens text for log output according to EmailLogTruncatedLine. A value of -1 returns
        /// the text whole, 0 returns a fixed placeholder, and a positive n cuts the text at a line
        /// break and appends a truncation marker. Any exception, such as a null text with a
        /// positive n, is swallowed, and the text is returned as passed in.
        /// </summary>
        public static string ExtractOfText(string text)
        {
            string LogText = text;
            try
            {
                int n = OpenMediaOptions.Default.EmailLogTruncatedLine;
                if (n == -1)
                {
                    return LogText;
                }
                if (n == 0)
                {
                    return "<----- No Text ---->\n";
                }
                // i walks from one newline to the next while nbLines counts the newlines passed.
                // The loop stops at the text's last newline, or once nbLines reaches n with i then
                // at the following newline. With n = 1 and "a\nb\nc\nd", i stops at the second
                // newline, so "a\nb" plus the marker is returned. Text without any newline is
                // returned unchanged.
                int i = text.IndexOf('\n',0);
                int nbLines = 0;
                int lastChar = text.LastIndexOf('\n');
                while (i != -1)
                {
                    nbLines++;
                    if (lastChar == i)
                    {
                        break;
                    }
                    i = text.IndexOf('\n', i + 1);
                    if ((nbLines >= n))
                    {
                        break;
                    }
                }
                // Truncation needs both enough newlines counted and a newline to cut at. When n
                // equals the number of newlines, the cut falls on the last one, so "a\nb\nc" with
                // n = 2 gives "a\nb" plus the marker.
                if ((nbLines >= n) && (i != -1))
                {
                    LogText = text.Substring(0, i);
                    LogText += "\n<----- Truncated Text ---->\n";
                }
            }
            catch
            {
            }
            return LogText;
        }

        #region Reply Value of tags
        /// <summary>
        /// These are the tag placeholders looked for in the EmailQuoteHeader option. Each builder
        /// replaces them with plain string.Replace, so matching is exact and case-sensitive, and a
        /// tag with no value available stays in the header as written.
        /// </summary>
        public static readonly string QUOTE_HEADER_DATE = "<date>";
        public static readonly string QUOTE_HEADER_CONTACT = "<contact>";
        public static readonly string QUOTE_HEADER_SUBJECT = "<subject>";
        public static readonly string QUOTE_HEADER_FROM = "<from>";
        public static readonly string QUOTE_HEADER_PERSONAL = "<personal>";
        public static readonly string QUOTE_HEADER_TO = "<to>";
        public static readonly string QUOTE_HEADER_CC = "<cc>";
        /// <summary>
        /// These patterns are used by FindHtmlBodyPositions with IgnoreCase. An opening tag matches
        /// with "&gt;" right after the name, or with any characters lazily up to the first "&gt;"
        /// on the same line. The Multiline option changes nothing here, since no ^ or $ anchors are
        /// used.
        /// </summary>
        public static readonly string OPEN_BODY_PATTERN = @"<BODY(>|(?!>).*?>)";
        public static readonly string CLOSE_BODY_OR_OPEN_BLOCKQUOTE_PATTERN = @"</BODY>|<BLOCKQUOTE(>|(?!>).*?>)";
        public static readonly string OPEN_BLOCKQUOTE_OR_CLOSE_BLOCKQUOTE_PATTERN = @"</BLOCKQUOTE>|<BLOCKQUOTE(>|(?!>).*?>)";

        /// <summary>
        /// Url pattern
        /// </summary>
        public static readonly string URL_PATTERN =
            @"[h|H][t|T][t|T][p|P][s|S]?:\/\/[^\s|^\t|^,|^<,|^>,|^"",|^',|^(,|^)]*";
        #endregion
    }
}
