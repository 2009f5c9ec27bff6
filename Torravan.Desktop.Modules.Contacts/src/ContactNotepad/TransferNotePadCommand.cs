/*
 * Gathers transfer context for a voice interaction into two chain parameter collections,
 * SetAttachedDataMuteUserData and SingleStepUserData. Each holds the date, the agent's user name
 * and employee id, an empty reason and, when present, the notepad text. The interaction is marked
 * as treated. In GAD-compliant mode a third collection with the same entries is attached directly
 * to the interaction. Non-voice interactions are skipped.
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
	[ElementOfCommand(parameters=@"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction|
                    UserData: Torravan.Enterprise.Commons.Collections.KeyValueCollection")]
	class TransferNotePadCommand : IElementOfCommand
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
		/// Initializes a new instance of TransferNotePadCommand.
		/// </summary>
		/// <param name="container"></param>
		public TransferNotePadCommand(IUnityContainer container, IAgent agent)
		{
			this.container = container;
			// The resolved logger is replaced at once by a child logger named after this command.
			this.log = container.Resolve<ILogger>();
			this.agent = agent;
			this.log = this.log.CreateChildLogger("TransferNotePadCommand");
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
			log.Info("TransferNotePadCommand");

            IInteraction selectedInteraction = parameters.TryGetValue("CommandParameter") as IInteraction;
                    
		    if ( selectedInteraction != null )
			{
				if(selectedInteraction.Type == @"InteractionVoice")
				{
					// This is set before the notepad check, so any voice interaction reaching this
					// point is flagged, with or without notepad text.
					selectedInteraction.UserData[@"NotePadTreated"] = @"Done";
                    KeyValueCollection notePadUserData = new KeyValueCollection();
                    // The mute collection is reused if present; otherwise a new one is created and
                    // stored so later chain steps find it.
                    KeyValueCollection userData = parameters.TryGetValue("SetAttachedDataMuteUserData") as KeyValueCollection;
                    if (userData == null)
				    {
				        userData = new KeyValueCollection();
                        parameters["SetAttachedDataMuteUserData"] = userData;
				    }

                    // The single-step collection follows the same reuse-or-create rule and gets
                    // entries identical to the mute collection.
                    KeyValueCollection singleStepUserData = parameters.TryGetValue("SingleStepUserData") as KeyValueCollection;
                    if (singleStepUserData == null)
                    {
                        singleStepUserData = new KeyValueCollection();
                        parameters["SingleStepUserData"] = singleStepUserData;
                    }

                    // Now is read separately for each collection, so the timestamps in the three
                    // collections may differ slightly.
                    userData.Add("GCS_TransferringDate", DateTime.Now.ToString());
                    userData.Add("GCS_TransferringAgentName", agent.UserName);
                    userData.Add("GCS_TransferringReason", @"");
                    userData.Add("GCS_TransferringEmployeeId", agent.ConfPerson.EmployeeID);

                    singleStepUserData.Add("GCS_TransferringDate", DateTime.Now.ToString());
                    singleStepUserData.Add("GCS_TransferringAgentName", agent.UserName);
                    singleStepUserData.Add("GCS_TransferringReason", @"");
                    singleStepUserData.Add("GCS_TransferringEmployeeId", agent.ConfPerson.EmployeeID);

                    // With GAD compliance off, notePadUserData stays empty and nothing is attached
                    // below.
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
						// A null text adds no notepad entry to any collection, while an empty
						// string is added to all of them.
						if( value != null )
						{
							userData.Add("GCS_TransferringNotepad", value);
                            singleStepUserData.Add("GCS_TransferringNotepad", value);
                            if (CoreOptions.Default.IsGADCompliant == true)
                            {
                                notePadUserData.Add("GCS_TransferringNotepad", value);
                            }
						}
					}

                    // This is true only in GAD-compliant mode, when the collection holds at least
                    // the four transfer entries.
                    if (notePadUserData.Count > 0)
                    {
                        selectedInteraction.SetAttachedData(notePadUserData);
                    }
				}
			}

			// Always false, whether or not anything was written.
			return false;
		}

		#endregion Public methods
	}
}
