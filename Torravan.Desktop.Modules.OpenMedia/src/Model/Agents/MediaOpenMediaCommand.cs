/*
 * Base for the open media agent commands. Its constructor creates a child logger and resolves the
 * device and identity services by name from the enterprise service provider. Subclasses then use
 * those fields in their own Execute. The base Execute does nothing.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    internal class MediaOpenMediaCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;
        /// <summary>
        /// Looked up once under the name "deviceService" when the command is created.
        /// </summary>
        protected IDeviceService deviceService;
        /// <summary>
        /// Looked up once under the name "identityService"; LogOnPlaceOpenMediaCommand uses it to
        /// log in.
        /// </summary>
        protected IIdentityService identityService;

        public MediaOpenMediaCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger(@"MediaOpenMediaCommand");

            IEnterpriseServiceProvider serviceProvider = container.Resolve<IEnterpriseServiceProvider>();
            deviceService = serviceProvider.Resolve<IDeviceService>(@"deviceService");
            identityService = serviceProvider.Resolve<IIdentityService>(@"identityService");
        }

        public virtual string Name
        { get; set; }

        /// <summary>
        /// Returns false without acting; subclasses override it.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            return false;
        }

    }
}
