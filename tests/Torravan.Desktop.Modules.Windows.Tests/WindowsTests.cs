using System;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Platform.Commons.Logging;
using Xunit;

namespace Torravan.Desktop.Modules.Windows.Tests
{
  class Toasters : IToasterController
  {
    public IList<IToasterWindow> ToasterPresenterList { get; } = new List<IToasterWindow>();
    public void RemoveToaster(IToasterWindow toasterWindow) { ToasterPresenterList.Remove(toasterWindow); }
  }

  class Toaster : IToasterWindow
  {
    readonly object content;
    public Toaster(object content) { this.content = content; }
    public IToasterViewModel Model { get; set; }
    public object Context { get; set; }
    public void Create() { }
    public void Destroy() { }
    public object GetContentView() { return content; }
  }

  class Answer : IToasterAcceptAndDecline
  {
    public readonly List<string> Calls = new List<string>();
    public void Accept() { Calls.Add("Accept"); }
    public void Decline() { Calls.Add("Decline"); }
  }

  public class WindowsTests
  {
    static ICommand Command(string name, IToasterController toasters)
    {
      var container = new UnityContainer();
      container.RegisterInstance<ILogger>(new NullLogger());
      container.RegisterType(typeof(ICommandManager), Type.GetType("Torravan.Desktop.Infrastructure.Commands.CommandManager, Torravan.Desktop.Infrastructure", true));
      container.RegisterInstance(toasters);
      return (ICommand)container.Resolve(Type.GetType("Torravan.Desktop.Modules.Windows.Views.Toaster." + name + ", Torravan.Desktop.Modules.Windows", true));
    }

    [Fact]
    public void ToasterShortcutsActOnTheLastToasterOnlyWhenItCanBeAnswered()
    {
      var toasters = new Toasters();
      var accept = Command("GlobalAcceptToasterShortcutCommand", toasters);
      var decline = Command("GlobalDeclineToasterShortcutCommand", toasters);
      var first = new Answer();
      var last = new Answer();

      Assert.False(accept.CanExecute(null));
      toasters.ToasterPresenterList.Add(new Toaster(first));
      toasters.ToasterPresenterList.Add(new Toaster("a view that cannot be answered"));
      Assert.False(accept.CanExecute(null));
      accept.Execute(null);
      Assert.Empty(first.Calls);

      toasters.ToasterPresenterList.Add(new Toaster(last));
      Assert.True(accept.CanExecute(null));
      Assert.True(decline.CanExecute(null));
      accept.Execute(null);
      decline.Execute(null);
      Assert.Equal(new[] { "Accept", "Decline" }, last.Calls);
      Assert.Empty(first.Calls);
    }
  }
}
