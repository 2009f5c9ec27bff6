/*
 * Receives routing requests for IMediaOpenMedia media and hands each one to a per-media extension.
 * The constructor registers the instance with the routing manager for the IMediaOpenMedia type.
 * RequestToDo then takes the media from the CommandParameter entry and resolves an
 * IRoutingBaseMediaOpenMediaExtension from the Unity container, using the media's Identity as the
 * registration name, and returns that extension's answer. Missing media, or any exception during
 * resolution or handling, yields false.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;

using Torravan.Desktop.Modules.OpenMedia.Model.Agents;


namespace Torravan.Desktop.Modules.OpenMedia.Model.RoutingBase
{
    class RoutingBaseMediaOpenMedia : IRoutingBaseMediaOpenMedia
    {
       
        #region Services and Variables
        protected IConfigurationService configurationService;
        protected readonly IEventAggregator aggregator;
        protected ILogger log;
        protected readonly IUnityContainer container;
        protected readonly ICommandManager commandManager;

        protected IRoutingBasedManager routingBaseManager;
        #endregion

        #region Constructor/Destructor

        public RoutingBaseMediaOpenMedia(IUnityContainer container
            , IRoutingBasedManager routingBaseManager
            , IEventAggregator aggregator
            , IConfigurationService configurationService
            , ICommandManager commandManager
            , ILogger log)
        {
            this.aggregator = aggregator;

            this.routingBaseManager = routingBaseManager;
            this.container = container;

            this.configurationService = configurationService;
            this.commandManager = commandManager;
            // Messages go to a child logger named after this class; the debug check below reads
            // the passed-in logger, not the child.
            this.log = log.CreateChildLogger("RoutingBaseMediaOpenMedia");
            if (log.IsDebugEnabled)
            {
                this.log.Debug("RoutingBaseMediaOpenMedia()");
            }

            // Registration comes last, after every field RequestToDo reads has been assigned.
            this.routingBaseManager.Subscribe(typeof(IMediaOpenMedia), this);
        }
        #endregion

        #region IRoutingBase Membres
        public string Name
        {
            get
            {
                return "RoutingBaseMediaOpenMedia";
            }
        }

        public bool RequestToDo(string action, RoutingBasedTarget target, IDictionary<string, object> parameters)
        {

            // The as cast leaves medis null when the entry is not an IMediaOpenMedia, which skips
            // straight to the false return.
            IMediaOpenMedia medis = parameters.TryGetValue("CommandParameter") as IMediaOpenMedia;

            if (medis != null)
            {
                try
                {
                    // A missing named registration or an exception thrown by the extension is
                    // caught below, logged and turned into false.
                    return container.Resolve<IRoutingBaseMediaOpenMediaExtension>(medis.Identity).RequestToDo(action, target, parameters);
                }
                catch (Exception ex)
                {
                    log.Error("RequestToDo ,Exception", ex);
                }
            }
            return false;
        }
        #endregion


    }
}
