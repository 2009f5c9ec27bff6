using System;

namespace Torravan.Desktop.Infrastructure.ExceptionAnalyze
{
    /// <summary>
    /// Turns an exception into alerts for the given section.
    /// </summary>
    public interface IExceptionAnalyzer
    {
        void Analyze(Exception expcetion, string section, object[] parameters);
        void PublishError(string section, string id, string target, object[] parameters);
        void PublishWarning(string section, string id, string target, object[] parameters);
        void PublishMessage(string section, string id, string target, object[] parameters);
    }

    /// <summary>
    /// Routes exceptions to the analyzer subscribed for their type.
    /// </summary>
    public interface IExceptionAnalyzerManager
    {
        void Subscribe(Type type, IExceptionAnalyzer exceptionAnalyzer);
        void Publish(Exception exp);
        void Publish(Exception exp, object[] parameters);
        void Publish(Exception exp, string section);
        void Publish(Exception exp, string section, object[] parameters);
    }
}
