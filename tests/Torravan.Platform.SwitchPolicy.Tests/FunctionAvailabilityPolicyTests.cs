/*
 * Checks, for each listed switch label, that it appears in FunctionAvailabilityPolicy.SwitchNames
 * and that ForSwitch returns a policy named after that label. That policy's Configurations must
 * include Position followed by Extension, and Extension on its own. An unknown label must give
 * null.
 */
using System.Linq;
using Xunit;

namespace Torravan.Platform.SwitchPolicy.Tests
{
  public class FunctionAvailabilityPolicyTests
  {
    [Fact]
    public void GivesThePolicyOfEachSwitchLabelTheDesktopNames()
    {
      foreach (var label in new[] { "AlcatelA4400DHS3::Substitute", "CiscoCM::MultiDN::Position", "SIPSwitch::8.0.4", "NortelMeridianCallCenter::MLS" })
      {
        Assert.Contains(label, FunctionAvailabilityPolicy.SwitchNames);
        var policy = FunctionAvailabilityPolicy.ForSwitch(label);
        Assert.Equal(label, policy.SwitchName);
        Assert.Contains(policy.Configurations, c => c.SequenceEqual(new[] { FunctionAvailabilityPolicy.Position, FunctionAvailabilityPolicy.Extension }));
        Assert.Contains(policy.Configurations, c => c.SequenceEqual(new[] { FunctionAvailabilityPolicy.Extension }));
      }
      Assert.Null(FunctionAvailabilityPolicy.ForSwitch("UnknownSwitch"));
    }
  }
}
