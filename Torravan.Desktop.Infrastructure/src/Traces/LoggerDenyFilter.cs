using log4net.Filter;
using log4net.Core;
using System;

namespace Torravan.Desktop.Infrastructure.Traces
{
    ///<summary> Filter that decides on logs by the name of their logger </summary>
    public class LoggerDenyFilter : FilterSkeleton
    {
        private bool m_acceptOnMatch = true;

        private string m_loggerToMatch;

        #region Override methodes

        ///<summary>
        /// Determines whether a logging event should be logged.
        /// </summary>
        public override FilterDecision Decide(LoggingEvent loggingEvent)
        {
            if (loggingEvent == null)
            {
                throw new ArgumentNullException("loggingEvent");
            }

            // This is a prefix match, so "Agent.Tel" also matches "Agent.Telephony". With no name
            // set, every event stays neutral for later filters.
            if (!string.IsNullOrEmpty(LoggerToMatch) && loggingEvent.LoggerName.StartsWith(LoggerToMatch))
            {
                // AcceptOnMatch true, the default, drops matching events. False accepts them, so
                // later filters are skipped.
                if (m_acceptOnMatch)
                {
                    return FilterDecision.Deny;
                }
                else
                {
                    return FilterDecision.Accept;
                }
            }

            return FilterDecision.Neutral;
        }
        #endregion

        #region Public Propertys

        ///<summary> Get or Set the acceptOnMatch </summary>
        public bool AcceptOnMatch
        {
            get
            {
                return this.m_acceptOnMatch;
            }

            set
            {
                this.m_acceptOnMatch = value;
            }
        }

        ///<summary> Get or Set the loggerToMatch </summary>
        public string LoggerToMatch
        {
            get
            {
                return this.m_loggerToMatch;
            }

            set
            {
                this.m_loggerToMatch = value;
            }
        }
        #endregion
    }
}
