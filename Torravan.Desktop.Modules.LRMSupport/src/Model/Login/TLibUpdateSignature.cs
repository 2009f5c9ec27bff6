/*
 * Command-chain element for the voice log-on, log-off, ready and not-ready chains. When the LRM
 * option is enabled, it adds the TServer signature to the Reasons entry of the command parameters
 * through the singleton IIWSignature; otherwise it only logs.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.LRMSupport;
using Torravan.Desktop.Modules.LRMSupport.Signature;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.LRMSupport.Model.Login
{
    [ElementOfCommandAttribute(parameters = "")]
    class TLibUpdateSignature : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;

        /// <summary>
        /// The container is kept so that IIWSignature is resolved on each execution rather than at
        /// construction, when its registration may not yet exist.
        /// </summary>
        public TLibUpdateSignature(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("TLibUpdateSignature");
            log.Debug("TLibUpdateSignature()...");
        }

        #region IElementOfCommand methods
        public virtual string Name { get; set; }
        #endregion

        #region Execute methods

        /// <summary>
        /// Both branches return false; the only effect is the in-place change to parameters made by
        /// UpdateTLibParams.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            if (LRMSupportOptions.Default.LRMEnabled)
            {
                log.Info("Updating  Signature with TLib ");
                container.Resolve<IIWSignature>().UpdateTLibParams(parameters);
            }
            else
            {
                log.Info("Updating Signature disabled by option ");
                return false;
            }
            
            return false;
        }

        #endregion
    }
}
