using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Unity;
using System.Diagnostics;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Holds the Unity container and interaction manager handed over by construction so that
    /// contact-module code can reach them through one object. Nothing here registers or resolves
    /// anything itself.
    /// </summary>
    internal class ContactsService
    {
        /// <summary>
        /// Current container
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// Inner InteractionManager
        /// </summary>
        private readonly IInteractionManager interactionManager;

        /// <summary>
        /// TraceSource for the class
        /// </summary>
        public static TraceSource ts = new TraceSource("ContactsService");

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactsService"/> class.
        /// </summary>
        /// <param name="container">Unity container.</param>
        /// <param name="interactionManager"><b>InteractionManager</b>.</param>
        public ContactsService(
            IUnityContainer container, 
            IInteractionManager interactionManager)
        {
            // Both references are stored as given and never replaced afterwards, since the fields
            // are readonly.
            this.container = container;
            this.interactionManager = interactionManager;
        }
    }
}
