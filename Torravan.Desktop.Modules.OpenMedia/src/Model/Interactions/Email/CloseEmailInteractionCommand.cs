using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Command to close Interaction Email
    /// </summary>
    ///<category>Commands</category>
    ///<description>Close an IW Email Interaction</description>
    ///<seealso cref="Torravan.Desktop.Infrastructure.Commands.CommandArgs"/>    
    /// <example>
    /// The following example illustrates how <c>CloseEmailInteractionCommand</c> command can be executed 
    /// in  any container presenter code.
    /// <code>
    /// CommandArgs interactionEmailCloseCommandArgs = new CommandArgs(new Dictionary&lt;string, object&gt;()
    /// {
    ///     {&quot;CommandParameter&quot;, interactionEmail}
    /// });
    /// Container.Resolve&lt;ICommandFactory&gt;().GetCommand&lt;CloseEmailInteractionCommand&gt;().Execute(interactionEmailCloseCommandArgs);
    /// </code>
    /// </example> 
    [ElementOfCommand(parameters =
        @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionEmail")]
    class CloseEmailInteractionCommand : InteractionEmailCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CloseEmailInteractionCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param> 
        public CloseEmailInteractionCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Executes the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progress"></param>
        /// <returns></returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            // Closes the interaction with the manager and always lets the chain continue.
            log.Info("CloseEmailInteractionCommand");

            // CommandParameter must be an IInteractionEmail. A null or different value makes the
            // InteractionId access throw, because nothing is checked here.
            var interactionEmail = parameters.TryGetValue("CommandParameter") as IInteractionEmail;

            IInteractionManager interactionManager = Container.Resolve<IInteractionManager>();

            interactionManager.CloseInteraction(interactionEmail.InteractionId);

            return false;
        }

    }
}
