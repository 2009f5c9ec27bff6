using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    /// <summary>
    /// A toaster button on a voice call: runs the voice chain of commands named, with the toaster's
    /// parameters (CommandParameter: the interaction). True (stop) when the chain is not registered.
    /// </summary>
    class ToasterChainCommand : IElementOfCommand
    {
        private readonly IUnityContainer container;
        private readonly string chainName;

        protected ToasterChainCommand(IUnityContainer container, string chainName)
        {
            this.container = container;
            this.chainName = chainName;
        }

        public string Name { get; set; }

        public bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            var chain = container.Resolve<ICommandManager>().GetChainOfCommandByName(chainName);
            if (chain == null)
            {
                return true;
            }
            chain.Execute(parameters);
            return false;
        }
    }

    /// <summary>Accept on the toaster answers the call.</summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction")]
    class AcceptInteractionCommand : ToasterChainCommand
    {
        public AcceptInteractionCommand(IUnityContainer container) : base(container, "InteractionVoiceAnswerCall") { }
    }

    /// <summary>Decline on the toaster releases the call.</summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction")]
    class DeclineInteractionCommand : ToasterChainCommand
    {
        public DeclineInteractionCommand(IUnityContainer container) : base(container, "InteractionVoiceReleaseCall") { }
    }

    /// <summary>Accept on the toaster of a previewed call: the preview service accepts it.</summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction")]
    class AcceptPreviewInteractionCommand : AcceptPreviewCommand
    {
        public AcceptPreviewInteractionCommand(IUnityContainer container) : base(container) { }
    }

    /// <summary>Decline on the toaster of a previewed call: the preview service declines it.</summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction")]
    class DeclinePreviewInteractionCommand : DeclinePreviewCommand
    {
        public DeclinePreviewInteractionCommand(IUnityContainer container) : base(container) { }
    }
}
