using System.Collections.Generic;
using Torravan.Desktop.Modules.OpenMedia.DisplayFormat;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
	/// <summary>
	/// Tells the invite infrastructure how to handle internal conference invites for chat: the
	/// sub-media, the display type and the final command.
	/// </summary>
	class ChatInteractionInternalConferenceInviteExtension : IInteractionInternalConferenceInviteExtension
	{
		/// <summary>
		/// The Specified SubMedia Type
		/// This function should be mapped by convention to media type group
		/// </summary>
		public string SubMediaType
		{
			get
			{
				return "chat";
			}
		}

		/// <summary>
		/// The Specified Formated object for this interaction
		/// </summary>
		public System.Type FormattedObject
		{
			get
			{
				return typeof(IFormattedInteractionChat);
			}
		}

		/// Final Command Name
		/// This specified command name will be called at the end of command's chain initiated 
		/// by InternalConferenceInvite interaction reception
		/// The command will be call with the commands parameters , 
		/// the commands parameters produced in commands chain and 
		/// the commands parameters provided in UpdateFinalCommandParameters method
		/// <returns>The final command name 
		/// </returns>
		public string FinalCommand
		{
			get
			{
				return "InteractionChatConferenceAgent";
			}
		}

		/// <summary>
		/// This function is called by the infrastructure , so the implementer of this 
		/// interface can update parameters that will be provided to the FinalCommand as command parameters
		/// before this one is called. 
		/// Modification here can modify the final command behaviour for the specific submediatype 
		/// initiating the internal invite
		/// </summary>
		/// <param name="parameters">command's parameters used to initiated the command's chain with interaction as 
		/// command parameter, more over this function should be able to see the last parameters 
		/// made available in command chain</param>
		/// <param name="interaction">invite interaction at the origin </param>
		public void UpdateFinalCommandParameters(IDictionary<string, object> parameters, IInteractionInternalConferenceInvite interaction)
		{
			// Both arguments are checked, so a null interaction or null parameters leave the final
			// command's parameters unchanged.
			if (interaction != null && parameters != null)
			{
				string requestType = interaction.GetAttachedData("IW_RoutingBasedRequestType") as string;
				// Only invites whose routing request type is InitConsultation make the final
				// command join with internal visibility; other invites keep the default.
				if (requestType == "InitConsultation")
				{
					parameters["Visibility"] = "int";
				}
			}
		}
		}
}
