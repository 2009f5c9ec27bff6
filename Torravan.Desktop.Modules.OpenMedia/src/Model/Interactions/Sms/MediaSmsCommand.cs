/*
 * Base for SMS commands. It holds the container, a child logger named MediaSmsCommand, the agent,
 * and the SMS service resolved from the enterprise service provider under the name smsService.
 * Derived commands override Execute, which here does nothing and returns false, and pass the
 * shared timeout to service calls.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
  class MediaSmsCommand : IElementOfCommand
    {
        protected const int timeout = 10000;
        protected const string Subject = "Subject";

        protected readonly IUnityContainer container;
        protected ILogger log;
        protected ISMSService smsService;

        public MediaSmsCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("MediaSmsCommand");

            Agent = container.Resolve<IAgent>();
            IEnterpriseServiceProvider esp = container.Resolve<IEnterpriseServiceProvider>();
            // The service is resolved once in the constructor, so each command instance keeps the
            // one it got at creation.
            smsService = esp.Resolve<ISMSService>(
                "smsService");
          
        }

        public IAgent Agent { get; set; }

        public virtual string Name { get; set; }

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            return false;
        }
    }
}
