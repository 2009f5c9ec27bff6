using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Broadcast
{
    /// <summary>
    /// Closes the window with broadcast message.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: System.string")]
    internal class CloseBroadcastMessageCommand : BroadcastMessageCommand
    {
        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CloseBroadcastMessageCommand"/> class.
        /// </summary>
        /// <param name="container">Unity container instance.</param>
        public CloseBroadcastMessageCommand(IUnityContainer container) : base(container)
        {
        }
        #endregion

        #region Interface Impl
        /// <summary>
        /// Executes the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progressUpdater">The progress updater.</param>
        /// <returns>
        /// Return value.
        /// </returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("CloseBroadcastMessageCommand");
            // Only a string id is accepted; any other parameter type becomes null and nothing is
            // closed.
            string id = parameters.TryGetValue("CommandParameter") as string;
            if (id != null)
            {
                controller.CloseMessage(id);
            }

            // Returns false whether or not a window was closed.
            return false;
        }
        #endregion
    }
}
