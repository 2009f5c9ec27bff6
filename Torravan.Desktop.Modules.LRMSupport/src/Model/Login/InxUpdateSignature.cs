/*
 * Command-chain element for the open-media log-on, ready and not-ready chains. When the LRM option
 * is enabled, it writes the interaction-server signature into the command parameters through the
 * singleton IIWSignature; when the option is disabled, it only logs.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.LRMSupport.Signature;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.LRMSupport.Model.Login
{
    [ElementOfCommandAttribute(parameters = "")]
    class InxUpdateSignature : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;
        #region Constructor
        /// <summary>
        /// The container is kept so that the signature singleton is resolved at execute time, after
        /// Initialize has registered it.
        /// </summary>
        public InxUpdateSignature(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("Ixn Signature");
            log.Debug("Apply Signature for Ixn Server ");
        }
        #endregion
        #region IElementOfCommand methods
        public virtual string Name { get; set; }
        #endregion

        #region Execute methods

        /// <summary>
        /// Returns false whether or not the signature was written; the only effect is the in-place
        /// change to parameters made by UpdateInxParams.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            if (LRMSupportOptions.Default.LRMEnabled)
            {
                log.Info("Insert Signature before Inx  Log In");
                container.Resolve<IIWSignature>().UpdateInxParams(parameters);
                return false;
            }
            else
            {
                log.Info("Insert Signature disabled by option ");
                return false;
            }
        }
        #endregion
    }
}
