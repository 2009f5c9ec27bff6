using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;


namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    /// <summary>
    /// Chain step for a declined offer; unlinks the outbound chain so a later chain does not reuse
    /// it.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction")]
	internal class RemoveOutboundChainCommand : OutboundCommand
	{
		public RemoveOutboundChainCommand(IUnityContainer container)
			: base(container)
		{
		}

		public override string Name {
			get { return "RemoveOutboundChainCommand"; }
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
            log.Info("RemoveOutboundChainCommand.Execute");

            try
            {
                var interaction = parameters.TryGetValue("CommandParameter") as IInteraction;

                if (outboundService == null || interaction == null || !interaction.HasOutboundChainRecord)
                    return false;

                // C78-777 : Outbound chain of command is rejected in toaster : Clear outboundchainrecord as well with chain...
                // IMPORTANT : by default a chain attached to an interaction the chain assumes that if interaction in not in complete in same Execute 
                //              it needs to be removed... IF NOT the chain remains attached to the interaction, leading to next newly chain will 
                //              reinject again in stats (that can be expected in some cases... but for Toaster Reject case, chain should no longer 
                //              remains a toaster treatment...)
                log.Debug("[.Outbound.] RemoveOutboundChainCommand(" + interaction.InteractionId + ")... declined in toaster... OutboundChainRecord != null : "
                            + "calls outboundService.RemoveChain(id:" + interaction.OutboundChainRecord.ChainID + ")");

                // The chain is removed on the service first, then the link is cleared; if
                // RemoveChain throws, the link stays set.
                outboundService.RemoveChain(interaction.OutboundChainRecord);

                interaction.OutboundChainRecord = (IChainRecord)null;
            }
            catch (Exception e)
            {
                // Errors are only logged; the step always returns false so the chain never stops
                // here.
                log.Error("RemoveOutboundChainCommand.Execute Exception.", e);
            }

            return false;
		}
	}
}
