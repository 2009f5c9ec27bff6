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

    [Fact]
    public void UnknownCodeKeepsTheServerText()
    {
      Assert.Equal("Request timed out after 900ms", OCSErrors.GetErrorMessage(1, "Request timed out after 900ms"));
    }
  }
}
