using System;
using System.Reflection;
using Torravan.Platform.Commons.Collections;
using Xunit;

namespace Torravan.Desktop.Modules.GMECallback.Tests
{
  public class GMECallbackTests
  {
    // GMECallbackProperties is internal to the module: reached by name.
    static readonly Type Properties = Type.GetType("Torravan.Desktop.Modules.GMECallback.Windows.GMECallbackProperties, Torravan.Desktop.Modules.GMECallback", true);

    // Rescheduling a callback needs the orchestration session id the ORSI data carries.
    [Fact]
    public void SessionIdIsReadFromTheOrsiAttachedData()
    {
      var orsi = new KeyValueCollection();
      orsi.Add("Session", "S-42");
      var attributes = new KeyValueCollection();
      attributes.Add("GMS_Cb_Type", "SCHEDULED");
      attributes.Add("ORSI:node1:0001", orsi);

      var sessionId = Properties.GetMethod("GetORSCallbackSessionId").Invoke(null, new object[] { attributes });

      Assert.Equal("S-42", sessionId);
    }

    // A desired time that is not a date stops the reading of the callback's data.
    [Fact]
    public void DesiredTimeThatIsNotADateThrows()
    {
      var attributes = new KeyValueCollection();
      attributes.Add("GMS_Cb_Desired_Time", "not a date");

      var ctor = Properties.GetConstructor(new[] { typeof(KeyValueCollection) });
      var e = Assert.Throws<TargetInvocationException>(() => ctor.Invoke(new object[] { attributes }));

      Assert.IsType<FormatException>(e.InnerException);
    }
  }
}
