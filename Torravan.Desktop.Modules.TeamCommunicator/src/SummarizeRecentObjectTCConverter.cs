/*
 * Builds a localized tooltip line that sums up an ObjectTC's most recent interaction from its
 * start date, state, status and media type. Each raw field is rewritten in place into a translated
 * fragment. The fragments then fill a translated format whose placeholders are state, status with
 * media, and date. Text comes back only when a status is present and the date parses; otherwise,
 * or for a value that is not an ObjectTC, the result is an empty string.
 */
using System;
using System.Windows.Data;
using Torravan.Desktop.Modules.TeamCommunicator;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using System.Globalization;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class SummarizeRecentObjectTCConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ObjectTC objectTC = value as ObjectTC;

            if (objectTC != null)
            {
                LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

                string mediaStartDate = objectTC.RecentMediaStartDate;
                DateTime tempDate;
                DateTime currentDate = DateTime.Now;
                string mediaState = objectTC.RecentMediaState;
                string mediaStatus = objectTC.RecentMediaStatus;
                string stringFormat = null;
                //Convert date in right format
                if (!string.IsNullOrEmpty(mediaStartDate))
                {
                    // The date is parsed with the invariant culture but displayed with the current
                    // culture's short formats. If parsing fails, stringFormat stays null and
                    // nothing is returned, even though mediaStartDate still holds the raw text.
                    if (DateTime.TryParse(mediaStartDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempDate))
                    {

                        // Compares the calendar day with the local now. Today shows the time alone
                        // with the "at" format; any other day shows date and time with the "on"
                        // format.
                        if ((tempDate.Year == currentDate.Year) && tempDate.Month == currentDate.Month && tempDate.Day == currentDate.Day)
                        {
                            mediaStartDate = string.Format("{0}", tempDate.ToShortTimeString());
                            stringFormat = dict.Translate("TeamCommunicator.ContactTCView.Recent.ToolTip.MessageWithTimeTitle", "Text", "{0}{1} at {2}", typeof(string)) as string;
                        }
                        else
                        {
                            mediaStartDate = string.Format("{0} {1}", tempDate.ToShortDateString(), tempDate.ToShortTimeString());
                            stringFormat = dict.Translate("TeamCommunicator.ContactTCView.Recent.ToolTip.MessageWithDateTitle", "Text", "{0}{1} on {2}", typeof(string)) as string;
                        }
                    }
                }

                //Convert mediaState in right format
                if (!string.IsNullOrEmpty(mediaState))
                {
                    // Only the exact lowercase values "missed" and "processed" are translated.
                    // They get a trailing space so they join the status through "{0}{1}". Any
                    // other state passes through unchanged, with no space.
                    string missed = dict.Translate("TeamCommunicator.ContactTCView.Recent.ToolTip.MissedTitle", "Text", "Missed", typeof(string)) as string;
                    string processed = dict.Translate("TeamCommunicator.ContactTCView.Recent.ToolTip.ProcessedTitle", "Text", "Answered", typeof(string)) as string;
                    if (mediaState == "missed")
                        mediaState = string.Format("{0} ", missed);
                    else if (mediaState == "processed")
                        mediaState = string.Format("{0} ", processed);
                }

                //Convert mediaStatus in right format
                if (!string.IsNullOrEmpty(mediaStatus))
                {
                    // A status outside these six keeps its raw text.
                    switch (mediaStatus)
                    {
                        case "transfer": mediaStatus = dict.Translate("TeamCommunicator.ContactTCView.Recent.ToolTip.TransferTitle", "Text", "Transfer", typeof(string)) as string;
                            break;

                        case "conference": mediaStatus = dict.Translate("TeamCommunicator.ContactTCView.Recent.ToolTip.ConferenceTitle", "Text", "Conference", typeof(string)) as string;
                            break;

                        case "consult": mediaStatus = dict.Translate("TeamCommunicator.ContactTCView.Recent.ToolTip.ConsultationTitle", "Text", "Consultation", typeof(string)) as string;
                            break;

                        case "internal": mediaStatus = dict.Translate("TeamCommunicator.ContactTCView.Recent.ToolTip.InternalTitle", "Text", "Internal", typeof(string)) as string;
                            break;

                        case "inbound": mediaStatus = dict.Translate("TeamCommunicator.ContactTCView.Recent.ToolTip.InboundTitle", "Text", "Inbound", typeof(string)) as string;
                            break;

                        case "outbound": mediaStatus = dict.Translate("TeamCommunicator.ContactTCView.Recent.ToolTip.OutcomingTitle", "Text", "Outcoming", typeof(string)) as string;
                            break;
                    }

                    // The media name follows the status after a space, e.g. "inbound" with "voice"
                    // gives "Inbound Call". The media type is only used when a status exists.
                    switch (objectTC.RecentMediaType)
                    {
                        case "voice": mediaStatus = string.Format("{0} {1}", mediaStatus, dict.Translate("TeamCommunicator.ContactTCView.Recent.ToolTip.VoiceTitle", "Text", "Call", typeof(string)) as string);
                            break;

                        case "im": mediaStatus = string.Format("{0} {1}", mediaStatus, dict.Translate("Media.IM.Name", "Text", "instant messaging", typeof(string)) as string);
                            break;

                        case "chat": mediaStatus = string.Format("{0} {1}", mediaStatus, dict.Translate("TeamCommunicator.ContactTCView.Recent.ToolTip.ChatTitle", "Text", "Chat", typeof(string)) as string);
                            break;
                        
                        
                        // The three SMS-related types share one label.
                        case "sms":
                        case "smssession":
                        case "mms": mediaStatus = string.Format("{0} {1}", mediaStatus, dict.Translate("TeamCommunicator.ContactTCView.Recent.ToolTip.SmsTitle", "Text", "SMS", typeof(string)) as string);
                            break;

                        case "email": mediaStatus = string.Format("{0} {1}", mediaStatus, dict.Translate("TeamCommunicator.ContactTCView.Recent.ToolTip.EmailTitle", "Text", "Email", typeof(string)) as string);
                            break;

                        // Any other media type, including null, is named by the IMediaController
                        // resolved from the container on each call.
                        default: mediaStatus = string.Format("{0} {1}", mediaStatus, ContainerAccessPoint.Container.Resolve<IMediaController>().GetMediaDisplayName(objectTC.RecentMediaType));
                            break;
                    }
                }

                // Example with default texts: state "missed", status "inbound", type "voice",
                // started today at 14:05 gives "Missed Inbound Call at 2:05 PM" under en-US. A
                // missing state leaves {0} empty.
                if (!string.IsNullOrEmpty(mediaStatus) && !string.IsNullOrEmpty(mediaStartDate) && stringFormat != null)
                    return string.Format(stringFormat, mediaState, mediaStatus, mediaStartDate);
            }
            return string.Empty;
        }

        /// <summary>
        /// One-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
