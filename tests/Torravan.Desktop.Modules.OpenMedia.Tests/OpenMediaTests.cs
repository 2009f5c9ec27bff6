/*
 * Tests module logic that needs no WPF presentation assemblies. It covers SMS segment counting,
 * the order of filters in the workbins explorer, and workbin column widths saved and reloaded
 * under a comma-decimal culture. It also covers a filter's search-disabled flag read from the
 * application's options. The column and filter tests build their options singletons from the
 * shared core fixtures and fakes, so each CreateInstance call must come before the matching
 * Default or constructor is used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement;
using Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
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
      // 160 basic characters fill one 7-bit message exactly, so none remain.
      SmsTextStatistics one = GSMCharset.GetFormattedStringCounter(new string('a', 160));
      Assert.Equal(1, one.numberOfSms);
      Assert.Equal(0, one.numberOfCharRemaining);
      Assert.Equal(GSMCharset.EncodingType.SEVEN_BIT, one.encodingType);

      // One more character forces concatenated parts of 153 each: two parts give 306, and 306 −
      // 161 leaves 145.
      SmsTextStatistics two = GSMCharset.GetFormattedStringCounter(new string('a', 161));
      Assert.Equal(2, two.numberOfSms);
      Assert.Equal(153, two.currentSmsMaxSize);
      Assert.Equal(2 * 153 - 161, two.numberOfCharRemaining);
    }

    [Fact]
    public void SmsExtensionCharactersTakeTwoAndOtherCharactersSwitchTo16Bit()
    {
      // The euro sign is an extension character and costs two positions, so 160 − 2 = 158 remain.
      Assert.Equal(160 - 2, GSMCharset.GetFormattedStringCounter("€").numberOfCharRemaining);

      // Cyrillic letters are outside the GSM alphabet, so the whole text switches to 16-bit at 70
      // characters per message; six letters leave 64.
      SmsTextStatistics unicode = GSMCharset.GetFormattedStringCounter("Привет");
      Assert.Equal(GSMCharset.EncodingType.SIXTEEN_BIT, unicode.encodingType);
      Assert.Equal(70 - 6, unicode.numberOfCharRemaining);

      // Null text counts as zero messages instead of throwing.
      SmsTextStatistics empty = GSMCharset.GetFormattedStringCounter(null);
      Assert.Equal(0, empty.numberOfSms);
    }

    [Fact]
    public void InteractionFiltersAreListedByNameWithTheUnnamedOneFirst()
    {
      var comparer = new InteractionsFilterComparer();
      // An empty name sorts before every named filter, and named filters compare by name, so Chats
      // comes before Queued emails.
      var unnamed = new InteractionsFilterExplorerObject { Name = "" };
      var chats = new InteractionsFilterExplorerObject { Name = "Chats" };
      var emails = new InteractionsFilterExplorerObject { Name = "Queued emails" };
      Assert.True(comparer.Compare(unnamed, chats) < 0);
      Assert.True(comparer.Compare(chats, emails) < 0);
      Assert.True(comparer.Compare(emails, chats) > 0);
    }

    /// <summary>Options the agent's column changes are saved in, as the user's settings hold them.</summary>
    class SavedOptions : MemoryDictionary
    {
      public SavedOptions(Dictionary<string, object> values) : base(values) { }
      /// <summary>
      /// Overridden to return true so this dictionary accepts stored data; added to the config
      /// manager's chain below, it holds the agent's saved columns.
      /// </summary>
      public override bool IsAllowedToStoreData { get { return true; } }
    }

    [Fact]
    public void WorkbinColumnWidthsSavedUnderACommaDecimalCultureReloadOntoTheirOwnColumns()
    {
      var configManager = Fixtures.CreateContainer(new Dictionary<string, object>()).Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>();
      configManager.DictionaryChain.Add(new SavedOptions(new Dictionary<string, object>
      {
        { "customized.workbin.email.draft.displayed-columns", "MessageType,From,Subject" },
        { "customized.workbin.email.draft.header-size-displayed-columns", "40,120.5,200" }
      }));
      var configuration = Fake<Torravan.Desktop.Modules.Core.SDK.Configurations.IConfigurationService>.Create(new Dictionary<string, object>
      {
        { "MyApplication", OpenMediaCommandTests.Cfg<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgApplication>("options", null) }
      });
      // WorkbinsOptions.Default is only usable after this call; the fake configuration service
      // answers MyApplication with the application object built through OpenMediaCommandTests.Cfg.
      WorkbinsOptions.CreateInstance(configManager, new Torravan.Platform.Commons.Logging.NullLogger(), configuration);
      var medias = new Dictionary<string, Config.eMedia> { { "email", Config.eMedia.Email } };
      CultureInfo culture = Thread.CurrentThread.CurrentCulture;
      // In fr-FR the decimal separator is a comma, the same character that separates the saved
      // widths. If 120.5 were written as "120,5", it would split into two widths and shift "200"
      // off the Subject column.
      Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
      try
      {
        // As the workbins view loads its columns and saves them back when the agent changes them.
        WorkbinsOptions.Default.SetDisplayedColumns(medias, "draft", WorkbinsOptions.Default.GetDisplayedColumns(medias, "draft"));
        var columns = WorkbinsOptions.Default.GetDisplayedColumns(medias, "draft");
        Assert.Equal(new[] { "MessageType:40", "From:120.5", "Subject:200" }, columns.ConvertAll(c => c.HeaderName + ":" + c.HeaderSize));
      }
      finally
      {
        // Restored in finally so a failed assertion does not leave later tests running under
        // fr-FR.
        Thread.CurrentThread.CurrentCulture = culture;
      }
    }

    [Fact]
    public void AnInteractionFilterWhoseSearchIsDisabledHasNoSearch()
    {
      var container = Torravan.Desktop.Modules.Core.Tests.Fixtures.CreateContainer(new Dictionary<string, object> { { "interaction-management.filters", "my-filter" } });
      var configManager = container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>();
      // CfgApplication has no public constructor, so reflection calls its non-public one with two
      // null arguments.
      var application = (CfgApplication)Activator.CreateInstance(typeof(CfgApplication), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { null, null }, null);
      // The option section is named like the entry in "interaction-management.filters", so the
      // filter configuration finds it; "search-disabled" set to "true" is the flag under test.
      application.Options.Add("my-filter", new KeyValueCollection { { "display-name", "Mine" }, { "condition", "Status=1" }, { "category", "Mine" }, { "quick-search-attributes", "Subject" }, { "search-disabled", "true" } });
      InteractionManagementOptions.CreateInstance(configManager);
      var filters = new InteractionFilterConfiguration(container, new Torravan.Platform.Commons.Logging.NullLogger(),
        Torravan.Desktop.Modules.Core.Tests.Fake<Torravan.Desktop.Modules.Core.SDK.Configurations.IConfigurationService>.Create(new Dictionary<string, object> { { "MyApplication", application } }), configManager);
      // The filters are looked up under "Mine", which is both the display name and the category
      // here, and the single filter found must report search disabled.
      Assert.True(filters.InteractionFilters["Mine"].Single().IsSearchDisabled);
    }
  }
}
