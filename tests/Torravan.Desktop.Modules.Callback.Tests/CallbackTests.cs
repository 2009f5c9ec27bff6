using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Platform.Commons.Logging;
using Xunit;

namespace Torravan.Desktop.Modules.Callback.Tests
{
  /// <summary>Options held in memory, as the application's configuration dictionaries hold them.</summary>
  class MemoryDictionary : ConfigDictionary
  {
    readonly Dictionary<string, object> values;

    public MemoryDictionary(Dictionary<string, object> values) { this.values = values; }
    public override string Name { get { return "Application"; } }
    public override bool GetValueImpl(string key, out object value) { return values.TryGetValue(key, out value); }
    public override bool SetValueImpl(string key, object value) { values[key] = value; return true; }
    public override bool RemoveImpl(string key) { return values.Remove(key); }
    public override void Register() { }
    public override void Unregister() { }
    public override string[] AllKeys { get { return values.Keys.ToArray(); } }
  }

  public class CallbackTests
  {
    static CallbackOptions Options(Dictionary<string, object> values)
    {
      var container = new UnityContainerEx();
      container.RegisterInstance<ILogger>(new NullLogger());
      var configManager = (IConfigManager)container.Resolve(Type.GetType("Torravan.Desktop.Infrastructure.Configuration.ConfigManager, Torravan.Desktop.Infrastructure", true));
      configManager.DictionaryChain.Add(new MemoryDictionary(values));
      return CallbackOptions.CreateNewInstance(configManager);
    }

    // Marking a callback processed places it in the configured complete queue.
    [Fact]
    public void CompleteQueueComesFromTheWebCallbackOption()
    {
      var options = Options(new Dictionary<string, object> { { CallbackOptions.CallbackCompleteQueueKey, "cb-done" } });

      Assert.Equal("cb-done", options.CallbackCompleteQueue);
    }

    // Without the option there is no queue: callers get null, not an empty name.
    [Fact]
    public void MissingRescheduleQueueIsNull()
    {
      var options = Options(new Dictionary<string, object>());

      Assert.Null(options.CallbackRescheduleQueue);
    }
  }
}
