/*
 * Copies an interaction's notepad text into the chain's UserData and attaches it to the
 * interaction for a single-step conference. Unlike ConferenceNotePadCommand, it adds the text at
 * the top level of UserData rather than nesting it under IWAttachedDataInformation. It also
 * attaches the text to the interaction whatever the GAD compliance setting.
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
	class ConferenceSingleStepNotePadCommand : IElementOfCommand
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
		/// Initializes a new instance of ConferenceSingleStepNotePadCommand.
		/// </summary>
		/// <param name="container"></param>
		public ConferenceSingleStepNotePadCommand(IUnityContainer container, IAgent agent)
		{
			this.container = container;
			// The root logger only serves to create the child logger that replaces it in the
			// field.
			this.log = container.Resolve<ILogger>();
			this.agent = agent;
			this.log = this.log.CreateChildLogger("ConferenceSingleStepNotePadCommand");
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
			log.Info("ConferenceSingleStepNotePadCommand");

		    IInteraction selectedInteraction = parameters.TryGetValue("CommandParameter") as IInteraction;

		    if ( selectedInteraction != null )
		    {
                // This is marked before any notepad check, so an interaction without a notepad is
                // still flagged as treated.
                selectedInteraction.UserData[@"NotePadTreated"] = @"Done";

                // An existing collection is shared with the rest of the chain. A new one is
                // written back into parameters so later steps receive it.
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
		            // A null text skips both the UserData entry and the attach call, while an
		            // empty string still goes through both.
		            if (value != null)
		            {
                        // The key is added at the top level. For example, the text "Call back"
                        // gives UserData["GCS_TransferringNotepad"] = "Call back".
                        userData.Add("GCS_TransferringNotepad", value);

                        // A single key is attached directly to the interaction, with no
                        // IsGADCompliant check in this command.
                        selectedInteraction.SetAttachedData("GCS_TransferringNotepad", value);
		            }
		        }
		    }

			// Always false, whether or not anything was written.
			return false;
		}

		#endregion Public methods
	}
}
