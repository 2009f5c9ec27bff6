using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Platform.Commons.Logging;
using Xunit;

namespace Torravan.Desktop.Modules.Callback.Tests
{
  [Collection("Callback")]
  public class CallbackTests
  {
    // Returns the options as object: a desktop type in a signature would load the desktop assemblies at test discovery,
    // before the callback collection's middle layer is made.
    static object Options(Dictionary<string, object> values)
    {
      return CallbackOptions.CreateNewInstance(Fixtures.CreateContainer(values).Resolve<IConfigManager>());
    }

    // Marking a callback processed places it in the configured complete queue.
    [Fact]
    public void CompleteQueueComesFromTheWebCallbackOption()
    {
      var options = (CallbackOptions)Options(new Dictionary<string, object> { { CallbackOptions.CallbackCompleteQueueKey, "cb-done" } });

      Assert.Equal("cb-done", options.CallbackCompleteQueue);
    }

    // Without the option there is no queue: callers get null, not an empty name.
    [Fact]
    public void MissingRescheduleQueueIsNull()
    {
      var options = (CallbackOptions)Options(new Dictionary<string, object>());

      Assert.Null(options.CallbackRescheduleQueue);
    }
  }
}
