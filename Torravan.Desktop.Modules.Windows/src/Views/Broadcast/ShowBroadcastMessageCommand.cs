using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Broadcast
{
    /// <summary>
    /// This command is executed when whis user command is send for showing the broadcast optionaly extended by message id.
    /// </summary>
    [ElementOfCommand(parameters = @"
                CommandParameter: Torravan.Desktop.Modules.Core.Model.Broadcast.IBroadcastMessage|
                Source: Torravan.Desktop.Modules.Windows.Views.Broadcast.BroadcastMessageWindowSource")]
    internal class ShowBroadcastMessageCommand : BroadcastMessageCommand
    {
        #region Constructors and Destructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ShowBroadcastMessageCommand"/> class.
        /// </summary>
        /// <param name="container">Unity container instance.</param>
        public ShowBroadcastMessageCommand(IUnityContainer container) : base(container)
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
            log.Info("ShowBroadcastMessageCommand");
            // A parameter that is not an IBroadcastMessage becomes null, and then no window is
            // shown.
            var message = parameters.TryGetValue("CommandParameter") as IBroadcastMessage;

            var source = BroadcastMessageWindowSource.None;
            if (parameters.ContainsKey("Source"))
            {
                try
                {
                    // A failed cast leaves source at None, for example a boxed value of another
                    // type or null. The exception is swallowed.
                    source = (BroadcastMessageWindowSource)parameters.TryGetValue("Source");
                }
                catch { }
            }

            if (message != null)
            {
                controller.ShowMessage(message.Id, source);
            }

            // Returns false whether or not a message was shown.
            return false;
        }
        #endregion
    }
}
