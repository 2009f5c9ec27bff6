/*
 * Writes sizing traces to the logger named "InteractionWorkspace.Size", adding a "[Size] " prefix
 * to every message. Each level (debug, error, fatal, info, warn) comes in three forms: plain
 * message, message with exception, and format string with arguments. Every method checks that its
 * level is enabled before building any text, so a disabled level costs no formatting.
 */
using System;

using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Trace;
using Torravan.Desktop.Infrastructure;
using Torravan.Platform.Commons.Logging;


namespace Torravan.Desktop.Modules.Windows.Views.Common.DimSize
{
    internal class TraceHelperSize : ITraceHelperSize
    {
        /// <summary>
        /// Kept from construction; the logger itself is resolved once, in the constructor.
        /// </summary>
        private readonly IUnityContainer container;

        private ILogger logSize;

        #region constructor

        public TraceHelperSize(IUnityContainer container)
        {
            this.container = container;
            // ILoggerManager must already be registered in the container when this class is built,
            // or Resolve throws.
            this.logSize = container.Resolve<ILoggerManager>().GetLogger("InteractionWorkspace.Size");
        }
        #endregion

        /// <summary>
        /// A null message still logs as the prefix alone, since string.Format writes a null
        /// argument as empty text.
        /// </summary>
        public void Debug(object message)
        {
            if (logSize.IsDebugEnabled)
            {
                logSize.Debug(string.Format("[Size] {0}", message));
            }
        }
        public void Debug(object message, Exception exception)
        {
            if (logSize.IsDebugEnabled)
            {
                logSize.Debug(string.Format("[Size] {0}", message), exception);
            }
        }
        /// <summary>
        /// The caller's format is expanded first and then wrapped with the prefix; a format whose
        /// placeholders exceed args throws FormatException, but only when debug is enabled.
        /// </summary>
        public void DebugFormat(string format, params object[] args)
        {
            if (logSize.IsDebugEnabled)
            {
                logSize.Debug(string.Format("[Size] {0}", string.Format(format, args)));
            }
        }
       
        public void Error(object message)
        {
            if (logSize.IsErrorEnabled)
            {
                logSize.Error(string.Format("[Size] {0}", message));
            }
        }
        /// <summary>
        /// The exception goes to the logger as its own argument rather than being merged into the
        /// text.
        /// </summary>
        public void Error(object message, Exception exception)
        {
            if (logSize.IsErrorEnabled)
            {
                logSize.Error(string.Format("[Size] {0}", message), exception);
            }
        }
        public void ErrorFormat(string format, params object[] args)
        {
            if (logSize.IsErrorEnabled)
            {
                logSize.Error(string.Format("[Size] {0}", string.Format(format, args)));
            }
        }

        
        /// <summary>
        /// Fatal messages use their own IsFatalErrorEnabled check, separate from the error level.
        /// </summary>
        public void FatalError(object message)
        {
            if (logSize.IsFatalErrorEnabled)
            {
                logSize.FatalError(string.Format("[Size] {0}", message));
            }
        }
        public void FatalError(object message, Exception exception)
        {
            if (logSize.IsFatalErrorEnabled)
            {
                logSize.FatalError(string.Format("[Size] {0}", message), exception);
            }
        }
        public void FatalErrorFormat(string format, params object[] args)
        {
            if (logSize.IsFatalErrorEnabled)
            {
                logSize.FatalError(string.Format("[Size] {0}", string.Format(format, args)));
            }
        }

         
        public void Info(object message)
        {
            if (logSize.IsInfoEnabled)
            {
                logSize.Info(string.Format("[Size] {0}", message));
            }
        }
        public void Info(object message, Exception exception)
        {
            if (logSize.IsInfoEnabled)
            {
                logSize.Info(string.Format("[Size] {0}", message), exception);
            }
        }
        public void InfoFormat(string format, params object[] args)
        {
            if (logSize.IsInfoEnabled)
            {
                logSize.Info(string.Format("[Size] {0}", string.Format(format, args)));
            }
        }


        public void Warn(object message)
        {
            if (logSize.IsWarnEnabled)
            {
                logSize.Warn(string.Format("[Size] {0}", message));
            }
        }
        public void Warn(object message, Exception exception)
        {
            if (logSize.IsWarnEnabled)
            {
                logSize.Warn(string.Format("[Size] {0}", message), exception);
            }
        }
        /// <summary>
        /// Same two-step formatting as DebugFormat, gated by IsWarnEnabled.
        /// </summary>
        public void WarnFormat(string format, params object[] args)
        {
            if (logSize.IsWarnEnabled)
            {
                logSize.Warn(string.Format("[Size] {0}", string.Format(format, args)));
            }
        }
    }
}
