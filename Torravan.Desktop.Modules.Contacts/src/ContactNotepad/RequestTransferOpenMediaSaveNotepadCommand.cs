/*
 * Appends a transfer, conference, forward or place-in-queue note to an interaction's notepad and
 * saves it as part of a transfer request. Transfer details come first from the chain parameters
 * and otherwise from the interaction's UserData, where SetTransferOpenMediaInformationCommand
 * stores them. The notepad update runs on the WPF UI thread, where the localized message is
 * appended and the previous text and the message are passed to the open media notepad manager. A
 * rollback action that calls the manager's RollBackContext is placed in parameters under
 * NotePadRollBackAction. The notepad is then saved, with the task request turned off only for the
 * chain InteractionEmailPlaceInQueue.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Torravan.Desktop.Infrastructure;
using Tomers.WPF.Localization;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Modules.Core.Model.Interactions;

using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Desktop.Modules.Windows;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Contacts.ContactNotepad
{
	/// <summary>
	/// Command to save OpenMedia Notepad to Send it with request Transfer.
	/// </summary>
	[ElementOfCommand(parameters=@"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction|
                NotepadViewModel: Torravan.Desktop.Modules.Windows.Interactions.INotepadViewModel")]
	class RequestTransferOpenMediaSaveNotepadCommand : IElementOfCommand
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
        /// Notepad attached to selectedContact
		/// </summary>
		protected IOpenMediaContactNotePadManager openMediaContactNotePadManager;

		#endregion Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of RequestTransferOpenMediaSaveNotepadCommand.
		/// </summary>
		/// <param name="container"></param>
		public RequestTransferOpenMediaSaveNotepadCommand(IUnityContainer container, IOpenMediaContactNotePadManager openMediaContactNotePadManager)
		{
			this.container = container;
			this.log = container.Resolve<ILogger>();
			// The child logger is named RequestTransferOpenMediaNotepadCommand, which is the name
			// its log lines carry.
			this.log = this.log.CreateChildLogger("RequestTransferOpenMediaNotepadCommand");
			this.openMediaContactNotePadManager = openMediaContactNotePadManager;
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
			log.Info("RequestTransferOpenMediaSaveNotepadCommand");
			IInteraction selectedInteraction = parameters.TryGetValue("CommandParameter") as IInteraction;

			if(selectedInteraction != null)
			{
				INotepadViewModel itemNotepad = selectedInteraction.UserData.TryGetValue("NotepadViewModel") as INotepadViewModel;
				if(itemNotepad != null)
				{
					// These stay null when neither parameters nor UserData carry
					// TransferringAgentName. In that case no message is appended, but the notepad
					// is still saved.
					string agentName = null, date = null, targeType = null, reason = null;
                    // The presence of TransferringAgentName decides which source is used. The
                    // other keys are read from that same source and come out null when they are
                    // absent.
                    if (parameters.ContainsKey("TransferringAgentName") == true)
					{
						agentName = parameters.TryGetValue("TransferringAgentName") as string;
						date = parameters.TryGetValue("TransferringDate") as string;
						targeType = parameters.TryGetValue("TransferringTargetType") as string;
						reason = parameters.TryGetValue("TransferringReason") as string;
						string target = parameters.TryGetValue("TransferringTarget") as string;
					}
					else if(selectedInteraction.UserData.ContainsKey("TransferringAgentName"))
					{
						agentName = selectedInteraction.UserData.TryGetValue("TransferringAgentName") as string;
						// The UserData branch has no stored date, so the current time is used
						// instead, formatted with the current culture.
						date = DateTime.Now.ToString();
						targeType = selectedInteraction.UserData.TryGetValue("TransferringTargetType") as string;
						reason = selectedInteraction.UserData.TryGetValue("TransferringReason") as string;
						string target = selectedInteraction.UserData.TryGetValue("TransferringTarget") as string;
					}

                    string chainOfCommandStr = parameters.TryGetValue("ChainOfCommandName") as string;
					// Without a current WPF application the dispatcher block is skipped entirely,
					// so no message is appended, no rollback action is set and no save happens.
					if(Application.Current != null)
					{
						// Dispatcher.Invoke runs the lambda synchronously on the UI thread, so the
						// rollback action is already in parameters when Execute returns.
						Application.Current.Dispatcher.Invoke(new Action(() =>
						{
							if(!string.IsNullOrEmpty(agentName))
							{
								string carac = @"Contacts.Presentation.Transfer.Notepad";
								// The transfer key is the default. A chain name containing
								// "Conference" wins over one containing "EmailForward" because it
								// is tested first.
								if(!string.IsNullOrEmpty(chainOfCommandStr))
								{
									if(chainOfCommandStr.Contains("Conference"))
									{
										carac = @"Contacts.Presentation.Conference.Notepad";
									}
                                    else if (chainOfCommandStr.Contains("EmailForward"))
                                    {
                                        carac = @"Contacts.Presentation.EmailForward.Notepad";
                                    }
								}
								// This is checked after the chain name, so a queue target
								// overrides the keys above. For example, chain "ConferenceX" with
								// target type "InteractionQueue" ends with the PaceInQueue key.
								if(!string.IsNullOrEmpty(targeType)
									&& ( targeType == "InteractionQueue" ) )
								{
									carac = @"Contacts.Presentation.PaceInQueue.Notepad";
								}

								string msg = LanguageDictionary.Current.TranslateFormat(carac, @"String", date, agentName, reason);

								if(itemNotepad != null)
								{
									string notePadSavedText = itemNotepad.Text;
									// For example, saved text "abc" and message "m" give "abc\nm".
									// Empty or null saved text is replaced by the message alone.
									if(!string.IsNullOrEmpty(notePadSavedText))
									{
										itemNotepad.Text = notePadSavedText + "\n" + msg;
									}
									else
									{
										itemNotepad.Text = msg;
									}

									//add Open Media Context Attached Data
									this.openMediaContactNotePadManager.AddContext(selectedInteraction, notePadSavedText, msg);

									//sauvegarde, un rollBackAction devra etre passé a la requeste
									Action rollBackAction = () =>
									{
										//Restore the previous text value
										this.openMediaContactNotePadManager.RollBackContext(selectedInteraction);
									};

									// Any earlier rollback action stored under this key is
									// overwritten.
									parameters["NotePadRollBackAction"] = rollBackAction;
								}
							}

							//si c'es tune redirection vers la queue ne pas faire la tache.
							bool requestTask = true;
							// Only the exact chain name InteractionEmailPlaceInQueue turns off the
							// task request; other queue placements still request one.
							if(!string.IsNullOrEmpty(chainOfCommandStr) && @"InteractionEmailPlaceInQueue" == chainOfCommandStr)
							{
								requestTask = false;
							}

							// This runs whenever the dispatcher block runs, even when no message
							// was appended.
							itemNotepad.Save(requestTask);
						}));
					}
				}
			}

			// Always false, whether or not the notepad was saved.
			return false;
		}

		#endregion Public methods
	}
}
