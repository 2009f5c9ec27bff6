/*
 * Base command element for interaction-history steps: it holds the Unity container, the contact
 * history service and a logger, and its default Execute returns false so subclasses supply the
 * work.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Contacts
{
	internal class InteractionUCSCommand : IElementOfCommand
	{
		#region Protected fields
		protected readonly IUnityContainer container;
		protected ILogger log;

		/// <summary>
		/// Application Contact History 
		/// </summary>
		protected readonly IContactHistoric contactHistory;
		#endregion

		public InteractionUCSCommand(IUnityContainer container, IContactHistoric contactHistory)
		{
            this.container = container;
            log = container.Resolve<ILogger>();
            this.contactHistory = contactHistory;
            // The child logger named after this class replaces the one resolved from the
            // container.
            log = log.CreateChildLogger("InteractionUCSCommand");
        }

		#region ICommand Members

		public virtual string Name { get; set; }

		public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			return false;
		}
		#endregion
	}
}
