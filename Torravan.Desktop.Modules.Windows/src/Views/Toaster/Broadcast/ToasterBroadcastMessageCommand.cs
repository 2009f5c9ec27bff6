/*
 * Defines command elements for broadcast toasters. The base class resolves a child logger and the
 * command manager from the Unity container, and its Execute does nothing. The subclass takes an
 * IBroadcastMessage passed as CommandParameter, marks the same parameter dictionary with a Toaster
 * source, and runs the BroadcastMessageShow chain with it.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Windows.Views.Broadcast;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster.Broadcast
{
	internal class ToasterBroadcastMessageCommand : IElementOfCommand
	{
		#region Fields
		protected readonly IUnityContainer container;
		protected ILogger log;
		protected ICommandManager commandManager;

		#endregion

		#region Public Constructor
		/// <summary>
		/// Resolves ILogger and ICommandManager once here, so every subclass can rely on both being
		/// set before Execute runs.
		/// </summary>
		public ToasterBroadcastMessageCommand( IUnityContainer container )
        {
            this.container = container;
			log = container.Resolve<ILogger>();
			log = log.CreateChildLogger( "ToasterBroadcastMessageCommand" );
			commandManager = container.Resolve<ICommandManager>();
		}
		#endregion
		
		#region IElementOfCommand Members
		public virtual string Name { get; set; }

		public virtual bool Execute( IDictionary<string, object> parameters, IProgressUpdater progressUpdater )
		{
			return false;
		}

		#endregion
	}

	[ElementOfCommand( parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Broadcast.IBroadcastMessage" )]
	class ShowToasterBroadcastMessageCommand : ToasterBroadcastMessageCommand
	{
		#region Constructor
		public ShowToasterBroadcastMessageCommand( IUnityContainer container )
			: base( container )
		{
		}
		#endregion

		#region Public members

		public override bool Execute( IDictionary<string, object> parameters, IProgressUpdater progressUpdater )
		{
			log.Info( "ShowToasterBroadcastMessageCommand" );

			// The as-cast gives null for any value that isn't an IBroadcastMessage, and in that
			// case nothing is forwarded.
			var message = parameters.TryGetValue("CommandParameter") as IBroadcastMessage;
			if (message != null)
			{
				// This adds to the caller's own dictionary, so the dictionary must not already
				// hold a Source key; the show chain then receives Source along with the original
				// entries.
				parameters.Add( "Source", BroadcastMessageWindowSource.Toaster );
				commandManager.GetChainOfCommandByName( "BroadcastMessageShow" ).Execute( parameters );
			}

			return false;
		}
		#endregion
	}
}
