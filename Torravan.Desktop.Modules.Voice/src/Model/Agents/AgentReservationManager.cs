/*
 * Tracks whether the agent's voice media is reserved and for how long, using reservation events
 * from the agent event stream. HandleAgentEvent picks EventAgentReserved messages out of incoming
 * envelopes. It turns each timeout into an absolute expiration time held in one field.
 * IsMediaVoiceReserved and TextualRemainingTime read that field and compare it with the current
 * clock. The remaining time is rendered in hours, minutes and seconds through the current
 * culture's language dictionary.
 */
using System;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Agent;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Tomers.WPF.Localization;
using IAgent = Torravan.Enterprise.Agent.IAgent;

namespace Torravan.Desktop.Modules.Voice.Model.Agents
{
    public class AgentReservationManager : IAgentReservationManager
    {
        private readonly ILogger log;
        public AgentReservationManager(ILogger log)
        {
            // All later messages from this instance go to a child logger named after the class,
            // not to the logger that was passed in.
            this.log = log.CreateChildLogger("AgentReservationManager");

            if (this.log.IsDebugEnabled)
            {
                this.log.Debug("AgentReservationManager: created");
            }
        }

        /// <summary>
        /// Reservations whose Place ends with this suffix are dropped in HandleAgentEvent, so they
        /// never change the expiration time.
        /// </summary>
        public const string privateReservationSuffix = "@WDE";
        public string PrivateReservationSuffix
        {
            get { return privateReservationSuffix; }
        }

        private IMediaVoice mediaVoice = null;
        public IMediaVoice MediaVoice
        {
            get { return mediaVoice; }
            set
            {
                mediaVoice = value;
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("AgentReservationManager: initialized with media {0}", mediaVoice.LogSet);
                }
            }
        }

        public bool IsMediaVoiceReserved
        {
            get
            {
                // DateTime.MinValue means no reservation has been recorded yet. Once one has, the
                // media counts as reserved only until the local clock passes the stored time. For
                // example, a reservation set at 10:00:00 with a 30 s timeout stops being reserved
                // after 10:00:30.
                return this.reservationExpirationTime > DateTime.MinValue && DateTime.Now < this.reservationExpirationTime;
            }
        }

        /// <summary>
        /// Starts at DateTime.MinValue and is only ever moved forward by HandleAgentEvent; nothing
        /// in this class resets it.
        /// </summary>
        private DateTime reservationExpirationTime = DateTime.MinValue;
        public DateTime ReservationExpirationTime
        {
            get { return this.reservationExpirationTime; }
        }

        /// <summary>
        /// Null envelopes, headers or contexts, and messages of any type other than
        /// EventAgentReserved, are ignored and leave the current expiration unchanged.
        /// </summary>
        public void HandleAgentEvent(IEnvelope<IAgent> eventAgent)
        {
            if (eventAgent != null && eventAgent.Header != null && eventAgent.Header.CurrentContext != null)
            {
                EventAgentReserved eventAgentReserved = eventAgent.Header.CurrentContext.msg as EventAgentReserved;
                if (eventAgentReserved != null)
                {
                    // The check is an ordinal EndsWith on Place, so for example "Place1@WDE" is
                    // skipped while a Place that only contains the suffix somewhere else is not.
                    if (!string.IsNullOrEmpty(eventAgentReserved.Place) && eventAgentReserved.Place.EndsWith(this.PrivateReservationSuffix))
                    {
                        if (log.IsWarnEnabled)
                        {
                            log.WarnFormat("AgentReservationManager: EventAgentReserved is ignored, it comes from WDE");
                        }
                        return;
                    }
                    // Timeout is taken as milliseconds because it fills the milliseconds argument
                    // of TimeSpan. For example, Timeout 45000 gives now + 45 s. A later
                    // reservation replaces the earlier one rather than extending it.
                    this.reservationExpirationTime = DateTime.Now + new TimeSpan(0, 0, 0, 0, eventAgentReserved.Timeout);
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("AgentReservationManager: reservationExpirationTime set to {0}", this.reservationExpirationTime);
                    }
                }
            }
        }

        public string TextualRemainingTime
        {
            get
            {
                // Once the reservation has expired this difference is negative, and
                // GetTextualTimeSpan receives it unchanged.
                var remainingTimeSpan = this.reservationExpirationTime - DateTime.Now;
                return GetTextualTimeSpan(remainingTimeSpan);
            }
        }


        /// <summary>
        /// Picks the coarsest form that fits: hours, minutes and seconds when at least one whole
        /// hour remains; minutes and seconds when at least one minute remains; otherwise seconds
        /// alone. Format strings and unit labels come from the dictionary, and the given defaults
        /// are used when a key is not translated.
        /// </summary>
        private string GetTextualTimeSpan(TimeSpan timespan)
        {
            LanguageDictionary dic = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

            // Whole days are folded into hours, so 1 day 2 h 5 m gives 26 hours in the first
            // format instead of being dropped.
            int totalHours = timespan.Days*24 + timespan.Hours;
            if (totalHours > 0)
            {
                string formatHMS = dic.Translate("Windows.TimeFormat.HourMinuteSecond", "String", "{0} {1}, {2} {3} and {4} {5}", typeof (string)) as string;
                return string.Format(formatHMS, 
                    totalHours, GetOneOrManyLabel(totalHours, "Windows.TimeFormat.HourOne", "Windows.TimeFormat.HourMany", dic),
                    timespan.Minutes, GetOneOrManyLabel(timespan.Minutes, "Windows.TimeFormat.MinuteOne", "Windows.TimeFormat.MinuteMany", dic),
                    timespan.Seconds, GetOneOrManyLabel(timespan.Seconds, "Windows.TimeFormat.SecondOne", "Windows.TimeFormat.SecondMany", dic));
            }
            // Reached only when fewer than one hour remains. For example, 90 s gives Minutes 1 and
            // Seconds 30, so the output uses the singular minute label and the plural second
            // label.
            if (timespan.Minutes > 0)
            {
                string formatMS = dic.Translate("Windows.TimeFormat.MinuteSecond", "String", "{0} {1} and {2} {3}", typeof (string)) as string;
                return string.Format(formatMS,
                    timespan.Minutes, GetOneOrManyLabel(timespan.Minutes, "Windows.TimeFormat.MinuteOne", "Windows.TimeFormat.MinuteMany", dic),
                    timespan.Seconds, GetOneOrManyLabel(timespan.Seconds, "Windows.TimeFormat.SecondOne", "Windows.TimeFormat.SecondMany", dic));
            }
            // This last form is built with a fixed English format and does not go through the
            // dictionary.
            return string.Format("{0} seconds", timespan.Seconds);
        }

        /// <summary>
        /// Only values above 1 take the plural key, so both 0 and 1 use the singular label.
        /// </summary>
        private string GetOneOrManyLabel(int value, string dicOne, string dicMany, LanguageDictionary dic)
        {
            if (value > 1)
            {
                return dic.Translate(dicMany, "String", "", typeof(string)) as string;
            }
            return dic.Translate(dicOne, "String", "", typeof(string)) as string;
        }
    }
}
