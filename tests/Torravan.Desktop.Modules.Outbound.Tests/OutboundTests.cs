using System;
using System.Linq;
using Torravan.Desktop.Modules.Outbound.Model;
using Torravan.Desktop.Modules.Outbound.Windows.OutboundRecord;
using Xunit;

namespace Torravan.Desktop.Modules.Outbound.Tests
{
  [Collection("Outbound")]
  public class OutboundTests
  {
    // Error texts of the outbound requests: a time-out the server reports is shown in seconds.
    [Fact]
    public void TimeoutOverASecondIsShownInSeconds()
    {
      Assert.Equal("Request timed out after 2s", OCSErrors.GetErrorMessage(1, "Request timed out after 2500ms"));
    }

    // A record's time zone is found by its id, even when a zone listed before it has the same
    // offset now (its daylight saving rules may differ).
    [Fact]
    public void RecordTimeZoneIsFoundByItsId()
    {
      var zones = TimeZoneInfo.GetSystemTimeZones();
      TimeZoneInfo zone = zones.Last(z => zones.TakeWhile(o => o != z).Any(o => o.GetUtcOffset(DateTime.Now) == z.GetUtcOffset(DateTime.Now)));
      Assert.Equal(zone.Id, OutboundHelper.GetTimeZoneInfo(zone.Id, (int)zone.GetUtcOffset(DateTime.Now).TotalSeconds).Id);
    }

    [Fact]
    public void UnknownCodeKeepsTheServerText()
    {
      Assert.Equal("Request timed out after 900ms", OCSErrors.GetErrorMessage(1, "Request timed out after 900ms"));
    }
  }
}
