/*
 * Prepares transfer context for a voice interaction when a transfer is initiated. Execute builds a
 * collection nested under IWAttachedDataInformation in the chain's UserData. It holds the transfer
 * date, the current agent's user name and employee id, an empty reason and, when present, the
 * notepad text. In GAD-compliant mode a second, separate collection with the same entries is
 * attached directly to the interaction; otherwise nothing is attached here. Interactions of any
 * other type are left untouched.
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
	class InitiateTransferNotePadCommand : IElementOfCommand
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
		/// Initializes a new instance of InitiateTransferNotePadCommand.
		/// </summary>
		/// <param name="container"></param>
		public InitiateTransferNotePadCommand(IUnityContainer container, IAgent agent)
		{
			this.container = container;
			// The resolved logger is replaced at once by a child logger named after this command.
			this.log = container.Resolve<ILogger>();
			this.agent = agent;
			this.log = this.log.CreateChildLogger("InitiateTransferNotePadCommand");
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
			log.Info("InitiateTransferNotePadCommand");

            IInteraction selectedInteraction = parameters.TryGetValue("CommandParameter") as IInteraction;
                    
		    if ( selectedInteraction != null )
			{
				// Only interactions whose Type is exactly "InteractionVoice" are handled; other
				// types fall through to return false.
				if(selectedInteraction.Type == @"InteractionVoice")
				{
                    // This collection is filled only in GAD-compliant mode, so its Count later
                    // decides whether anything is attached.
                    KeyValueCollection notePadUserData = new KeyValueCollection();
                    // An existing UserData collection is reused so earlier chain steps keep their
                    // entries. A new one is stored back into parameters for the steps that follow.
                    KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;
                    if (userData == null)
				    {
				        userData = new KeyValueCollection();
                        parameters["UserData"] = userData;
				    }

                    KeyValueCollection iwAttachedData = null;
                    // If the key holds something that is not a collection, iwAttachedData stays
                    // null and the entry is replaced below.
                    if (userData.ContainsKey("IWAttachedDataInformation") == true)
                    {
                        iwAttachedData = userData.GetAsKeyValueCollection("IWAttachedDataInformation");
                    }

                    if (iwAttachedData == null)
				    {
                        iwAttachedData = new KeyValueCollection();

                        userData["IWAttachedDataInformation"] = iwAttachedData;
				    }

                    // DateTime.Now.ToString() formats with the current culture. Now is read again
                    // for the GAD collection, so the two dates can differ slightly.
                    iwAttachedData.Add("GCS_TransferringDate", DateTime.Now.ToString());
                    iwAttachedData.Add("GCS_TransferringAgentName", agent.UserName);
                    // The reason is always an empty string in this command.
                    iwAttachedData.Add("GCS_TransferringReason", @"");
                    // The employee id is read through agent.ConfPerson, so the agent must have a
                    // configuration person at this point.
                    iwAttachedData.Add("GCS_TransferringEmployeeId", agent.ConfPerson.EmployeeID);

                    if (CoreOptions.Default.IsGADCompliant == true)
                    {
                        notePadUserData.Add("GCS_TransferringDate", DateTime.Now.ToString());
                        notePadUserData.Add("GCS_TransferringAgentName", agent.UserName);
                        notePadUserData.Add("GCS_TransferringReason", @"");
                        notePadUserData.Add("GCS_TransferringEmployeeId", agent.ConfPerson.EmployeeID);
                    }
                    
					INotepadViewModel itemNotepad = selectedInteraction.UserData.TryGetValue(@"NotepadViewModel") as INotepadViewModel;
					
					if(itemNotepad != null )
					{
						string value = itemNotepad.Text;
						if( value != null )
						{
							// Unlike the transfer and conference commands, the interaction is
							// marked treated only when a notepad with non-null text exists.
							selectedInteraction.UserData[@"NotePadTreated"] = @"Done";
							iwAttachedData.Add("GCS_TransferringNotepad", value);
                            if (CoreOptions.Default.IsGADCompliant == true)
                            {
                                notePadUserData.Add("GCS_TransferringNotepad", value);
                            }
						}
					}

                    // With GAD compliance off the collection stays empty and no attach call is
                    // made. With it on, the collection holds at least the four transfer entries.
                    if (notePadUserData.Count > 0)
                    {
                        selectedInteraction.SetAttachedData(notePadUserData);
                    }
				}
			}

			// Always false, whether or not the interaction was a voice interaction.
			return false;
		}

		#endregion Public methods
	}
}
