/*
 * Tests two pieces of the Windows module's views: the case-data converter for time fields, and the
 * alert view models that share alert sections through the alert manager. The alert tests give a
 * Fake IAlertManager an empty dictionary of sections. Setting a view model's AlertSection must add
 * that section's collection to the dictionary, since the test indexes sections["case1"] without
 * ever adding it. Unloading then acts on that shared collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Platform.Commons.Logging;
using Xunit;

namespace Torravan.Desktop.Modules.Windows.Tests
{
  public class CommonViewsTests
  {
    [Fact]
    public void ATimeFieldWhoseTextHasNoNumbersAroundItsColonIsShownAsText()
    {
      var container = new UnityContainer();
      container.RegisterInstance<ILogger>(new NullLogger());
      container.RegisterType(typeof(IConfigManager), Type.GetType("Torravan.Desktop.Infrastructure.Configuration.ConfigManager, Torravan.Desktop.Infrastructure", true), new ContainerControlledLifetimeManager());
      // The converter gets proxies for the agent and the configuration service, plus the
      // container's single real ConfigManager.
      var converter = new CfgToCaseData(new Fake<IAgent>().Object, container.Resolve<IConfigManager>(), new Fake<IConfigurationService>().Object, new NullLogger());
      var timeField = new Dictionary<string, object> { { "display-type", "time" } };

      // Well-formed time text passes through as the same text.
      Assert.Equal("09:30", converter.DataToGraphicData(timeField, "09:30"));
      // Text that has a colon but no numbers around it is not converted.
      var shown = converter.DataToGraphicData(timeField, "lunch:later");
      // It comes back as a CustString whose text is the input unchanged.
      Assert.Equal("CustString", shown.GetType().Name);
      Assert.Equal("lunch:later", shown.ToString());
    }

    [Fact]
    public void UnloadingOneViewOfAnAlertSectionLeavesTheAlertsToTheOtherViews()
    {
      var sections = new Dictionary<string, ObservableCollection<Alert>>();
      var alertManager = new Fake<IAlertManager>();
      alertManager.Values["AlertsBySectionName"] = sections;
      var type = Type.GetType("Torravan.Desktop.Modules.Windows.Views.Error.ErrorViewModel, Torravan.Desktop.Modules.Windows", true);
      var closing = (IErrorViewModel)Activator.CreateInstance(type, alertManager.Object);
      // Two view models over the same alert manager and on the same section share one collection.
      var staying = (IErrorViewModel)Activator.CreateInstance(type, alertManager.Object);
      closing.AlertSection = "case1";
      staying.AlertSection = "case1";
      var alert = new AlertError("case1");
      // sections["case1"] exists only because setting AlertSection created it.
      sections["case1"].Add(alert);

      // Unloading one view must leave the alert in the shared collection, where the other view
      // still shows it with a count of one.
      closing.Unload();

      Assert.Same(alert, Assert.Single(sections["case1"]));
      Assert.Same(alert, Assert.Single(staying.Section));
      Assert.Equal(1, staying.CountItem);
      Assert.True(staying.IsNotOnlyAlertInformation);
    }

    [Fact]
    public void ALastAlertViewUnloadedWhileShowingABannerClosesItAndLaterClosesNothing()
    {
      var sections = new Dictionary<string, ObservableCollection<Alert>>();
      var alertManager = new Fake<IAlertManager>();
      alertManager.Values["AlertsBySectionName"] = sections;
      var type = Type.GetType("Torravan.Desktop.Modules.Windows.Views.Error.Last.LastAlertErrorViewModel, Torravan.Desktop.Modules.Windows", true);
      var view = (ILastAlertErrorViewModel)Activator.CreateInstance(type, alertManager.Object);
      view.AlertSection = "case1";
      var alert = new AlertError("case1") { ClosedAutomatically = false };
      sections["case1"].Add(alert);
      Assert.True(view.HasLastAlert);

      // Unloading the last-alert view closes its banner and also removes the alert from the
      // section.
      view.Unload();

      Assert.False(view.HasLastAlert);
      Assert.Empty(sections["case1"]);
      // With no last alert left, a later CloseLastAlertMessage must not throw.
      view.CloseLastAlertMessage();
    }
  }
}
