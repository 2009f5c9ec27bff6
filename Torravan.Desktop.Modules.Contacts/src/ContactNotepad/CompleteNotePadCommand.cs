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
	class CompleteNotePadCommand : IElementOfCommand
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
		/// Initializes a new instance of CompleteNotePadCommand.
		/// </summary>
		/// <param name="container"></param>
		public CompleteNotePadCommand(IUnityContainer container, IAgent agent)
		{
			this.container = container;
			this.log = container.Resolve<ILogger>();
		    this.agent = agent;
			this.log = this.log.CreateChildLogger("CompleteNotePadCommand");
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
			log.Info("CompleteNotePadCommand");

            //New notepad rules not update a child interaction anymore :
            //Modify this command in order to have valid comportement on old implement application => CompleteNotePadCommand and Do nothing if this is a new application
            if (CoreOptions.Default.IsGADCompliant == false)
            {
                IInteraction selectedInteraction = parameters.TryGetValue("CommandParameter") as IInteraction;

                if (selectedInteraction != null)
                {
                    if (selectedInteraction.Type == @"InteractionVoice")
                    {
                        // A fresh collection is built each time, so earlier runs cannot leave
                        // duplicate keys.
                        KeyValueCollection userData = new KeyValueCollection();
                        userData.Add("GCS_TransferringDate", DateTime.Now.ToString());
                        userData.Add("GCS_TransferringAgentName", agent.UserName);
                        userData.Add("GCS_TransferringReason", @"");
                        userData.Add("GCS_TransferringEmployeeId", agent.ConfPerson.EmployeeID);
                        INotepadViewModel itemNotepad = null;
                        string value = null;
                        // The data and notepad belong to the parent interaction; a voice
                        // interaction without a parent is left alone.
                        if (selectedInteraction.ParentInteraction != null)
                        {
                            try
                            {
                                // The notepad is read from the parent, not from the completed
                                // interaction.
                                itemNotepad = selectedInteraction.ParentInteraction.UserData.TryGetValue(@"NotepadViewModel") as INotepadViewModel;
                                if (itemNotepad != null)
                                {
                                    value = itemNotepad.Text;
                                    if (value != null)
                                    {
                                        userData.Add("GCS_TransferringNotepad", value);
                                    }
                                }
                                // Transfer data are attached to the parent even when it has no
                                // notepad or its text is null.
                                selectedInteraction.ParentInteraction.SetAttachedData(userData);
                            }
                            catch (Exception ex)
                            {
                                // A failure is logged and swallowed so the rest of the command
                                // chain still runs.
                                log.Error("CompleteNotePadCommand " + selectedInteraction + ", Exception", ex);
                            }
                        }
                    }
                }
            }
            else
            {
                if (log.IsDebugEnabled == true)
                {
                    log.DebugFormat("CompleteNotePadCommand Do Nothing Application is compliant GAD");
                }
            }

            return false;
		}

		#endregion Public methods
	}
}
