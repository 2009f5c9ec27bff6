/*
 * Builds short strings for trace logs about a contact, an interaction or a context.
 * GetWContactInfo joins the state prefix, the contact id and its data, written as name=value pairs
 * inside braces. The interaction helpers return the id, with or without a prefix, and WhatContext
 * wraps the context id and an optional sub room in parentheses. Null input gives a marker string,
 * null or an empty string instead of an exception.
 */
using System.Linq;
using System.Text;

namespace Torravan.Desktop.Modules.Contacts.Common
{
    using Torravan.Desktop.Modules.Contacts.General;
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Desktop.Modules.Contacts.IWContact;

    public class TraceInfo
    {
        public static string GetWContactInfo(IIWContact iIWContact, string stateTrace)
        {
            if (null != iIWContact)
            {
                // The state trace text is written first and is followed directly by the id, with
                // no separator between them.
                StringBuilder msg = new StringBuilder(stateTrace);
                msg.Append(iIWContact.Id);
                if(null!=iIWContact.ListDataContact)
                {
                    msg.Append("{");
                    StringBuilder valeurs=new StringBuilder("");
                    
                    foreach (DataContact dataContact in iIWContact.ListDataContact)
                    {
                        // A comma goes before every pair except the first, which is detected by
                        // the buffer still being empty, giving for example Name=Ann,Phone=123.
                        if (!string.IsNullOrEmpty(valeurs.ToString()))
                        {
                            valeurs.Append(",");
                        }

                        valeurs.Append(dataContact.Name.ToString());
                        valeurs.Append("=");
                        // A null primary value leaves the pair as "Name=" with nothing after the
                        // equals sign.
                        if (null != dataContact.PrimaryValue)
                        {
                            valeurs.Append(dataContact.PrimaryValue.ToString());
                        }                     
                    }
                    msg.Append(valeurs.ToString());
                    msg.Append("}");
                }
                return msg.ToString();
            }
            else
                return "NULL";
        }

        public static string GetWInteractionInfo(IInteraction iInteraction)
        {
            if (null != iInteraction)
            {
                return iInteraction.InteractionId;
            }
            else
                return null;
        }

        public static string WhatInformation(IInteraction iInteraction)
        {
            if (null == iInteraction)
                return "";
            return "Interaction="+iInteraction.InteractionId.ToString();

        }
        public static string WhatContext(object context, object subRoom)
        {

         string contextId = GestDictionnary.GetContextId(context);
    // A missing context id becomes an empty string, which gives "( - room)" or "()".
    if (string.IsNullOrEmpty(contextId))
        contextId = "";

        // The sub room is used only when it is a non-empty string; any other object is ignored.
        if (!string.IsNullOrEmpty(subRoom as string))
            return "(" + contextId + " - " + subRoom.ToString() + ")";
        else
            return "(" + contextId + ")";

        }
    }
}
