// Stub of the composite framework's logging (Microsoft.Practices.Composite.Logging): the logger
// the bootstrapper writes its steps to, by default to System.Diagnostics.Trace.
using System.Diagnostics;

namespace Microsoft.Practices.Composite.Logging
{
  public enum Category
  {
    Debug,
    Exception,
    Info,
    Warn
  }

  public enum Priority
  {
    None,
    High,
    Medium,
    Low
  }

  public interface ILoggerFacade
  {
    void Log(string message, Category category, Priority priority);
  }

  public class TraceLogger : ILoggerFacade
  {
    public void Log(string message, Category category, Priority priority)
    {
      Trace.WriteLine(string.Format("{0}: {1}. Priority: {2}.", category, message, priority));
    }
  }
}
