/*
 * Checks the dial plan by resolving DialPlanManager from a container whose configuration holds
 * three rules, then comparing dialled numbers with the numbers it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Desktop.Modules.Voice.Model.DialPlan;
using Torravan.Platform.Commons.Logging;
using Xunit;

namespace Torravan.Desktop.Modules.Voice.Tests
{
  [Collection("Voice")]
  public class VoiceTests
  {
    static Type VoiceType(string name)
    {
      return Type.GetType("Torravan.Desktop.Modules.Voice." + name + ", Torravan.Desktop.Modules.Voice", true);
    }

    [Fact]
    public void DialPlanRulesTurnTheDialledNumberIntoTheNumberSent()
    {
      // 4155551234 matches the national rule and gets 9 prepended, with nothing from the text
      // after #. 5123 loses its leading 5. 7123 falls under the rule with no arrow.
      var container = Fixtures.CreateContainer(new Dictionary<string, object> {
        { "dial-plan-rule-national", "NXXXXXXXXX => 9${DIGITS} # outside line" },
        { "dial-plan-rule-internal", "5XXX => ${DIGITS:1}" },
        { "dial-plan-rule-broken", "7XXX" } });
      // As VoiceModule.RegisterViewsAndServices registers the dial plan.
      container.RegisterType(typeof(IDialPlanManager), VoiceType("Model.DialPlan.DialPlanManager"), new ContainerControlledLifetimeManager());
      container.RegisterType(typeof(IDialPlanRule), VoiceType("Model.DialPlan.DialPlanRule"));
      container.RegisterType(typeof(IDialNumber), VoiceType("Model.DialPlan.DialNumber"));

      var dialPlan = container.Resolve<IDialPlanManager>();
      Assert.Equal("94155551234", dialPlan.ResolveDestination("4155551234"));
      Assert.Equal("123", dialPlan.ResolveDestination("5123"));
      // The rule with no "=>" leaves 7123 unchanged.
      Assert.Equal("7123", dialPlan.ResolveDestination("7123"));
    }
  }
}
