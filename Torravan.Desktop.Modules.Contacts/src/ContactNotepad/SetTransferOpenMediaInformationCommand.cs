/*
 * Copies transfer details from the command chain's parameters onto the interaction's UserData.
 * RequestTransferOpenMediaSaveNotepadCommand reads these keys from the interaction when its own
 * parameters lack them. Nothing is copied unless parameters contain TransferringAgentName, and the
 * transfer date is never copied.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Windows;

using Torravan.Desktop.Infrastructure;
using Tomers.WPF.Localization;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Modules.Core.Model.Interactions;

using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Contacts.ContactNotepad
{
	/// <summary>
	/// Set le contexte information
	/// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction|
                NotepadViewModel: Torravan.Desktop.Modules.Windows.Interactions.INotepadViewModel")]
	class SetTransferOpenMediaInformationCommand : IElementOfCommand
	{
		#region Variables

		/// <summary>
		/// Dependency container
		/// </summary>
		protected readonly IUnityContainer container;

		/// <summary>
		/// Logger for current class.
		/// </summary>
		protected ILogger log;

		#endregion Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of SetTransferOpenMediaInformationCommand.
		/// </summary>
		/// <param name="container"></param>
		public SetTransferOpenMediaInformationCommand(IUnityContainer container)
		{
			this.container = container;
			// The resolved logger is replaced at once by a child logger named after this command.
			this.log = container.Resolve<ILogger>();
			this.log = this.log.CreateChildLogger("SetTransferOpenMediaInformationCommand");
		}

		#endregion Constructor

		#region Public properties

		/// <summary>
		/// Gets the command name.
		/// </summary>
		public virtual string Name { get; set; }
		
		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="parameters">Parameters dictionary.</param>
		/// <param name="progressUpdater">Progress updater.</param>
		public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("SetTransferOpenMediaInformationCommand");

			//Get current interaction
			IInteraction selectedInteraction = parameters.TryGetValue("CommandParameter") as IInteraction;

			// Only the presence of TransferringAgentName is checked. Any of the other three keys
			// that is missing or not a string is stored as null.
			if(parameters.ContainsKey("TransferringAgentName") == true)
			{
                //set the transfer values
                selectedInteraction.UserData["TransferringAgentName"] = parameters.TryGetValue("TransferringAgentName") as string;
				// Assigning by index overwrites values left by an earlier transfer on the same
				// interaction.
				selectedInteraction.UserData["TransferringTargetType"] = parameters.TryGetValue("TransferringTargetType") as string;
				selectedInteraction.UserData["TransferringReason"] = parameters.TryGetValue("TransferringReason") as string;
				selectedInteraction.UserData["TransferringTarget"] = parameters.TryGetValue("TransferringTarget") as string;
			}
			
			// Always false, whether or not values were copied.
			return false;
		}

		#endregion Public methods
	}
}
