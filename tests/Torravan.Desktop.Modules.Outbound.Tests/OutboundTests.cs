using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;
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

    // A call time the agent edits (local time, shown in the culture's "G" pattern) is saved in
    // the record as seconds since 1970 UTC, the form in which the record's call times are read.
    [Fact]
    public void EditedCallTimeIsSavedAsSecondsSince1970Utc()
    {
      var field = (CfgField)Activator.CreateInstance(typeof(CfgField), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { null, null }, null);
      typeof(CfgField).GetMethod("Set", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(field, new object[] { CfgFieldType.CFGFTCallTime, "FieldType" });
      var record = Holder.Of<Torravan.Enterprise.Model.Interaction.IRecord>(new Dictionary<string, object> { { "SystemFields", new Dictionary<string, object>() }, { "UserData", new KeyValueCollection() } });
      var attached = new List<object[]>();
      object model = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(OutboundRecordViewModel));
      typeof(OutboundRecordViewModel).GetField("log", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(model, new NullLogger());
      typeof(OutboundRecordViewModel).GetField("outboundFields", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(model,
        Holder.Of<IOutboundFields>(new Dictionary<string, object> { { "GetOutboundField", new OutboundField { cfgField = field } } }));
      typeof(OutboundRecordViewModel).GetField("outboundRecord", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(model, record);
      typeof(OutboundRecordViewModel).GetField("interaction", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(model,
        Holder.Of<Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction>(new Dictionary<string, object> { { "SetAttachedData()", (Action<object[]>)attached.Add } }));
      var edited = new DateTime(2030, 4, 1, 14, 30, 0, DateTimeKind.Local);

      typeof(OutboundRecordViewModel).GetMethod("SetSystemFieldValue", BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(model, new object[] { "call_time", edited.ToString("G", CultureInfo.CurrentCulture), true });
      int expected = (int)(edited.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
      Assert.Equal(expected, record.SystemFields["call_time"]);
      Assert.Equal(expected, Assert.Single(attached)[1]);
    }

    [Fact]
    public void UnknownCodeKeepsTheServerText()
    {
      Assert.Equal("Request timed out after 900ms", OCSErrors.GetErrorMessage(1, "Request timed out after 900ms"));
    }
  }
}
