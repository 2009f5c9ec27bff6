/*
 * Stores the Unity container and interaction manager passed to its constructor in read-only
 * fields, and exposes a static trace source.
 */
namespace Torravan.Desktop.Modules.TeamCommunicator
{
    using System.Diagnostics;

    using Torravan.Desktop.Modules.Core.Model.Interactions;

    using Microsoft.Practices.Unity;

    public class TeamCommunicatorService
    {
        /// <summary>
        /// Static, so every instance writes to this one trace source.
        /// </summary>
        public static TraceSource ts = new TraceSource("TeamCommunicatorService");
        private readonly IUnityContainer container;
        private readonly IInteractionManager interactionManager;

        public TeamCommunicatorService(IUnityContainer container, IInteractionManager interactionManager)
        {
            this.container = container;
            this.interactionManager = interactionManager;
        }
    }
}
