/*
 * Base for the outbound commands. The constructor keeps the Unity container, resolves a logger and
 * replaces it with a child named OutboundCommand, and gets the outbound service registered as
 * outboundService from the enterprise service provider; subclasses share these three fields.
 * Execute returns false by default, and Name is a settable virtual property that several
 * subclasses override with a fixed string.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    internal class OutboundCommand: IElementOfCommand
    {
        #region Members
        protected readonly IUnityContainer container;
        protected Torravan.Platform.Commons.Logging.ILogger log;
        protected IOutboundService outboundService;
        #endregion

        public OutboundCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<Torravan.Platform.Commons.Logging.ILogger>();
            // The child logger replaces the resolved one, so every subclass logs under the
            // OutboundCommand name.
            log = log.CreateChildLogger("OutboundCommand");

            IEnterpriseServiceProvider serviceProvider = container.Resolve<IEnterpriseServiceProvider>();
            outboundService = serviceProvider.Resolve<IOutboundService>("outboundService");
        }

        #region IElementOfCommand accessor
        public virtual string Name { get; set; }

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            return default(Boolean);
        }
        #endregion
    }
}
