using Moq;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.VoiceMail.Model;
using Xunit;

namespace Torravan.Desktop.Modules.VoiceMail.Tests
{
  public class VoiceMailTests
  {
    // A group's box read from the configuration, then updated by the monitor with the counts of a
    // message waiting notice received on the agent's line (VoiceMailMonitor itself holds a WPF
    // window field, so Mono cannot load it: the box is driven as the monitor drives it).
    [Fact]
    public void BoxTakesTheCountsOfTheNoticeOnlyWhileTheLineIsLoggedInOrReady()
    {
      var line = new Mock<IMediaVoice> { DefaultValue = DefaultValue.Mock };
      line.Setup(m => m.MediaState.State).Returns(Status.NotReady);
      var box = new VoiceMailBox(null, null, "Sales", "5000", false, 0, 0);

      box.UpdateVoiceMailBox(line.Object, false, "sip:5000@127.0.0.1", null, "5000", true, 3, 2);
      Assert.Equal(0, box.UnredMessages);
      Assert.False(box.IsActive);

      box.UpdateVoiceMailBox(line.Object, true, "sip:5000@127.0.0.1", null, "5000", true, 3, 2);
      Assert.Equal(3, box.UnredMessages);
      Assert.Equal(2, box.OldMessages);
      Assert.True(box.MessageWaiting);
      Assert.True(box.IsActive);
      Assert.Equal("Sales", box.GroupName);
    }
  }
}
