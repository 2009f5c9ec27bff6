/*
 * Chain element that only logs its own name and returns false; it reads and writes no parameters
 * and declares none in its attribute.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    [ElementOfCommandAttribute(parameters = "")]
    internal class QualificationDispositionCodeCommand : IElementOfCommand
    {
        #region Members

        protected readonly IUnityContainer container;
        protected ILogger log;

        #endregion

        #region Constructor

        public QualificationDispositionCodeCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("QualificationDispositionCodeCommand");
        }

        #endregion

        #region IChainElement implementation

        public virtual string Name { get; set; }

        #endregion

        #region IElementOfCommand implementation

        /// <summary>
        /// Always returns false, the value the close checks in this namespace return when they do
        /// not reject.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters,
                                    IProgressUpdater progressUpdater)
        {
            log.Info("QualificationDispositionCodeCommand");
            return false;
        }

        #endregion
    }
}
