/*
 * Contexts in which a contact is used: main dialer, interaction dialer or search filter.
 */
namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public enum eContextContactTC
    {
        MainDialer,
        InteractionDialer,
        SearchFilter,
    }
}
