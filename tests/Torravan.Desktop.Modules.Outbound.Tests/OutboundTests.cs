using Torravan.Desktop.Modules.Outbound.Windows.OutboundRecord;
using Xunit;

namespace Torravan.Desktop.Modules.Outbound.Tests
{
  public class OutboundTests
  {
    // Error path of the preview record jobs: the campaign server's error code is shown to the agent.
    [Fact]
    public void NoRecordsAvailableCodeIsShownAsItsText()
    {
      Assert.Equal("No records available", OCSErrors.GetErrorMessage(108, "server text"));
    }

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
