/*
 * Wraps a log4net ILog behind the platform ILogger interface. The public constructor loads log4net
 * settings from the application configuration and names the root logger after the entry assembly.
 * CreateChildLogger builds child loggers from that root: it derives a dotted name and caches one
 * instance per name in a static dictionary that every instance shares. Each level method forwards
 * straight to log4net, and each Format variant formats the text with the invariant culture before
 * forwarding.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using log4net;
using log4net.Appender;
using log4net.Core;
using Torravan.Platform.Commons.Logging;
using ILogger = Torravan.Platform.Commons.Logging.ILogger;
using Torravan.Desktop.Infrastructure.Traces;


namespace Torravan.Desktop.Infrastructure
{
	public class Log4NetLogger : ILogger
	{
        
        
        public Log4NetLogger()
        {
            // Configure() with no arguments reads the log4net section of the application
            // configuration file, and it runs again each time this constructor is used.
            log4net.Config.XmlConfigurator.Configure();

            m_name = Assembly.GetEntryAssembly().GetName().Name;
            // For the root, the name and the application name are equal, so CreateChildLogger sees
            // the root as under the application name and inserts the calling assembly segment.
            m_applicationName = m_name;
            m_logger = LogManager.GetLogger(m_name);
        }

        private Log4NetLogger(log4net.ILog logImpl, string name)
        {
            m_logger = logImpl;
            m_name = name;
            // A child keeps the entry assembly name as its application name, so CreateChildLogger
            // can still tell that its dotted name lies under the root.
            m_applicationName = Assembly.GetEntryAssembly().GetName().Name;
            
        }
        
        /// <summary>
        /// Wraps an existing ILog without configuring log4net and without adding it to the child
        /// logger cache.
        /// </summary>
        public static Log4NetLogger GetLog4NetLogger(log4net.ILog logImpl, string name)
        {
            return new Log4NetLogger(logImpl, name);
        }

		public void Debug(object message)
		{
			m_logger.Debug(message);
		}

		public void Debug(object message, Exception exception)
		{
			m_logger.Debug(message, exception);
		}

		public void DebugFormat(string format, params object[] args)
		{
			// The string is formatted before log4net checks the level, so it is built even when
			// debug is off, and a bad format string throws to the caller.
			Debug(String.Format(CultureInfo.InvariantCulture, format, args));
		}

		public bool IsDebugEnabled
		{
			get { return m_logger.IsDebugEnabled; }
		}

		public void Info(object message)
		{
			m_logger.Info(message);
		}

		public void Info(object message, Exception exception)
		{
			m_logger.Info(message, exception);
		}

		public void InfoFormat(string format, params object[] args)
		{
			Info(String.Format(CultureInfo.InvariantCulture, format, args));
		}

		public bool IsInfoEnabled
		{
			get { return m_logger.IsInfoEnabled; }
		}

		public void Warn(object message)
		{
			m_logger.Warn(message);
		}

		public void Warn(object message, Exception exception)
		{
			m_logger.Warn(message, exception);
		}

		public void WarnFormat(string format, params object[] args)
		{
			Warn(String.Format(CultureInfo.InvariantCulture, format, args));
		}

		public bool IsWarnEnabled
		{
			get { return m_logger.IsWarnEnabled; }
		}

		public void Error(object message)
		{
			m_logger.Error(message);
		}

		public void Error(object message, Exception exception)
		{
			m_logger.Error(message, exception);
		}

		public void ErrorFormat(string format, params object[] args)
		{
			Error(String.Format(CultureInfo.InvariantCulture, format, args));
		}

		public bool IsErrorEnabled
		{
			get { return m_logger.IsErrorEnabled; }
		}

		public void FatalError(object message)
		{
			m_logger.Fatal(message);
		}

		public void FatalError(object message, Exception exception)
		{
			m_logger.Fatal(message, exception);
		}

		public void FatalErrorFormat(string format, params object[] args)
		{
			FatalError(String.Format(CultureInfo.InvariantCulture, format, args));
		}

		public bool IsFatalErrorEnabled
		{
			get { return m_logger.IsFatalEnabled; }
		}

        /// <summary>
        /// Names under the application name get the last segment of the calling assembly's name
        /// inserted once. With root "Agent", caller "Torravan.Desktop.Telephony" and name "Calls",
        /// the result is "Agent.Telephony.Calls". A child of that from the same assembly named
        /// "Dial" becomes "Agent.Telephony.Calls.Dial".
        /// </summary>
        public ILogger CreateChildLogger(string name)
        {
            StringBuilder childLoggerName = new StringBuilder(m_name);
            // Names not under the application name, such as one given to GetLog4NetLogger, get
            // only "." plus the requested name appended.
            if (m_name.StartsWith(m_applicationName))
            {
                string callerAssemblyName  = Assembly.GetCallingAssembly().GetName().Name;
                
                // Only the text after the last dot is kept; a name with no dot is used whole.
                if (callerAssemblyName.LastIndexOf(".") != -1)
                {
                    callerAssemblyName = callerAssemblyName.Substring(callerAssemblyName.LastIndexOf(".") + 1);
                }
                
                string fullChildLoggerName = m_name+"."+callerAssemblyName;

                if (!m_name.StartsWith(fullChildLoggerName))
                {
                    childLoggerName.Append(".");
                    childLoggerName.Append(callerAssemblyName);
                }
            }

            childLoggerName.Append(".");
            childLoggerName.Append(name);

            string fullLoggerName = childLoggerName.ToString();
            Log4NetLogger childLogger = null;

            // The cache is static and locked, so any instance asked for the same full name returns
            // the same Log4NetLogger; entries are never removed.
            lock (loggerByName)
            if (!loggerByName.TryGetValue(fullLoggerName, out childLogger))
            {
                // creation of the logger
                if(m_logger.IsDebugEnabled)
                {
                    m_logger.DebugFormat("CreateChildLogger {0}",fullLoggerName);
                }
                childLogger = new Log4NetLogger(LogManager.GetLogger(fullLoggerName), fullLoggerName);
                loggerByName[fullLoggerName] = childLogger;
            }

            return childLogger;
        }
        private string m_name;
        private log4net.ILog m_logger;
        private string m_applicationName;
        private static Dictionary<string, Log4NetLogger> loggerByName = new Dictionary<string, Log4NetLogger>();
	}
}
