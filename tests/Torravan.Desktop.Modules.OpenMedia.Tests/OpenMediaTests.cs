using Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms;
using Xunit;

namespace Torravan.Desktop.Modules.OpenMedia.Tests
{
  /// <summary>
  /// The module's logic that runs without WPF's presentation assemblies: the SMS editor's
  /// segment counter (GSM 03.38 alphabet) and the order of the interaction filters in the
  /// workbins explorer.
  /// </summary>
  [Collection("OpenMedia")]
  public class OpenMediaTests
  {
    [Fact]
    public void SmsOfBasicGsmCharactersFitsOneMessageUpTo160AndThenSplitsInto153CharacterParts()
    {
      SmsTextStatistics one = GSMCharset.GetFormattedStringCounter(new string('a', 160));
      Assert.Equal(1, one.numberOfSms);
      Assert.Equal(0, one.numberOfCharRemaining);
      Assert.Equal(GSMCharset.EncodingType.SEVEN_BIT, one.encodingType);

      SmsTextStatistics two = GSMCharset.GetFormattedStringCounter(new string('a', 161));
      Assert.Equal(2, two.numberOfSms);
      Assert.Equal(153, two.currentSmsMaxSize);
      Assert.Equal(2 * 153 - 161, two.numberOfCharRemaining);
    }

    [Fact]
    public void SmsExtensionCharactersTakeTwoAndOtherCharactersSwitchTo16Bit()
    {
      Assert.Equal(160 - 2, GSMCharset.GetFormattedStringCounter("€").numberOfCharRemaining);

      SmsTextStatistics unicode = GSMCharset.GetFormattedStringCounter("Привет");
      Assert.Equal(GSMCharset.EncodingType.SIXTEEN_BIT, unicode.encodingType);
      Assert.Equal(70 - 6, unicode.numberOfCharRemaining);

      SmsTextStatistics empty = GSMCharset.GetFormattedStringCounter(null);
      Assert.Equal(0, empty.numberOfSms);
    }

    [Fact]
    public void InteractionFiltersAreListedByNameWithTheUnnamedOneFirst()
    {
      var comparer = new InteractionsFilterComparer();
      var unnamed = new InteractionsFilterExplorerObject { Name = "" };
      var chats = new InteractionsFilterExplorerObject { Name = "Chats" };
      var emails = new InteractionsFilterExplorerObject { Name = "Queued emails" };
      Assert.True(comparer.Compare(unnamed, chats) < 0);
      Assert.True(comparer.Compare(chats, emails) < 0);
      Assert.True(comparer.Compare(emails, chats) > 0);
    }
  }
}
