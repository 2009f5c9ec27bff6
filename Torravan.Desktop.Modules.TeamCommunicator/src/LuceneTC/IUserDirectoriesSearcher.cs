/*
 * Extends IMySearcher with contact operations that take ObjectTC values instead of string
 * dictionaries, each returning a bool.
 */
namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    public interface IUserDirectoriesSearcher: IMySearcher
    {
        bool AddContact(ObjectTC objectTC);

        bool UpdateContact(ObjectTC objectTC);

        bool RemoveContact(ObjectTC objectTC);

        bool CheckContact(ObjectTC objectTC);
    }
}
