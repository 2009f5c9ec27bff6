/*
 * Base class for the recording commands. Its constructor keeps the container and resolves a
 * logger, then narrows it to a child logger with this class's name. It also gets a voice service,
 * by the name voiceService, from the enterprise service provider. The default Execute sends
 * nothing and returns false.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.ActiveRecording
{

    class ActiveRecordingCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;
        protected IVoiceService voiceService;

        public ActiveRecordingCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("ActiveRecordingCommand");

            IEnterpriseServiceProvider WSFProvider = container.Resolve<IEnterpriseServiceProvider>();
            voiceService = WSFProvider.Resolve<IVoiceService>("voiceService");
        }

        #region IElementOfCommand Members
        public virtual string Name
        {
            get; set;
        }

        /// <summary>
        /// Each recording command overrides this with its real behaviour.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            return false;
        }
        #endregion


    }
}
