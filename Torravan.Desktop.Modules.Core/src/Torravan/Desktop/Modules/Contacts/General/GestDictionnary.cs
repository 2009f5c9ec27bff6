/*
 * Derives identifiers from a context object that is usually a dictionary of named entries. Every
 * helper checks entries in the same priority: a "Case" that is an ICase wins, then an
 * "Interaction" that is an IInteraction, and only then the "ContactMode" entry. Any non-dictionary
 * context yields null or false, except GetCallerId, which accepts a plain string.
 */
using System.Collections.Generic;
using System;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Contacts.General
{
    public class GestDictionnary
    {
      

        /// <summary>
        /// A Case entry returns its CaseId even when an Interaction is also present; with neither,
        /// the ContactMode entry is returned if it is a string, otherwise null.
        /// </summary>
        public static string GetContextId(object Context)
        {
            if (Context is IDictionary<string, Object>)
            {
                ICase _case = (Context as IDictionary<string, Object>).TryGetValue("Case") as ICase;
                IInteraction interaction = (Context as IDictionary<string, Object>).TryGetValue("Interaction") as IInteraction;
                if (_case != null)
                {
                    return _case.CaseId;
                }
                else if (interaction != null)
                {
                    return interaction.InteractionId;
                }
                else
                {
                    return (Context as IDictionary<string, Object>).TryGetValue("ContactMode") as string;
                }
            }

            return null;
        }

        /// <summary>
        /// SubRoom is appended to the interaction id or the ContactMode text but not to a case id:
        /// interaction "I1" with SubRoom "A" gives "I1A", and a missing SubRoom concatenates as
        /// empty, giving "I1".
        /// </summary>
        public static string GetCallerId(object Context)
        {
            if (Context is IDictionary<string, Object>)
            {
                ICase _case = (Context as IDictionary<string, Object>).TryGetValue("Case") as ICase;
                IInteraction interaction = (Context as IDictionary<string, Object>).TryGetValue("Interaction") as IInteraction;
                string subRoom = (Context as IDictionary<string, Object>).TryGetValue("SubRoom") as string;
                if (_case != null)
                {
                    return _case.CaseId;
                }
                else if (interaction != null)
                {
                    return (interaction.InteractionId + subRoom);
                }
                else
                {
                    return ((Context as IDictionary<string, Object>).TryGetValue("ContactMode") as string) + subRoom;
                }
            }

            else
            {
                // A plain string context is used directly as the caller id; any other type gives
                // null.
                var objContext = Context as string;
                return objContext;
            }
        }


        /// <summary>
        /// True only for a dictionary holding neither a Case nor an Interaction, which is the same
        /// case in which the two methods above fall back to ContactMode.
        /// </summary>
        public static bool IsContactMode(object Context)
        {
            if (Context is IDictionary<string, Object>)
            {
                ICase _case = (Context as IDictionary<string, Object>).TryGetValue("Case") as ICase;
                IInteraction interaction = (Context as IDictionary<string, Object>).TryGetValue("Interaction") as IInteraction;
                if (_case != null)
                {
                    return false;
                }
                else if (interaction != null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }
    }
}
