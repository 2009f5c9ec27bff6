using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Windows.Views.Broadcast
{
    /// <summary>
    /// Represent abstract command.
    /// </summary>
    internal class BroadcastMessageCommand : IElementOfCommand
    {
        #region Fields
        /// <summary>
        /// The container.
        /// </summary>
        protected readonly IUnityContainer container;

        /// <summary>
        /// The log
        /// </summary>
        protected ILogger log;

        /// <summary>
        /// Layer for window manipulating functions.
        /// </summary>
        protected IBroadcastMessageWindowController controller;
        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BroadcastMessageCommand"/> class.
        /// </summary>
        /// <param name="container">Unity container instance.</param>
        public BroadcastMessageCommand(IUnityContainer container)
        {
            // The logger and controller are resolved once per command instance and then shared by
            // the derived commands.
            this.container = container;
            log = container.Resolve<ILogger>();
            // The resolved logger is replaced by a child logger, so every derived command logs
            // under "BroadcastMessageCommand".
            log = log.CreateChildLogger("BroadcastMessageCommand");
            controller = container.Resolve<IBroadcastMessageWindowController>();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets Name.
        /// </summary>
        public virtual string Name { get; set; }
        #endregion

        #region Interface Implementations

        #region CommandBase

        /// <summary>
        /// Executes the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progressUpdater">The progress updater.</param>
        /// <returns>
        /// Return value.
        /// </returns>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // The base command does nothing; derived commands override Execute.
            return false;
        }
        #endregion

        #endregion
    }
}
