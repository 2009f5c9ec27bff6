/*
 * Extends the exception analyzer with message publishing that takes a message, a section and a
 * params argument array; the Ex variant also returns a string.
 */
using Torravan.Desktop.Infrastructure.ExceptionAnalyze;

namespace Torravan.Desktop.Modules.Core.ExceptionAnalyze
{
    public interface IProtocolExceptionAnalyzer : IExceptionAnalyzer
    {
        void PublishMessage(string message, string section, params object[] parameters);

        string PublishMessageEx(string message, string section, params object[] parameters);
    }
}
