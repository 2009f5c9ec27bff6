using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Xunit;

namespace Torravan.Desktop.Modules.OpenMedia.Tests
{
  /// <summary>
  /// Open media interactions as the middle layer gives them to the desktop, typed by the module's
  /// own open media extensions as EmailModule registers them, against the interaction server
  /// stand-in. (The interaction manager's open media extension and the interaction classes it
  /// makes need WPF's assemblies: the extensions they ask are the nearest piece that runs.)
  /// </summary>
  [Collection("OpenMedia")]
  public class OpenMediaInteractionTests
  {
    readonly MiddleLayer middle;
    readonly IUnityContainer container = Fixtures.CreateContainer(new Dictionary<string, object>());
    readonly OpenMediaService openMedia;

    static Type ModuleType(string name)
    {
      return Type.GetType("Torravan.Desktop.Modules.OpenMedia." + name + ", Torravan.Desktop.Modules.OpenMedia", true);
    }

    public OpenMediaInteractionTests(MiddleLayer middle)
    {
      this.middle = middle;
      middle.Drain();
      openMedia = (OpenMediaService)middle.Provider.Resolve<IOpenMediaService>("openmediaService");
      container.RegisterInstance<IEnterpriseServiceProvider>(middle.Provider);
      container.RegisterInstance<Torravan.Desktop.Infrastructure.DependencyInjection.IObjectContainer>(new Torravan.Desktop.Infrastructure.DependencyInjection.ObjectContainer(container));
      container.RegisterInstance(Fake<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>.Create(new Dictionary<string, object>()));
      container.RegisterInstance(Fake<Model.Agents.IAgentMultimedia>.Create(new Dictionary<string, object> { { "Channel", middle.Channel }, { "DevicePlace", middle.Place } }));
      Fixtures.Register<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>(container, "Utils.Context.ContextManager", true);
      container.RegisterType(typeof(Model.Interactions.IInteractionManagerInteractionOpenMediaExtension), ModuleType("Model.Interactions.Email.InteractionManagerInteractionInboundEmailExtension"), "InteractionManagerInteractionInboundEmailExtension", new ContainerControlledLifetimeManager());
      container.RegisterType(typeof(Model.Interactions.IInteractionManagerInteractionOpenMediaExtension), ModuleType("Model.Interactions.Email.InteractionManagerInteractionOutboundEmailExtension"), "InteractionManagerInteractionOutboundEmailExtension", new ContainerControlledLifetimeManager());
      container.RegisterInstance(Fake<Model.Interactions.Email.IInteractionInboundEmail>.Create(new Dictionary<string, object> { { "MediaType", "inbound" } }));
      container.RegisterInstance(Fake<Model.Interactions.Email.IInteractionOutboundEmail>.Create(new Dictionary<string, object> { { "MediaType", "outbound" } }));
    }

    /// <summary>The interaction the first of the module's open media extensions makes for the type (as the interaction manager's open media extension asks them).</summary>
    string Kind(IInteractionType type)
    {
      var made = container.ResolveAll<Model.Interactions.IInteractionManagerInteractionOpenMediaExtension>().Select(e => e.CreateInteraction(type)).FirstOrDefault(i => i != null);
      return made != null ? made.MediaType : null;
    }

    [Fact]
    public void InboundEmailAndPulledWorkbinItemOpenAsInboundEmailsAndAPropertyQueryAddsNone()
    {
      Assert.Equal("inbound", Kind(middle.Invite("itx-mail", "email", null, null, "Inbound").IdType));

      // As the workbins and contact history open an interaction ("InteractionOpenMediaPull" chains).
      var created = new System.Collections.Concurrent.BlockingCollection<IOpenMediaInteraction>();
      Action<Torravan.Enterprise.Model.Envelope.IEnvelope<IOpenMediaInteraction>> seen = e => { if (e.Header.CurrentContext.ContextState == ContextStateType.Created) created.Add(e.Body); };
      openMedia.EventSubscription.Register(seen);
      try
      {
        Assert.False(((IElementOfCommand)container.Resolve(ModuleType("Model.Interactions.PullInteractionOpenMediaCommand"))).Execute(new Dictionary<string, object> { { "CommandParameter", "itx-pulled" } }, null));
        IOpenMediaInteraction pulled;
        Assert.True(created.TryTake(out pulled, 10000));
        Assert.Equal("itx-pulled", pulled.Id);
        Assert.Equal("inbound", Kind(pulled.IdType));

        // A history row's properties are asked for, not offered to the agent.
        Assert.NotNull(openMedia.GetInteractionProperties(middle.Channel, middle.Place, "itx-history", null, 10000));
        Assert.Empty(openMedia.GetInteractions("itx-history"));
        Assert.Empty(created);
      }
      finally
      {
        openMedia.EventSubscription.Unregister(seen);
      }
    }

    [Fact]
    public void AWorkbinsItemTellsTheMediaItsActionsAreAskedFor()
    {
      // A workbin's content as the workbins view lists it (WorkbinObject makes an item of each interaction), then asks the
      // extensions for the actions of the item's media (the interaction server names it "InteractionMediatype").
      var workbins = middle.Provider.Resolve<IWorkbinService>("workbinService");
      var content = workbins.GetWorkbinContent(middle.Channel, middle.Place, workbins.CreateWorkbin(middle.Place, WorkbinType.Agent, "Drafts", "agent1", ""), null, null, 10000);
      var item = (View.WorkbinsView.IItemWorkbins)Activator.CreateInstance(ModuleType("Model.Workbins.WorkbinInteraction"), "itx-wb", content.Body.Interactions["itx-wb"]);
      Assert.Equal("email", item.MediaType);
    }

    [Fact]
    public void AnItemPulledFromAWorkbinIsTheAgentsAsAnAcceptedOneIs()
    {
      // The last step of the workbins' "InteractionOpenMediaPullFromWorkbinById" chain (the workbin view's Open).
      Assert.False(((IElementOfCommand)container.Resolve(ModuleType("Model.Interactions.PullFromWorkbinIdOpenMediaCommand"))).Execute(new Dictionary<string, object> { { "CommandParameter", "itx-pulled" }, { "WorkbinId", "WB_InProgress" } }, null));
      // The state the inbound e-mail and the work item read as live (their replies, the view's Connected).
      Assert.Equal(InteractionStateType.Connected, openMedia.GetInteractions("itx-pulled").Single().State);
    }

    [Fact]
    public void AnEmailPlacedInAWorkbinIsInTheStateItsCloseWaitsFor()
    {
      var email = middle.Invite("itx-saved", "email", null, null, "Inbound");
      var draft = middle.Invite("itx-drafted", "email", null, null, "Outbound");
      // As the move step of EmailModule's "InteractionEmailMoveToWorkbin" chain places them (WorkbinOperation.PlaceInteractionToWorkbin).
      foreach (var placed in new[] { email, draft })
        openMedia.PlaceInWorkbin(middle.Channel, placed, Torravan.Platform.OpenMedia.Protocols.InteractionServer.WorkbinInfo.Create("WB_InProgress"), null, null, null, 10000);
      // The states on which the inbound e-mail and the outbound one run their "InteractionEmailClose" chain (they have left the agent).
      Assert.Equal(InteractionStateType.Stopped, email.State);
      Assert.Equal(InteractionStateType.Queued, draft.State);
    }

    [Fact]
    public void NewSmsReachesTheDesktopWithItsCorrelator()
    {
      OpenMediaOptions.CreateInstance(container.Resolve<Torravan.Desktop.Infrastructure.Configuration.IConfigManager>());
      var media = Fake<Model.Agents.IMediaOpenMedia>.Create(new Dictionary<string, object> { { "Channel", middle.Channel }, { "AgentMultimedia", container.Resolve<Model.Agents.IAgentMultimedia>() } });
      var offered = new System.Collections.Concurrent.BlockingCollection<Torravan.Enterprise.Model.Envelope.IEnvelope<IInteraction>>();
      Action<Torravan.Enterprise.Model.Envelope.IEnvelope<IInteraction>> toDesktop = e => { if (e.Header.CurrentContext.ContextState == ContextStateType.Created) offered.Add(e); };
      // The interaction manager's handler, as OpenMediaModule's media extension registers it.
      var extension = (Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionManagerMediaExtension)container.Resolve(ModuleType("Model.Agents.InteractionManagerMediaOpenMediaExtension"));
      extension.Register((Torravan.Desktop.Modules.Core.Model.Agents.IMedia)media, middle.Provider, toDesktop);
      try
      {
        // SmsModule's "MediaSmsCreateNewInteraction" step that makes the message.
        Assert.False(((IElementOfCommand)container.Resolve(ModuleType("Model.Interactions.Sms.CreateInteractionSmsPageModeCommand"))).Execute(new Dictionary<string, object>
          { { "CommandParameter", media }, { "Message", "Running late" }, { "DestinationPhoneNumber", "+15550111" }, { "CorrelatorData", "sms-context" } }, null));
        Torravan.Enterprise.Model.Envelope.IEnvelope<IInteraction> made;
        Assert.True(offered.TryTake(out made, 10000));
        Assert.IsAssignableFrom<ISMSInteraction>(made.Body);
        Assert.Equal("itx-new", made.Body.Id);
        Assert.Equal(Torravan.Enterprise.Model.Protocol.MediaDirectionType.Out, made.Body.IdType.Direction);
        Assert.Equal("sms-context", made.Header.CorrelatorData);
      }
      finally
      {
        extension.Unregister((Torravan.Desktop.Modules.Core.Model.Agents.IMedia)media, middle.Provider, toDesktop);
      }
    }

    [Fact]
    public void EmailEventReachesTheInteractionManagerOnce()
    {
      var media = Fake<Model.Agents.IMediaOpenMedia>.Create(new Dictionary<string, object> { { "Channel", middle.Channel }, { "IsMediaCapacity", true } });
      var seen = new System.Collections.Concurrent.ConcurrentQueue<string>();
      var after = new System.Threading.ManualResetEventSlim();
      Action<Torravan.Enterprise.Model.Envelope.IEnvelope<IInteraction>> toDesktop = e =>
      {
        if (e.Header.CurrentContext.ContextState != ContextStateType.Created) return;
        seen.Enqueue(e.Body.Id);
        if (e.Body.Id == "itx-after") after.Set();
      };
      // The interaction manager's handler, as OpenMediaModule's media extension registers it for an email channel
      // (with the open media service and the email service).
      var extension = (Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionManagerMediaExtension)container.Resolve(ModuleType("Model.Agents.InteractionManagerMediaOpenMediaExtension"));
      extension.Register((Torravan.Desktop.Modules.Core.Model.Agents.IMedia)media, middle.Provider, toDesktop);
      try
      {
        middle.Invite("itx-once", "email", null, null, "Inbound");
        // A later email: once it is there, so is any second delivery of the first.
        middle.Invite("itx-after", "email", null, null, "Inbound");
        Assert.True(after.Wait(10000));
        Assert.Single(seen, "itx-once");
      }
      finally
      {
        extension.Unregister((Torravan.Desktop.Modules.Core.Model.Agents.IMedia)media, middle.Provider, toDesktop);
      }
    }
  }
}
