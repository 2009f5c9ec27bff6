/*
 * Contract that maps contacts between directory data contacts, formatted attribute strings and
 * Lucene documents. One Lucene document can translate into several data contacts.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator;
using Lucene.Net.Documents;

namespace Torravan.Desktop.Modules.TeamCommunicator.CrossData
{
    public interface ITeamComContactObjectManager
    {
        string[] GetRequestContactAttributes(string[] array);
         
        ITeamCommunicatorDataContact GetContactTeamComDataContact(Contacts.IWContact.IDataContact dataContact);

        string ContactAttributeFormat { get; }

        string Translate(ITeamCommunicatorDataContact dataContact);

        IList<ITeamCommunicatorDataContact> Translate(Document doc);
    }
}
