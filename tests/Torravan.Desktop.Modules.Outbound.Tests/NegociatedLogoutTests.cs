using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Outbound.Model.Campaign;
using Torravan.Desktop.Modules.Outbound.Windows.Campaign.Negociated;
using Xunit;

namespace Torravan.Desktop.Modules.Outbound.Tests
{
  /// <summary>
  /// The negotiated log-out view model between the campaign manager and its view.
  /// </summary>
  [Collection("Outbound")]
  public class NegociatedLogoutTests
  {
    // A new log-out duration of the campaign manager is announced to the bound view, which listens
    // to the view model only if it is an INotifyPropertyChanged.
    [Fact]
    public void ANewLogOutDurationIsAnnouncedToTheView()
    {
      PropertyChangedEventHandler managerChanged = null;
      var manager = new Dictionary<string, object> { { "add_PropertyChanged()", (Action<object[]>)(a => managerChanged += (PropertyChangedEventHandler)a[0]) } };
      IUnityContainer container = new UnityContainer();
      container.RegisterInstance(Holder.Of<ICampaignManager>(manager));
      var model = new NegociatedLogoutViewModel(container);
      model.Initialize();

      var view = model as INotifyPropertyChanged;
      Assert.NotNull(view);
      var changed = new List<string>();
      view.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
      manager["LogOutTimeDuration"] = TimeSpan.FromSeconds(30);
      managerChanged(null, new PropertyChangedEventArgs("LogOutTimeDuration"));
      Assert.Equal(new[] { "LogOutTimeDuration" }, changed);
      Assert.Equal(TimeSpan.FromSeconds(30), model.LogOutTimeDuration);
    }
  }
}
