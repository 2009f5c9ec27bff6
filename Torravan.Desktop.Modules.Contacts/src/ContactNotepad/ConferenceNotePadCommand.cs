/*
 * Records an interaction's notepad text for a conference, working on the parameters dictionary
 * shared along a command chain. Execute marks the interaction's notepad as treated and makes sure
 * the chain carries a UserData collection. It then nests the notepad text under
 * IWAttachedDataInformation inside UserData, where later chain steps can pick it up. When the core
 * options report GAD compliance, the same text is also attached directly to the interaction.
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
	class ConferenceNotePadCommand : IElementOfCommand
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
		/// Initializes a new instance of ConferenceNotePadCommand.
		/// </summary>
		/// <param name="container"></param>
		public ConferenceNotePadCommand(IUnityContainer container, IAgent agent)
		{
			this.container = container;
			// The container's logger is used only to derive a child logger named after this
			// command, which then replaces it in the field.
			this.log = container.Resolve<ILogger>();
			this.agent = agent;
			this.log = this.log.CreateChildLogger("ConferenceNotePadCommand");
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
			log.Info("ConferenceNotePadCommand");

		    IInteraction selectedInteraction = parameters.TryGetValue("CommandParameter") as IInteraction;

		    if ( selectedInteraction != null )
		    {
                // This is set before the notepad is examined, so the interaction is flagged as
                // treated even when it has no notepad or the notepad text is null.
                selectedInteraction.UserData[@"NotePadTreated"] = @"Done";

                // Reusing an existing UserData entry lets earlier chain steps and this one fill
                // the same collection. A new collection is written back into parameters so that
                // the following steps see it.
                KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;
                if (userData == null)
                {
                    userData = new KeyValueCollection();
                    parameters["UserData"] = userData;
                }

                INotepadViewModel itemNotepad = selectedInteraction.UserData.TryGetValue(@"NotepadViewModel") as INotepadViewModel;
		        if (itemNotepad != null)
		        {
		            string value = itemNotepad.Text;
		            if (value != null)
		            {
                        KeyValueCollection iwAttachedData = null;
                        // If the key is present but does not hold a collection, iwAttachedData
                        // stays null and the check below replaces that entry with a new
                        // collection.
                        if (userData.ContainsKey("IWAttachedDataInformation") == true)
                        {
                            iwAttachedData = userData.GetAsKeyValueCollection("IWAttachedDataInformation");
                        }

                        if (iwAttachedData == null)
                        {
                            iwAttachedData = new KeyValueCollection();

                            userData["IWAttachedDataInformation"] = iwAttachedData;
                        }

                        // The notepad text goes into the nested collection, not at the top level
                        // of UserData.
                        iwAttachedData.Add("GCS_TransferringNotepad", value);
		                
                        // Only in GAD-compliant mode is the text attached straight to the
                        // interaction, under the same key name.
                        if (CoreOptions.Default.IsGADCompliant == true)
                        {
		                    selectedInteraction.SetAttachedData("GCS_TransferringNotepad", value);
		                }
                    }
		        }
		    }

			// Always false, whichever path was taken.
			return false;
		}

		#endregion Public methods
	}
}
