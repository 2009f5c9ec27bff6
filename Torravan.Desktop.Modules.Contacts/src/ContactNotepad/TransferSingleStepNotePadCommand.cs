/*
 * Adds transfer context for a voice interaction in a single-step transfer. It writes to the
 * chain's UserData collection and to a separate collection that is always attached to the
 * interaction. Both carry the date, the agent's user name and employee id, an empty reason and,
 * when it is non-null, the notepad text. Unlike the transfer commands above, this one has no GAD
 * compliance check and does not mark the interaction as treated.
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

using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Core;

using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Contacts.ContactNotepad
{
	/// <summary>
	/// Le commande doit :
	/// - Mark notePad treated
	/// - Set Attached Data in userdata 
	/// </summary>
	[ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction|
                    UserData: Torravan.Enterprise.Commons.Collections.KeyValueCollection")]
	class TransferSingleStepNotePadCommand : IElementOfCommand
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

		/// <summary>
		/// The current <see cref="Agent"/> instance. 
		/// </summary>
		protected IAgent agent;

		#endregion Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of TransferSingleStepNotePadCommand.
		/// </summary>
		/// <param name="container"></param>
		public TransferSingleStepNotePadCommand(IUnityContainer container, IAgent agent)
		{
			this.container = container;
			// The resolved logger is replaced at once by a child logger named after this command.
			this.log = container.Resolve<ILogger>();
			this.agent = agent;
			this.log = this.log.CreateChildLogger("TransferSingleStepNotePadCommand");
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
			log.Info("TransferSingleStepNotePadCommand");

            IInteraction selectedInteraction = parameters.TryGetValue("CommandParameter") as IInteraction;
                    
		    if ( selectedInteraction != null )
			{
				// Only interactions whose Type is exactly "InteractionVoice" are processed.
				if(selectedInteraction.Type == @"InteractionVoice")
				{
                    KeyValueCollection notePadUserData = new KeyValueCollection();
                    // An existing UserData collection is reused. A new one is stored back into
                    // parameters so the next chain steps receive the entries.
                    KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;
                    if (userData == null)
				    {
				        userData = new KeyValueCollection();
                        parameters["UserData"] = userData;
				    }

                    // The entries go at the top level of UserData, not under
                    // IWAttachedDataInformation as in InitiateTransferNotePadCommand.
                    userData.Add("GCS_TransferringDate", DateTime.Now.ToString());
                    userData.Add("GCS_TransferringAgentName", agent.UserName);
                    userData.Add("GCS_TransferringReason", @"");
                    userData.Add("GCS_TransferringEmployeeId", agent.ConfPerson.EmployeeID);

                    // This is a separate collection, so the attached data and the chain UserData
                    // are distinct objects with the same keys.
                    notePadUserData.Add("GCS_TransferringDate", DateTime.Now.ToString());
                    notePadUserData.Add("GCS_TransferringAgentName", agent.UserName);
                    notePadUserData.Add("GCS_TransferringReason", @"");
                    notePadUserData.Add("GCS_TransferringEmployeeId", agent.ConfPerson.EmployeeID);
                    
					INotepadViewModel itemNotepad = selectedInteraction.UserData.TryGetValue(@"NotepadViewModel") as INotepadViewModel;
					
					if(itemNotepad != null )
					{
						string value = itemNotepad.Text;
						// A null text leaves the notepad key out of both collections.
						if( value != null )
						{
							userData.Add("GCS_TransferringNotepad", value);
                            notePadUserData.Add("GCS_TransferringNotepad", value);
						}
					}

                    // The collection is attached unconditionally; by now it always holds at least
                    // the four transfer entries.
                    selectedInteraction.SetAttachedData(notePadUserData);
				}
			}

			// Always false, whether or not the interaction was a voice interaction.
			return false;
		}

		#endregion Public methods
	}
}
