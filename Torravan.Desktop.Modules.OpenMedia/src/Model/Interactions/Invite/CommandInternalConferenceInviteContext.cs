/*
 * Pairs a command value with a string-keyed bag, the record stored under a correlator and read
 * back by a later event.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite
{
	internal class CommandInternalConferenceInviteContext
	{
		public CommandInternalConferenceInviteContextCommand Command
		{
			get;
			set;
		}

		public IDictionary<string, object> Context
		{
			get;
			set;
		}
	}
}
