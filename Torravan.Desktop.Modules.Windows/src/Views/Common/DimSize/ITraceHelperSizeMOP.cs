/*
 * Declares a logging facade with five levels: Debug, Info, Warn, Error and FatalError. Each level
 * comes in three forms: a plain message, a message with an exception, and a format string with
 * params arguments.
 */
using System;

namespace Torravan.Desktop.Modules.Windows.Views.Common.DimSize
{
    public interface ITraceHelperSize
    {
        /// <summary>
        /// Messages are typed as object, so any value can be passed and how it is rendered is left
        /// to the implementation.
        /// </summary>
        void Debug(object message);
        void Debug(object message, Exception exception);
        void DebugFormat(string format, params object[] args);
        void Error(object message);
        void Error(object message, Exception exception);
        void ErrorFormat(string format, params object[] args);
        void FatalError(object message);
        void FatalError(object message, Exception exception);
        void FatalErrorFormat(string format, params object[] args);
        void Info(object message);
        void Info(object message, Exception exception);
        void InfoFormat(string format, params object[] args);
        void Warn(object message);
        void Warn(object message, Exception exception);
        void WarnFormat(string format, params object[] args);
    }
}
