using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Voice.Model.DialPlan;
using Torravan.Platform.Commons.Logging;
using Xunit;

namespace Torravan.Desktop.Modules.Voice.Tests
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

  public class VoiceTests
  {
    static Type VoiceType(string name)
    {
      return Type.GetType("Torravan.Desktop.Modules.Voice." + name + ", Torravan.Desktop.Modules.Voice", true);
    }

    [Fact]
    public void DialPlanRulesTurnTheDialledNumberIntoTheNumberSent()
    {
      var container = new UnityContainerEx();
      container.RegisterInstance<ILogger>(new NullLogger());
      container.RegisterType(typeof(IConfigManager), Type.GetType("Torravan.Desktop.Infrastructure.Configuration.ConfigManager, Torravan.Desktop.Infrastructure", true), new ContainerControlledLifetimeManager());
      var configManager = container.Resolve<IConfigManager>();
      configManager.DictionaryChain.Add(new MemoryDictionary(new Dictionary<string, object> {
        { "dial-plan-rule-national", "NXXXXXXXXX => 9${DIGITS} # outside line" },
        { "dial-plan-rule-internal", "5XXX => ${DIGITS:1}" },
        { "dial-plan-rule-broken", "7XXX" } }));
      // As VoiceModule.RegisterViewsAndServices registers the dial plan.
      container.RegisterType(typeof(IDialPlanManager), VoiceType("Model.DialPlan.DialPlanManager"), new ContainerControlledLifetimeManager());
      container.RegisterType(typeof(IDialPlanRule), VoiceType("Model.DialPlan.DialPlanRule"));
      container.RegisterType(typeof(IDialNumber), VoiceType("Model.DialPlan.DialNumber"));

      var dialPlan = container.Resolve<IDialPlanManager>();
      Assert.Equal("94155551234", dialPlan.ResolveDestination("4155551234"));
      Assert.Equal("123", dialPlan.ResolveDestination("5123"));
      Assert.Equal("7123", dialPlan.ResolveDestination("7123"));
    }
  }
}
