/*
 * Wires the broadcasting feature into the Unity container. The constructor loads the module
 * options. Initialize then registers the protocol manager and protocol types under the module name
 * and resolves the manager, whose constructor builds the configured receivers.
 */
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Platform.Voice.Protocols.TServer;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Broadcasting
{
	internal class BroadcastingModule : IModule
	{

		public const string ModuleName = "Broadcasting";

		private readonly ILogger log;

		private readonly IUnityContainer container;

		/// <summary>
		/// BroadcastingModule constructor
		/// </summary>
		/// <param name="container"></param>
		/// <param name="configManager"></param>
		/// <param name="log"></param>
		public BroadcastingModule(IUnityContainer container, IConfigManager configManager, ILogger log)
		{
			this.log = log.CreateChildLogger(ModuleName);
			this.log.Debug("BroadcastingModule()");
			this.container = container;
			// Must run before Initialize resolves the manager, because the manager's constructor
			// reads BroadcastingOptions.Default.
			BroadcastingOptions.CreateInstance(configManager);
		}

		public void Initialize()
		{
			// The container-controlled lifetime makes the manager one shared instance per
			// container for this name.
			container.RegisterType<IBroadcastingProtocolManager, BroadcastingProtocolManager>(ModuleName, new ContainerControlledLifetimeManager());
			container.RegisterType<Core.Model.Broadcast.IBroadcastProtocol, BroadcastingProtocol>(ModuleName);
			// Resolved only for the side effects of its constructor; the returned instance is not
			// kept.
			container.Resolve<IBroadcastingProtocolManager>(ModuleName);
		}

		private void LoginEventHandler(object o)
		{
			log.Debug("LoginEventHandler Begin");

			log.Debug("LoginEventHandler End");
		}

		private void LogoutEventHandler(object o)
		{
			log.Debug("LogoutEventHandler Begin");

			log.Debug("LogoutEventHandler End");
		}

	}

}
