using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Desktop.Modules.GMECallback.Model.CallbackType;
using Torravan.Desktop.Modules.Outbound.Tests;
using Torravan.Platform.Commons.Collections;
using Xunit;

namespace Torravan.Desktop.Modules.GMECallback.Tests
{
  /// <summary>
  /// A new callback scheduled from the new-callback dialog: the module's schedule command posts it
  /// to the callback service on 127.0.0.1 (an HTTP stand-in that answers with what the test sets: the
  /// callback's id, when it holds the callback).
  /// </summary>
  public class GMECallbackScheduleTests : IDisposable
  {
    readonly HttpListener gms = new HttpListener();
    readonly string url;
    string received;
    string answer = "{\"_id\":\"cb-1\"}";
    readonly IUnityContainer container;
    readonly List<object> alerts = new List<object>();

    public GMECallbackScheduleTests()
    {
      var free = new TcpListener(IPAddress.Loopback, 0);
      free.Start();
      url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
      free.Stop();
      gms.Prefixes.Add(url);
      gms.Start();
      new Thread(() =>
      {
        try
        {
          var context = gms.GetContext();
          received = context.Request.Url.AbsolutePath + " " + new StreamReader(context.Request.InputStream).ReadToEnd();
          var bytes = Encoding.UTF8.GetBytes(answer);
          context.Response.OutputStream.Write(bytes, 0, bytes.Length);
          context.Response.Close();
        }
        catch (HttpListenerException) { }
        catch (ObjectDisposedException) { }
      }) { IsBackground = true }.Start();

      container = Fixtures.CreateContainer(new Dictionary<string, object> { { "callback.gms-url", url } });
      GMECallbackOptions.CreateInstance(container.Resolve<IConfigManager>());
      var events = new Microsoft.Practices.Composite.Wpf.Events.EventAggregator();
      events.GetEvent<AlertEvent>().Subscribe(a => alerts.Add(a), true);
      container.RegisterInstance<IEventAggregator>(events);
      container.RegisterInstance(Holder.Of<IAgent>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<IViewManager>(new Dictionary<string, object>()));
      container.RegisterInstance(Holder.Of<IInteractionManager>(new Dictionary<string, object>()));
    }

    public void Dispose()
    {
      gms.Close();
    }

    bool Schedule(string phoneNumber, KeyValueCollection businessData = null, KeyValueCollection attachedData = null)
    {
      var data = new Dictionary<string, object>
      {
        { "CallbackServiceType", Holder.Of<IGMECallbackType>(new Dictionary<string, object> { { "ServiceName", "svc" }, { "BusinessContextData", businessData } }) },
        { "DesiredTime", "2030-01-01 10:00:00" },
        { "PhoneNumber", phoneNumber },
        { "InteractionAttachedData", attachedData }
      };
      // As GMECallbackModule registers it in the "ScheduleNewGMECallback" chain; internal to the module: reached by name.
      var command = (IElementOfCommand)container.Resolve(Type.GetType("Torravan.Desktop.Modules.GMECallback.ScheduleGMECallbackCommand, Torravan.Desktop.Modules.GMECallback", true));
      return command.Execute(new Dictionary<string, object> { { "CommandParameter", data } }, null);
    }

    // A new callback is created on the callback service for the number and time the agent picked.
    [Fact]
    public void NewCallbackIsPostedToTheCallbackService()
    {
      Assert.False(Schedule("5551234"));

      Assert.StartsWith("/selrebex/1/service/callback/svc ", received);
      Assert.Contains("\"_customer_number\":\"5551234\"", received);
      Assert.Contains("\"_desired_time\":\"2030-01-01 10:00:00\"", received);
      Assert.IsType<AlertInformation>(Assert.Single(alerts));
    }

    // An answer without a callback id is no schedule: the chain stops (the dialog stays open) and no toast tells of a callback.
    [Fact]
    public void AnswerWithoutACallbackIdIsNoSchedule()
    {
      answer = "{\"message\":\"refused\"}";

      Assert.True(Schedule("5551234"));

      Assert.Contains("\"_customer_number\":\"5551234\"", received);
      Assert.Empty(alerts);
    }

    // Without a number nothing is sent: the chain stops and the agent is told why.
    [Fact]
    public void CallbackWithoutANumberIsNotSent()
    {
      Assert.True(Schedule(""));

      Assert.Null(received);
      Assert.IsType<AlertWarning>(Assert.Single(alerts));
    }

    // A number in the callback type's business data keeps its value on a desktop that writes
    // decimals with a comma (only what is posted matters here; an answer without an id raises no alert).
    [Fact]
    public void BusinessDataNumberIsPostedAsTheSameNumberOnACommaDesktop()
    {
      answer = "{}";
      CultureInfo culture = Thread.CurrentThread.CurrentCulture;
      Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
      try
      {
        Schedule("5551234", new KeyValueCollection { { "Priority", "2.5" } });
      }
      finally
      {
        Thread.CurrentThread.CurrentCulture = culture;
      }

      Assert.Contains("\"Priority\":2.5}", received);
    }

    // Attached data of the interaction that holds a list is posted as a JSON string, so the body
    // stays JSON (only what is posted matters here; an answer without an id raises no alert).
    [Fact]
    public void AttachedDataListIsPostedAsAJsonString()
    {
      answer = "{}";

      Schedule("5551234", null, new KeyValueCollection { { "Order", new KeyValueCollection { { "Id", "7" } } } });

      Assert.Contains("\"Order\":\"", received);
    }
  }
}
